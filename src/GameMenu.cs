/*
 * Runs the in-level menus and the end of a level. Escape and the pause, back, restart and menu
 * actions switch panels and the time scale, tracked by the State field. An OnEnd overload starts a
 * delayed end sequence that freezes time and then shows either the continue offer or the result
 * panel. The result panel shows scores, stars and the next-level button, and a win saves unlock
 * and star progress. The static IsEnd blocks a second end until OnContinue clears it.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using Application = UnityEngine.Application;

public class GameMenu : MonoBehaviour
{
    public delegate void MethodContainer();
    public event MethodContainer Continue;

    public enum State
    {
        Normal,
        Pause,
        Complete,
        Loading
    }

    public static GameMenu Instance;

    /// <summary>
    /// It is static, so every GameMenu shares it, and Start resets it for each level that loads.
    /// </summary>
    public static bool IsEnd;

    public GameObject gamePanel;
    public GameObject pausePanel;
    public GameObject endPanel;
    public GameObject userPanel;
    public GameObject loadingPanel;
    public GameObject continuePanel;

    public Text finalLabel;
    public GameObject starsContainer;
    public GameObject nextLevelButton;
    public Image[] stars;
    public Sprite empty;
    public Sprite fill;

    public Text scoresLabel;
    /// <summary>
    /// A negative value hides the score row, and OnEnd(bool) sets -1 for that.
    /// </summary>
    private int scores;

    public string winMessage = "Complete";
    public string lostMessage = "Complete";

    public bool debug = false;
    public float endDelay = 3f;

    public State state = State.Normal;

    public bool CanContinue;

    private float tScale = 1f;
    private int progress;
    private bool isLastLevel
    {
        get { return LevelsInfo.GetCurrentLevel() == LevelsInfo.LevelsCount; }
    }

    void Awake()
    {
        Instance = this;
    }

    void Start()
    {
        IsEnd = false;
        // The time scale survives scene loads and the pause and end screens leave it at 0, so each
        // level starts by restoring normal speed.
        Time.timeScale = 1f;
    }

    void Update()
    {
        if (Input.GetKeyDown(KeyCode.Escape))
        {
            switch (state)
            {
                case State.Pause:
                    OnBack();
                    break;

                case State.Normal:
                    OnPause();
                    break;

                case State.Complete:
                    OnMenu();
                    break;
            }
        }

        if (debug)
        {
            if (Input.GetKeyDown(KeyCode.F1))
            {
                OnEnd(true);
            }
            if (Input.GetKeyDown(KeyCode.F2))
            {
                OnEnd(false);
            }
        }
    }

    public void OnPause()
    {
        if (AdsManager.Instance)
        {
            AdsManager.Instance.ShowInterstitial();
        }

        // Saves the current scale before freezing so OnBack can restore it, even if it was not 1.
        tScale = Time.timeScale;
        Time.timeScale = 0;
        gamePanel.SetActive(false);
        pausePanel.SetActive(true);
        userPanel.SetActive(false);

        state = State.Pause;
    }

    public void OnBack()
    {
        Time.timeScale = tScale;

        gamePanel.SetActive(true);
        pausePanel.SetActive(false);
        userPanel.SetActive(true);

        state = State.Normal;
    }

    public void OnRestart()
    {
        LevelsInfo.LoadLevel(LevelsInfo.GetCurrentLevel());
    }

    public void OnNextLevel()
    {
        if (!isLastLevel)
        {
            LevelsInfo.LoadLevel(LevelsInfo.GetCurrentLevel() + 1);
        }
    }

    public void OnMenu()
    {
        LevelsInfo.LoadLevel(0);
        
        state = State.Loading;

        endPanel.SetActive(false);
        pausePanel.SetActive(false);
        loadingPanel.SetActive(true);
    }

    public void OnEnd(bool won)
    {
        // Either flag stops a repeated call from starting a second end sequence.
        if (state == State.Complete || IsEnd)
        {
            return;
        }

        IsEnd = true;
        // The coroutine first waits endDelay, so setting scores after starting it still takes
        // effect before the panel reads it.
        StartCoroutine(WaitForEndGame(won));
        scores = -1;
    }

    public void OnEnd(int scores)
    {
        if (state == State.Complete || IsEnd)
        {
            return;
        }

        IsEnd = true;
        StartCoroutine(WaitForEndGame(true));
        this.scores = scores;
    }

    public void OnEnd(int scores, int progress)
    {
        if (state == State.Complete || IsEnd)
        {
            return;
        }

        IsEnd = true;
        StartCoroutine(WaitForEndGame(true));
        this.scores = scores;
        this.progress = progress;
    }

    /// <summary>
    /// Runs when the continue offer is declined and shows the loss result without the next-level
    /// button or stars.
    /// </summary>
    public void ShowLostMenu()
    {
        continuePanel.SetActive(false);
        endPanel.SetActive(true);
        nextLevelButton.SetActive(false);
        starsContainer.SetActive(false);
        finalLabel.text = lostMessage;
        scoresLabel.text = scores.ToString();
        scoresLabel.transform.parent.gameObject.SetActive(scores >= 0);
    }

    public void OnContinue()
    {
        continuePanel.SetActive(false);
        gamePanel.SetActive(true);
        userPanel.SetActive(true);
        state = State.Normal;
        // Resumes at normal speed rather than at the scale saved on pause, and clearing IsEnd lets
        // a later OnEnd run again.
        Time.timeScale = 1;
        IsEnd = false;

        // An event with no subscribers is null, so invoking it throws, and the catch logs that
        // instead.
        try
        {
            Continue();
        }
        catch (System.Exception)
        {
            Debug.LogError("Continue event is empty.");
        }
    }

    private IEnumerator WaitForEndGame(bool won)
    {
        yield return new WaitForSeconds(endDelay);

        state = State.Complete;
        Time.timeScale = 0f;

        gamePanel.SetActive(false);
        pausePanel.SetActive(false);
        userPanel.SetActive(false);

        // With continue allowed, a loss shows only the offer; ShowLostMenu or OnContinue follow it.
        if(CanContinue && !won)
        {
            continuePanel.SetActive(true);
            yield break;
        }

        endPanel.SetActive(true);
        // The next level is offered only on a win, with levels enabled, when this is not the last
        // level.
        nextLevelButton.SetActive(!isLastLevel && LevelsInfo.HasLevels && won);
        starsContainer.SetActive(LevelsInfo.UseStars && won);
        finalLabel.text = won ? winMessage : lostMessage;
        scoresLabel.text = scores.ToString();
        scoresLabel.transform.parent.gameObject.SetActive(scores >= 0);

        if (won)
        {
            if (!isLastLevel)
            {
                LevelsInfo.SetStatus(LevelsInfo.GetCurrentLevel() + 1, true);
            }

            if (LevelsInfo.UseStars)
            {
                for (var i = 0; i < stars.Length; i++)
                {
                    // Fills the first progress stars: with progress 2 and three images, stars 0
                    // and 1 are filled and star 2 stays empty.
                    stars[i].sprite = i < progress ? fill : empty;
                }
                // Clamping keeps the saved count between 0 and the star count, so progress 5 with
                // three stars stores 3.
                LevelsInfo.SetProgress(LevelsInfo.GetCurrentLevel(), Mathf.Clamp(progress, 0, stars.Length));
            }
        }
    }
}
