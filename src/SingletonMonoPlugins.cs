using System;
using UnityEngine;

public class SingletonMonoPlugins<T> : MonoBehaviour where T : MonoBehaviour
{
    private static T instance;

    public static T Instance
    {
        get
        {
            if (SingletonMonoPlugins<T>.instance == null)
            {
                SingletonMonoPlugins<T>.instance = (T)((object)UnityEngine.Object.FindObjectOfType(typeof(T)));

                bool flag = SingletonMonoPlugins<T>.instance == null;
                if (flag)
                {
                    Debug.LogError((object)(typeof(T)?.ToString() + "is nothing"));
                }
            }
            return SingletonMonoPlugins<T>.instance;
        }
        set
        {
            SingletonMonoPlugins<T>.instance = value;
        }
    }

    protected virtual void Awake()
    {
        this.CheckInstance();
    }

    protected bool CheckInstance()
    {

        bool flag = this == SingletonMonoPlugins<T>.Instance;
        bool result;
        if (flag)
        {

            result = true;
        }
        else
        {

            UnityEngine.Object.Destroy(this);
            result = false;
        }

        return result;
    }
}
