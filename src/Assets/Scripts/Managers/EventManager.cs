using System;
using System.Collections.Generic;
using UnityEngine;

public class EventManager : MonoBehaviour
{
    private static EventManager _instance;

    private Dictionary<string, Action> events = new Dictionary<string, Action>();

    void Awake()
    {
        if (Instance == null)
        {
            DontDestroyOnLoad(gameObject);
            Instance = this;
        }
        else if (Instance != this)
        {
            Destroy(gameObject);
        }
    }

    public static EventManager Instance
    {
        get { return _instance; }
        private set { _instance = value; }
    }

    public void RegisterEvent(string _name, Action _handler)
    {
        Action handler;
        events.TryGetValue(_name, out handler);
        events[_name] = handler + _handler;
    }

    public void UnRegisterEvent(string _name, Action _handler)
    {
        Action handler;
        if (events.TryGetValue(_name, out handler))
        {
            events[_name] = handler - _handler;
        }
    }

    public void ExecuteEvent(string _name)
    {
        Action handler;
        if (events.TryGetValue(_name, out handler) && handler != null)
        {
            handler();
        }
    }
}
