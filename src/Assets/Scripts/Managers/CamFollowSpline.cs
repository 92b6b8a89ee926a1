using UnityEngine;

public class CamFollowSpline : MonoBehaviour
{
    public Transform target;
    [SerializeField]
    private Vector3 offset;

    void LateUpdate()
    {
        if (target != null)
        {
            transform.position = target.position + offset;
        }
    }
}
