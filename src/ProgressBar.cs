using UnityEngine;

/// <summary>
/// A bar between Minimum and Maximum standing at Current.
/// </summary>
public class ProgressBar : MonoBehaviour
{
    public int Maximum { get; set; }

    public int Minimum { get; set; }

    public int Current { get; set; }
}
