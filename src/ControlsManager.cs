/*
 * Shows exactly one input panel. The root panel's children are ordered like ControlType, so all of
 * them are hidden and then the child at the chosen type's index is enabled.
 */
using UnityEngine;

public class ControlsManager : MonoBehaviour
{
    public enum ControlType
    {
        JoystickTouchArea,
        JoystickJoystick,
        Joystick,
        CarControls,
        Platformer
    }

    public static ControlsManager Instance;

    [SerializeField]
    private GameObject _rootPanel;
    [SerializeField]
    private ControlType _controlType;

    private void Awake()
    {
        Instance = this;
    }

    private void Start()
    {
        InitializeControls();
    }

    private void InitializeControls()
    {
        for (var i = 0; i < _rootPanel.transform.childCount; i++)
        {
            var panel = _rootPanel.transform.GetChild(i).gameObject;
            panel.SetActive(false);
        }

        // The enum value is used as the child index, so Joystick picks child 2, and the root needs
        // a child for every type in use.
        _rootPanel.transform.GetChild((int) _controlType).gameObject.SetActive(true);
    }

    public void EnableControlPanel(ControlType type)
    {
        _controlType = type;
        InitializeControls();
    }
}
