// Stand-in for Simple Waypoint System (Rebound Games), written for Crazy Escape: only the members the game calls.
// splineMove walks its transform straight from waypoint to waypoint at `speed` units per scaled second.
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Events;

namespace SWS
{
    public class PathManager : MonoBehaviour
    {
        public Transform[] waypoints;
    }

    public class splineMove : MonoBehaviour
    {
        public PathManager pathContainer;
        public float speed = 5f;
        public List<UnityEvent> events = new List<UnityEvent>();

        int next = -1;
        bool paused;
        float pauseLeft;

        // Starts at waypoint 0; makes one event per waypoint unless the list already fits.
        public void StartMove()
        {
            int n = pathContainer.waypoints.Length;
            if (events == null || events.Count != n)
            {
                events = new List<UnityEvent>();
                for (int i = 0; i < n; i++) events.Add(new UnityEvent());
            }
            next = 0;
            paused = false;
        }

        // seconds 0: until Resume.
        public void Pause(float seconds = 0f)
        {
            paused = true;
            pauseLeft = seconds;
        }

        public void Resume() { paused = false; }
        public void ChangeSpeed(float value) { speed = value; }
        public void Stop() { next = -1; paused = false; }

        void Update()
        {
            if (next < 0) return;
            if (paused)
            {
                if (pauseLeft <= 0 || (pauseLeft -= Time.deltaTime) > 0) return;
                paused = false;
            }
            Transform[] points = pathContainer.waypoints;
            float step = speed * Time.deltaTime;
            while (next >= 0 && !paused)
            {
                Vector3 target = points[next].position;
                float d = Vector3.Distance(transform.position, target);
                if (d > step)
                {
                    transform.position = Vector3.MoveTowards(transform.position, target, step);
                    return;
                }
                transform.position = target;
                step -= d;
                int i = next++;
                if (next >= points.Length) next = -1;
                events[i].Invoke();
            }
        }
    }
}
