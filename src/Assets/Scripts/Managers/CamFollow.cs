using UnityEngine;

public class CamFollow : MonoBehaviour
{
    public Transform target;
    [SerializeField]
    private Vector3 offset;

    private float shakeTime;

    public void Shake(float _time)
    {
        shakeTime = _time;
    }

    void LateUpdate()
    {
        if (target == null)
        {
            return;
        }

        transform.position = target.position + offset;
        if (shakeTime > 0f)
        {
            shakeTime -= Time.deltaTime;
            transform.position += new Vector3(Random.Range(-0.3f, 0.3f), Random.Range(-0.3f, 0.3f), 0f);
        }
    }
}
