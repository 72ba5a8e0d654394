// Stand-in for the Unity engine, which is not rebuilt here: only what the game's files call.
using System.Reflection;

namespace UnityEngine
{
    public class MonoBehaviour
    {
    }

    public class GameObject
    {
        /// <summary>
        /// Creates the component and calls its Awake, as the engine does.
        /// </summary>
        public T AddComponent<T>() where T : MonoBehaviour, new()
        {
            T component = new T();
            MethodInfo awake = typeof(T).GetMethod("Awake", BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic);
            if (awake != null)
                awake.Invoke(component, null);
            return component;
        }
    }
}
