/*
 * Gives each subclass type T one shared instance. Instance returns the cached object or searches
 * the scene for the first T, logging an error when none exists. In Awake, any copy other than
 * Instance destroys itself.
 */
using System;
using UnityEngine;

public class SingletonMonoPlugins<T> : MonoBehaviour where T : MonoBehaviour
{
    private static T instance;

    public static T Instance
    {
        get
        {
            if (instance == null)
            {
                instance = (T)FindObjectOfType(typeof(T));

                if (instance == null)
                {
                    Debug.LogError(typeof(T) + "is nothing");
                }
            }
            return instance;
        }
        set
        {
            instance = value;
        }
    }

    protected virtual void Awake()
    {
        CheckInstance();
    }

    protected bool CheckInstance()
    {

        if (this == Instance)
        {

            return true;
        }

        // Removes only this component; its GameObject stays.
        Destroy(this);
        return false;
    }
}
