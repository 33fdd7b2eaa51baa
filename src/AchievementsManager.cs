/*
 * Keeps one persistent achievements manager across scenes and sends achievement events to the
 * banner, the saved profile and the list panel. Unlocking an achievement shows the banner, records
 * the index through PlayerProfiler and updates the matching panel row.
 */
using UnityEngine;
using UnityEngine.UI;

public class AchievementsManager : MonoBehaviour
{
    public static AchievementsManager Instance;

    [SerializeField]
    private GameObject _achievePrefab;
    [SerializeField]
    private AchieveBanner _banner;
    [SerializeField]
    private Sprite[] _achieveImages;
    [SerializeField]
    private string[] _achieveTexts;

    [SerializeField]
    private AchievePanel _achievePanel;

    public int AchievesCount { get; private set; }

    private void Awake()
    {
        // The first instance becomes Instance and survives scene loads, and any later copy
        // destroys itself, so the first copy's serialized references are the ones in use.
        if (!Instance)
        {
            Instance = this;
            DontDestroyOnLoad(gameObject);
        }
        else if(Instance != this)
        {
            Destroy(gameObject);
        }
    }

    private void Start()
    {
        AchievesCount = _achieveImages.Length;
    }

    public void ShowAchievementBanner(int achieveIndex)
    {
        _banner.Show(_achieveImages[achieveIndex], _achieveTexts[achieveIndex]);

        SetAchieveState(achieveIndex, true);
    }

    public void ShowAchievePanel()
    {
        _achievePanel.Initialize(AchievesCount, _achievePrefab, _achieveImages, _achieveTexts);
    }

    private void SetAchieveState(int achieveIndex, bool state)
    {
        PlayerProfiler.SetAchieve(achieveIndex);
        _achievePanel.SetAchieveState(achieveIndex, state);
    }
}
