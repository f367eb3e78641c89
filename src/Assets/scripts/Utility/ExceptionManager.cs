/*
 * Keeps one object alive across scene loads, hooks HandleException to Unity's log messages in
 * Awake and removes that hook when the object is destroyed.
 */
using UnityEngine;

namespace Assets.scripts.Utility
{
    public class ExceptionManager : MonoBehaviour
    {
        void Awake()
        {
            Application.logMessageReceived += HandleException;
            DontDestroyOnLoad(gameObject);
        }

        void OnDestroy()
        {
            Application.logMessageReceived -= HandleException;
        }
        void HandleException(string logString, string stackTrace, LogType type)
        {
        }
    }
}
