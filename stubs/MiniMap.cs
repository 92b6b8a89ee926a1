// Stand-in for UGUI MiniMap (Lovatto Studio), written for Crazy Escape: only the members the game calls.
using UnityEngine;

public class bl_MiniMap : MonoBehaviour
{
    public GameObject m_Target;
}

public class bl_MiniMapItem : MonoBehaviour
{
    // The item's icon on the map.
    public GameObject icon;

    public void DestroyItem(bool inmediate)
    {
        if (icon != null) Destroy(icon);
    }
}
