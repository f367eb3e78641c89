/*
 * Keeps a ToggleButton in step with the device's Bluetooth state through the BluetoothWrapper
 * singleton. On start it registers on and off callbacks with the wrapper and sets the toggle from
 * the current state. On pointer release it opens or closes Bluetooth according to the toggle's
 * value at that moment.
 */
using AndroidWrapper;
using UnityEngine;
using UnityEngine.EventSystems;

[RequireComponent(typeof(ToggleButton))]
public class BluetoothToggle : MonoBehaviour, IPointerUpHandler
{
    private ToggleButton ToggleControl;

    private void Start()
    {
        ToggleControl = GetComponent<ToggleButton>();
        // The toggle control must be fetched before registering, because the callbacks write to
        // it.
        MonoSingleton<BluetoothWrapper>.Instance.Init(SetOnToggle, SetOffToggle);
        InitToggle();
    }

    private void InitToggle()
    {
        SetIsOnToggle(MonoSingleton<BluetoothWrapper>.Instance.getBlueToothState());
    }

    private void SetOnToggle()
    {
        SetIsOnToggle(true);
    }

    private void SetOffToggle()
    {
        SetIsOnToggle(false);
    }

    private void SetIsOnToggle(bool isOn)
    {
        ToggleControl.IsOn = isOn;
    }

    #region IPointerUpHandler implementation

    public void OnPointerUp(PointerEventData eventData)
    {
        if (ToggleControl.IsOn)
        {
            MonoSingleton<BluetoothWrapper>.Instance.openBlueTooth();
        }
        else
        {
            MonoSingleton<BluetoothWrapper>.Instance.closeBlueTooth();
        }
    }

    #endregion IPointerUpHandler implementation
}
