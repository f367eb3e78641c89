using UnityEngine;

/// <summary>
/// The notice shown when a game other than the last one opens.
/// </summary>
public class FlashMsgBox : MonoBehaviour
{
}
