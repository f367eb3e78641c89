// Stand-in for the bought Android Bluetooth wrapper: Bluetooth on the device is a switch state,
// kept for the life of the program; opening or closing it calls the handlers given to Init.
using System;
using UnityEngine;

namespace AndroidWrapper
{
    public class MonoSingleton<T> : MonoBehaviour where T : MonoBehaviour
    {
        private static T instance;

        public static T Instance
        {
            get
            {
                if (instance == null)
                {
                    instance = FindObjectOfType<T>() ?? new GameObject(typeof(T).Name).AddComponent<T>();
                    DontDestroyOnLoad(instance.gameObject);
                }
                return instance;
            }
        }
    }

    public class BluetoothWrapper : MonoSingleton<BluetoothWrapper>
    {
        private bool isOn;
        private Action onOpened;
        private Action onClosed;

        public void Init(Action onOpen, Action onClose)
        {
            onOpened = onOpen;
            onClosed = onClose;
        }

        public bool getBlueToothState() => isOn;

        public void openBlueTooth()
        {
            isOn = true;
            onOpened?.Invoke();
        }

        public void closeBlueTooth()
        {
            isOn = false;
            onClosed?.Invoke();
        }
    }
}
