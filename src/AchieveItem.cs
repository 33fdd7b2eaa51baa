/*
 * One row of the achievements list shows an image and a title, and its image is dimmed to half
 * opacity until the achievement is reached.
 */
using UnityEngine;
using UnityEngine.UI;

public class AchieveItem : MonoBehaviour
{
    [SerializeField]
    private Image _image;
    [SerializeField]
    private Text _text;

    public void Initialize(Sprite image, string title, bool isReached)
    {
        _image.sprite = image;
        _text.text = title;

        SetState(isReached);
    }

    public void SetState(bool isReached)
    {
        var color = _image.color;
        color.a = isReached ? 1f : 0.5f;
        _image.color = color;
    }
}
