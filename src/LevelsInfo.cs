/*
 * Holds the level settings and saved level progress. Start copies inspector values into statics so
 * other scenes can read them after this object is gone, and it builds the level grid unless a
 * custom grid is used. Unlock status and star progress are kept in PlayerPrefs under per-level
 * keys. LoadLevel maps a level number to a scene, using either one scene per level or a single
 * shared scene.
 */
using UnityEngine;

public class LevelsInfo : MonoBehaviour
{
    private static bool OnlyOneLvlsScene = false;

    public bool hasLevels;
    public bool onlyOneLvlsScene;
    public static bool HasLevels;

    public int levelsCount;
    public static int LevelsCount;
    public bool customLevelsGrid;

    public bool useStars;
    public static bool UseStars;


    public Level buttonPrefab;
    public GameObject container;
    private static int currentLevel;

    private void Start()
    {
        LevelsCount = levelsCount;
        HasLevels = hasLevels;

        // Scene 0 is the menu, so separate level scenes allow levelsCount to be at most the scene
        // count minus one, and with 6 scenes, 10 levels is cut to 5.
        if (!onlyOneLvlsScene && LevelsCount > Application.levelCount - 1)
        {
            Debug.LogError("ERROR: 'LevelsCount > Application.levelCount - 1'");
            LevelsCount = levelsCount = Application.levelCount - 1;
        }

        OnlyOneLvlsScene = onlyOneLvlsScene;

        UseStars = useStars;

        if (!customLevelsGrid)
        {
            SetupGrid();
        }
    }

    void SetupGrid()
    {
        buttonPrefab.useStars = useStars;

        for (var i = 1; i <= levelsCount; i++)
        {
            var lvl = Instantiate(buttonPrefab);
            lvl.transform.SetParent(container.transform, false);
            lvl.transform.localScale = new Vector3(1f, 1f, 1f);
            lvl.name = "level" + i;
            // A copy's Start runs only after this method returns, so each button reads the levelID
            // assigned here.
            lvl.levelID = i;
        }
    }

    public static bool GetStatus(int levelID)
    {
        string key = "levelStatus" + levelID;
        return PlayerPrefs.GetString(key, "false") == "true";
    }

    public static int GetProgress(int levelID)
    {
        string key = "levelProgress" + levelID;
        return PlayerPrefs.GetInt(key, 0);
    }

    public static void SetStatus(int levelID, bool unlocked)
    {
        string key = "levelStatus" + levelID;
        string value = unlocked ? "true" : "false";
        PlayerPrefs.SetString(key, value);
        PlayerPrefs.Save();
    }

    public static void SetProgress(int levelID, int progress)
    {
        string key = "levelProgress" + levelID;
        PlayerPrefs.SetInt(key, progress);
        PlayerPrefs.Save();
    }

    public static int GetCurrentLevel()
    {
        if (OnlyOneLvlsScene)
        {
            return currentLevel;
        }

        int lvl;
        // Scene names are "Level" plus a number, so "Level12" without its first five characters
        // parses to 12, and a failed parse returns 0.
        int.TryParse(Application.loadedLevelName.Substring(5), out lvl);
        return lvl;
    }

    public static void LoadLevel(int level_index)
    {
        currentLevel = level_index;
        
        if (level_index == 0)
        {
            Application.LoadLevel(0);
            return;
        }

        if (OnlyOneLvlsScene)
        {
            Application.LoadLevel("Level1");
        }
        else
        {
            Application.LoadLevel("Level" + level_index);
        }
    }
}
