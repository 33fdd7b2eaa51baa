/*
 * A level button in the selection grid. On Start it reads the saved unlock status and star
 * progress and sets its label, stars and lock image. On click it asks MainMenu to load the level,
 * but only when the level is unlocked.
 */
using UnityEngine;
using UnityEngine.UI;

public class Level : MonoBehaviour
{
    public int levelID = 0;

    public bool unlocked = false;
    public Sprite unlockImage;
    public Sprite lockImage;

    public bool useStars = false;
    public Image[] stars;
    public Sprite empty;
    public Sprite fill;

    public GameObject LevelButton;

    private Text _levelLabel;
    private Button _levelButton;
    private Image _levelImage;

    private void Start()
    {
        _levelImage = LevelButton.GetComponent<Image>();
        _levelButton = LevelButton.GetComponent<Button>();
        _levelLabel = LevelButton.GetComponentInChildren<Text>();

        _levelButton.onClick.AddListener(OnClick);

        GetLevelInfo();
    }

    private void GetLevelInfo()
    {
        // Levels 1 and below are always unlocked, and higher levels use the saved status, which
        // GameMenu sets when the previous level is won.
        if (levelID > 1)
        {
            unlocked = LevelsInfo.GetStatus(levelID);
        }
        else
        {
            unlocked = true;
        }

        _levelLabel.text = levelID.ToString();
        _levelLabel.enabled = unlocked;

        if (useStars && unlocked)
        {
            var progress = LevelsInfo.GetProgress(levelID);
            // Fills stars by progress, so progress 1 lights only the first star, and the loop
            // expects at least three star images.
            for (var i = 0; i < 3; i++)
            {
                stars[i].sprite = i < progress ? fill : empty;
            }
        }
        else
        {
            foreach (var star in stars)
            {
                star.enabled = false;
            }
        }

        _levelImage.sprite = unlocked ? unlockImage : lockImage;
    }

    private void OnClick()
    {
        if (unlocked)
        {
            MainMenu.Instance.LoadLevel(levelID);
        }
    }
}
