/*
 * Serializable data for one level: an id, a time limit and sprites set in the editor, plus
 * progress values persisted through PlayerPrefsPlus. Each progress property builds its storage key
 * from the saved selected world and levelId, reads or writes that key, and caches the result in a
 * private field. The world part is read from KEY_SELECTED_WORLD at call time, so the same object
 * maps to different keys when another world is selected. That value must therefore be set before
 * progress is read or written.
 */
using UnityEngine;

[System.Serializable]
public class LevelBase
{
    /// <summary>
    /// LevelManager.GetLevelInfo matches this field against a flat id of 15 * world + level.
    /// </summary>
    public int levelId;
    
    public float TimeRequiredToComplete;

    public Sprite imageLevel;
    public Sprite imageLocked;
    public Sprite imageStarAchieved;
    public Sprite imageStarLocked;

    //these variables because reside on device
    private bool _isStarTaken;

    /// <summary>
    /// The private fields are caches that every get and set overwrites; the stored keys hold the
    /// real state.
    /// </summary>
    private float _timeTakenToComplete;
    private bool _isLevelCompletedInTime;

    private bool _isLevelComplete;    

    private int _starCount;
    
    /// <summary>
    /// Only a serialized default, since the IsLocked getter replaces it with the stored value.
    /// </summary>
    [SerializeField]
    private bool _isLocked = true;       
    
    public bool IsLocked
    {
        get
        {
            int worldId = PlayerPrefsPlus.Instance.GetInt(EKeys.KEY_SELECTED_WORLD.ToString());
            // With selected world 1 and levelId 4 the key is level1_4isLocked.
            string key = "level" + worldId.ToString() + "_" + levelId.ToString()+"isLocked";
            _isLocked = PlayerPrefsPlus.Instance.GetBool(key);
            return _isLocked;
        }
        set
        {
            int worldId = PlayerPrefsPlus.Instance.GetInt(EKeys.KEY_SELECTED_WORLD.ToString());
            string key = "level" + worldId.ToString() + "_" + levelId.ToString()+"isLocked";
            PlayerPrefsPlus.Instance.SetBool(key, value);
            _isLocked = value;
        }
    }

    public bool StarTaken
    {
        get
        {
            int worldId = PlayerPrefsPlus.Instance.GetInt(EKeys.KEY_SELECTED_WORLD.ToString());
            // Uses the same prefix with the suffix StarTaken, for example level1_4StarTaken.
            string key = "level" + worldId.ToString() + "_" + levelId.ToString()+"StarTaken";
            _isStarTaken = PlayerPrefsPlus.Instance.GetBool(key);
            return _isStarTaken;
        }
        set
        {
            int worldId = PlayerPrefsPlus.Instance.GetInt(EKeys.KEY_SELECTED_WORLD.ToString());
            string key = "level" + worldId.ToString() + "_" + levelId.ToString()+"StarTaken";
            PlayerPrefsPlus.Instance.SetBool(key, value);
            _isStarTaken = value;
        }
    }

    public float TimeTakenToComplete
    {
        get
        {
            int worldId = PlayerPrefsPlus.Instance.GetInt(EKeys.KEY_SELECTED_WORLD.ToString());
            // Stored as a float under the suffix TimeTakenToComplete.
            string key = "level" + worldId.ToString() + "_" + levelId.ToString()+"TimeTakenToComplete";
            _timeTakenToComplete = PlayerPrefsPlus.Instance.GetFloat(key);
            return _timeTakenToComplete;
        }
        set
        {
            int worldId = PlayerPrefsPlus.Instance.GetInt(EKeys.KEY_SELECTED_WORLD.ToString());
            string key = "level" + worldId.ToString() + "_" + levelId.ToString()+"TimeTakenToComplete";
            PlayerPrefsPlus.Instance.SetFloat(key, value);
            _timeTakenToComplete = value;
        }
    }

    public bool IsLevelCompletedInTime
    {
        get
        {
            int worldId = PlayerPrefsPlus.Instance.GetInt(EKeys.KEY_SELECTED_WORLD.ToString());
            // The key suffix is isLevelCompleteInTime, which differs from the property's name.
            string key = "level" + worldId.ToString() + "_" + levelId.ToString()+"isLevelCompleteInTime";
            _isLevelCompletedInTime = PlayerPrefsPlus.Instance.GetBool(key);
            return _isLevelCompletedInTime;
        }
        set
        {
            int worldId = PlayerPrefsPlus.Instance.GetInt(EKeys.KEY_SELECTED_WORLD.ToString());
            string key = "level" + worldId.ToString() + "_" + levelId.ToString()+"isLevelCompleteInTime";
            PlayerPrefsPlus.Instance.SetBool(key, value);
            _isLevelCompletedInTime = value;
        }
    }

    public bool LevelCompleted
    {
        get
        {
            int worldId = PlayerPrefsPlus.Instance.GetInt(EKeys.KEY_SELECTED_WORLD.ToString());
            string key = "level" + worldId.ToString() + "_" + levelId.ToString()+"LevelCompleted";
            _isLevelComplete = PlayerPrefsPlus.Instance.GetBool(key);
            return _isLevelComplete;
        }
        set
        {
            int worldId = PlayerPrefsPlus.Instance.GetInt(EKeys.KEY_SELECTED_WORLD.ToString());
            string key = "level" + worldId.ToString() + "_" + levelId.ToString()+"LevelCompleted";
            PlayerPrefsPlus.Instance.SetBool(key, value);
            _isLevelComplete = value;
        }
    }

    public int StarAchievedCount
    {
        get
        {
            int worldId = PlayerPrefsPlus.Instance.GetInt(EKeys.KEY_SELECTED_WORLD.ToString());
            // Stored as an int under the suffix StarCount.
            string key = "level" + worldId.ToString() + "_" + levelId.ToString()+"StarCount";
            _starCount = PlayerPrefsPlus.Instance.GetInt(key);
            return _starCount;
        }
        set
        {
            int worldId = PlayerPrefsPlus.Instance.GetInt(EKeys.KEY_SELECTED_WORLD.ToString());
            string key = "level" + worldId.ToString() + "_" + levelId.ToString()+"StarCount";
            PlayerPrefsPlus.Instance.SetInt(key, value);
            _starCount = value;
        }
    }   

    public void Reset()
    {       
        // Reset unlocks only the level whose id is 0 and locks every other level, then sets all
        // progress values back to false or zero. Each write uses the currently selected world in
        // its key.
        if (levelId == 0)
        {
            IsLocked = false;
        }
        else
        {
            IsLocked = true;
        }
        StarTaken = false;
        TimeTakenToComplete = 0;
        LevelCompleted = false;
        IsLevelCompletedInTime = false;
        StarAchievedCount = 0;
    }
    
}
