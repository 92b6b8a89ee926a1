using UnityEngine.UI;

[System.Serializable]
public class CData
{
    public Image tick;
    public Image cross;
    public Text timeTaken;
    public Text timeRequired;
}
