using UnityEngine;

public class FuelEffectController : MonoBehaviour
{
    [SerializeField]
    private Animator animatorRef;
    private EFuel _state;

    internal string[] strState = {"Idle", "Low"};

    void Start()
    {
        if (animatorRef == null)
        {
            Debug.Log("Animator is NULL");
            return;
        }

        FuelState = EFuel.FUEL_IDLE_ANIM;
    }

    public EFuel FuelState
    {
        get
        {
            return _state;
        }
        set
        {
            _state = value;
            for (int i = 0; i < strState.Length; i++)
            {
                if (i == (int)_state)
                {
                    animatorRef.SetBool(strState[i], true);
                }
                else
                {
                    animatorRef.SetBool(strState[i], false);
                }
            }
        }
    }
}
