/*
 * Asset holding the list of LevelBase entries that LevelManager searches by levelId.
 */
using UnityEngine;

[System.Serializable]
public class LevelInfo : ScriptableObject
{
    public LevelBase[] LevelList;
}
