/*
 * Displays an achievement pop-up: Show activates the banner and fills in its image and title, and
 * OnAnimEnd hides it again until the next Show.
 */
using UnityEngine;
using UnityEngine.UI;

public class AchieveBanner : MonoBehaviour
{
    [SerializeField]
    private Image _achievementImage;
    [SerializeField]
    private Text _achievementText;

    public void Show(Sprite achievementImage, string achieveTitle)
    {
        gameObject.SetActive(true);
        _achievementImage.sprite = achievementImage;
        _achievementText.text = achieveTitle;
    }

    public void OnAnimEnd()
    {
        gameObject.SetActive(false);
    }
}
