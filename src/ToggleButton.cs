using UnityEngine;

/// <summary>
/// An on/off switch of the settings screens.
/// </summary>
public class ToggleButton : MonoBehaviour
{
    public bool IsOn { get; set; }
}
