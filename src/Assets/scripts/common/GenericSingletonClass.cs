using UnityEngine;

namespace Assets.scripts.common
{
    /// <summary>
    /// Base of the scripts kept once across scenes; the subclass keeps the single instance.
    /// </summary>
    public class GenericSingletonClass<T> : MonoBehaviour where T : Component
    {
    }
}
