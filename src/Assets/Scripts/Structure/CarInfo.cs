using UnityEngine;

[System.Serializable]
public class CarInfo : ScriptableObject
{
    public CarBase[] CarList;
}
