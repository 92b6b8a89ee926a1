/*
 * Singleton that persists across scenes, owns the world, level and car assets, and answers lookups
 * by id over them. It also holds the in-memory selected and next world and level ids.
 * UnlockNextLevel uses these ids to work out and unlock the level after the selected one, moving
 * into the next world when the player has enough stars. Levels are addressed by a flat id with 15
 * levels per world. The reset methods rewrite stored lock and progress values for three worlds of
 * 15 levels each and for ten cars.
 */
using UnityEngine;

public class LevelManager : MonoBehaviour
{
    private static LevelManager _instance;

    [SerializeField]
    private WorldInfo worldAsset;

    [SerializeField]
    private LevelInfo levelAsset;

    [SerializeField]
    private CarInfo carAsset;

    /// <summary>
    /// These ids are held in memory only and are not persisted; other code sets them before
    /// UnlockNextLevel and GetCurrentLevelInfo use them.
    /// </summary>
    private int _worldId;
    private int _levelId;

    private int _nextWorldId;
    private int _nextLevelId;

    void Awake()
    {
        // The first instance survives scene loads and becomes Instance, and any later copy
        // destroys its own GameObject, so the assets always come from the first instance.
        if (Instance == null)
        {
            // If not, set instance to this
            DontDestroyOnLoad(gameObject);
            Instance = this;
            Initialize();
        }
        // If instance already exists and it's not this:
        else if (Instance != this)
        {
            // Then destroy this. This enforces our singleton pattern,
            // meaning there can only ever be one instance.
            Destroy(gameObject);
        }
    }

    public static LevelManager Instance
    {
        get { return _instance; }
        private set{ _instance = value; }
    }

    /// <summary>
    /// Only logs missing assets and then continues.
    /// </summary>
    void Initialize(){
        if(worldAsset == null)
        {
            Debug.Log("Asset is NULl");
        }
        if(levelAsset == null)
        {
            Debug.Log("Asset is NULl");
        }
        if(carAsset == null)
        {
            Debug.Log("Asset is NULl");
        }
    }

    public int SelectedWorldId
    {
        get
        {
            return _worldId;
        }
        set
        {
            _worldId = value;
        }
    }

    public int SelectedLevelId
    {
        get
        {
            return _levelId;
        }
        set
        {
            _levelId = value;
        }
    }

    public int NextWorldId
    {
        get
        {
            return _nextWorldId;
        }
        set
        {
            _nextWorldId = value;
        }
    }

    public int NextLevelId
    {
        get
        {
            return _nextLevelId;
        }
        set
        {
            _nextLevelId = value;
        }
    }

    public void UnlockNextLevel()
    {
        int level = SelectedLevelId;
        int world = SelectedWorldId;

        // Each world holds 15 levels, numbered 0 to 14.
        if(level < 15)
        {
            level++;
            // Stepping past level 14 moves to the next world, clamped to world 2, and level stays
            // 14 unless that world can be entered.
            if(level >= 15)
            {
                level = 14;
                
                world++;
                if(world >= 3)
                {
                    world = 2;
                }
                
                NextWorldId = world;
                WorldBase nextWorld = GetWorldInfo(NextWorldId);
                // The next world must be available and differ from the selected one; from world 2
                // the clamp makes them equal, so progress in the last world stops here.
                if (nextWorld.IsAvailable && NextWorldId != SelectedWorldId) 
                {
                    if(nextWorld.IsLocked)
                    {
                        int totalStars = PlayerPrefsPlus.Instance.GetInt(EKeys.KEY_TOTAL_STARS.ToString());
                        // A locked world opens once the saved total stars reach starsToUnlock, for
                        // example 30 stars against a requirement of 25, and play starts at its
                        // level 0. Otherwise NextWorldId falls back to the selected world and the
                        // target stays at level 14 there.
                        if(nextWorld.starsToUnlock <= totalStars)
                        {
                            level = 0;
                            nextWorld.IsLocked = false;
                            Debug.Log("Next World Unlocked "+NextWorldId);
                        }
                        else
                        {
                            Debug.Log("Stars Less to unlock World");
                            NextWorldId = SelectedWorldId;
                        }                        
                    }
                    else
                    {
                        level = 0;
                        Debug.Log("World is Already Unlocked");
                    }
                }
                else
                {
                    Debug.Log("World not Available");
                    NextWorldId = SelectedWorldId;
                }             
            }

            // NextWorldId is assigned only on the world-boundary path, so for a step inside a
            // world the lookup below uses its existing value.
            NextLevelId = level;

            // The level is found by its flat id, so world 1, level 0 gives 15.
            LevelBase levelInfo = GetLevelInfo(GetLevelId(NextWorldId, NextLevelId));
            if (levelInfo.IsLocked)
            {
                levelInfo.IsLocked = false;
                Debug.Log("Next Level Unlocked "+NextLevelId);
            }
            else
            {
                Debug.Log("Next Level Already Unlocked");
            }
        }
    }

