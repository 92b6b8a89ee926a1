/*
 * Asset holding the WorldBase entries that LevelManager searches by worldId.
 */
using UnityEngine;

[System.Serializable]
public class WorldInfo : ScriptableObject
{
    public WorldBase[] WorldList;   
}
