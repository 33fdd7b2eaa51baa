/*
 * Builds the achievements list on demand. Initialize destroys the previous rows, then creates one
 * prefab copy per achievement under the base panel and keeps them in index order, so
 * SetAchieveState can later update row i for achievement i. The back button only hides the panel,
 * and the rows stay in place until the next Initialize.
 */
using UnityEngine;
using System.Collections.Generic;
using UnityEngine.UI;

public class AchievePanel : MonoBehaviour
{
    [SerializeField]
    private Button _backButton;

    [SerializeField]
    private Transform _basePanel;

    private List<AchieveItem> _achieves = new List<AchieveItem>();

    private void Start()
    {
        _backButton.onClick.AddListener(OnBack);
    }

    private void OnBack()
    {
        gameObject.SetActive(false);
    }

    public void Initialize(int achievesCount, GameObject achievePrefab, Sprite[] images, string[] texts)
    {
        ClearItems();
        gameObject.SetActive(true);

        // Images and texts are read with the same i, so both arrays need at least achievesCount
        // entries.
        for (var i = 0; i < achievesCount; i++)
        {
            var achieve = Instantiate(achievePrefab);
            var achieveTransform = achieve.transform;
            achieveTransform.SetParent(_basePanel, false);

            var achieveItem = achieve.GetComponent<AchieveItem>();
            achieveItem.Initialize(images[i], texts[i], PlayerProfiler.GetAchieve(i));
            _achieves.Add(achieveItem);
        }
    }

    public void SetAchieveState(int index, bool state)
    {
        // Before the panel is first opened there are no items; opening it reads the saved state.
        if (index < _achieves.Count) _achieves[index].SetState(state);
    }

    private void ClearItems()
    {
        foreach (var achieveItem in _achieves)
        {
            Destroy(achieveItem.gameObject);
        }
        _achieves.Clear();
    }
}
