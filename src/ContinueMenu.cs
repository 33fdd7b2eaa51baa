/*
 * Offers a second chance after a loss. The first panel offers a rewarded ad or cancel, and the ad
 * button switches to a panel whose button resumes play through GameMenu.
 */
using UnityEngine;
using UnityEngine.UI;

public class ContinueMenu : MonoBehaviour
{
    public Button VideoAdButton;
    public Button CancelButton;
    public Button ContinueButton;

    public GameObject FirstPanel;
    public GameObject SecondPanel;

    /// <summary>
    /// Runs each time the menu is shown, so the menu always reopens on the first panel.
    /// </summary>
    void OnEnable()
    {
        FirstPanel.SetActive(true);
        SecondPanel.SetActive(false);
    }

    void Start()
    {
        VideoAdButton.onClick.AddListener(OnVideoAd);
        CancelButton.onClick.AddListener(GameMenu.Instance.ShowLostMenu);
        ContinueButton.onClick.AddListener(GameMenu.Instance.OnContinue);
    }

    void OnVideoAd()
    {
        if (AdsManager.Instance)
        {
            AdsManager.Instance.ShowRewardedVideo();
        }

        FirstPanel.SetActive(false);
        SecondPanel.SetActive(true);
    }
}