    #region worldInfo

    public WorldBase[] GetAllWorldInfo()
    {
        return worldAsset.WorldList;
    }

    /// <summary>
    /// Linear search by worldId that returns null when no entry matches.
    /// </summary>
    public WorldBase GetWorldInfo(int _worldId)
    {        
        for(int i=0; i < worldAsset.WorldList.Length; i++)
        {
            if(worldAsset.WorldList[i].worldId == _worldId)
            {
                return worldAsset.WorldList[i];
            }
        }
        return null;
    }

    #endregion

    #region levelInfo

    public LevelBase[] GetAllLevelInfo()
    {
        return levelAsset.LevelList;
    }

    public LevelBase GetCurrentLevelInfo()
    {
        for(int i=0; i < levelAsset.LevelList.Length; i++)
        {
            // Compares each levelId against the flat id of the selected world and level.
            if(levelAsset.LevelList[i].levelId ==GetLevelId(SelectedWorldId, SelectedLevelId))
            {
                return levelAsset.LevelList[i];
            }
        }
        return null;
    }

    public LevelBase GetLevelInfo(int _levelId)
    {
        for(int i=0; i < levelAsset.LevelList.Length; i++)
        {
            if(levelAsset.LevelList[i].levelId == _levelId)
            {
                return levelAsset.LevelList[i];
            }
        }
        return null;
    }

    public int GetLevelId(int _worldId, int _levelId)
    {
        // Flat id with 15 levels per world, so world 2, level 3 gives 33.
        return ( 15 * _worldId + _levelId );
    }

    #endregion

    #region carInfo
    public CarBase[] GetAllCarInfo()
    {
        return carAsset.CarList;
    }

    /// <summary>
    /// Linear search by carId that returns null when no entry matches.
    /// </summary>
    public CarBase GetCarInfo(int _carId)
    {
        for(int i=0; i < carAsset.CarList.Length; i++)
        {
            if(carAsset.CarList[i].carId == _carId)
            {
                return carAsset.CarList[i];
            }
        }
        return null;
    }
    #endregion

    #region Reset Setup

    public void SetupLevelDefault()
    {
        // Resets three worlds of 15 levels each, skipping flat ids that have no LevelBase, then
        // resets cars 0 to 9.
        for(int world = 0; world < 3; world++)
        {
            WorldBase worldInfo = GetWorldInfo(world);
            worldInfo.Reset();

            for(int level=0; level < 15; level++)
            {
                LevelBase levelInfo = GetLevelInfo(GetLevelId(world,level));
                if(levelInfo == null)
                {
                    Debug.Log("Level is NULL "+world+" "+level);
                    continue;
                }

                levelInfo.Reset();
            }
        }

        for(int i=0; i < 10; i++)
        {            
            CarBase carInfo = GetCarInfo(i);            
            carInfo.Reset();
        }
    }

    public void SetupLevelCustom()
    {
        // World 0 is marked available here before the lock states are recomputed.
        worldAsset.WorldList[0].IsAvailable = true;        

        int totalStars = PlayerPrefsPlus.Instance.GetInt(EKeys.KEY_TOTAL_STARS.ToString());
        for(int w=0; w < worldAsset.WorldList.Length; w++)
        {
            // Each world's lock follows the saved total stars: with 20 stars, a world needing 30
            // is locked and one needing 0 is unlocked.
            if(worldAsset.WorldList[w].starsToUnlock <= totalStars)
            {  
                worldAsset.WorldList[w].IsLocked = false;
            }
            else
            {
                worldAsset.WorldList[w].IsLocked = true;
            }
        }
    }

    #endregion
}
