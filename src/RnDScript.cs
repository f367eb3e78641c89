using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Start and Update have empty bodies, so this component has no per-frame effect.
/// </summary>
public class RnDScript : MonoBehaviour
{
    float timeLeft; //Current time
    Color targetColor; //Keeps target color to fade into
    [SerializeField]
    private Image TargetObject; // Hold refernece to the current object

    // Use this for initialization
    void Start()
    {
    }

    // Update is called once per frame
    void Update()
    {
    }
}
