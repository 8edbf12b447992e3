using UnityEngine;

namespace dalratra
{
    /// <summary>
    /// A MonoBehaviour singleton that Init creates on its own persistent GameObject. Later calls keep
    /// the existing instance.
    /// </summary>
    public class SingletonMonoBehaviourInit<T> : MonoBehaviour where T : MonoBehaviour
    {
        public static T Instance { get; private set; }

        public static void Init()
        {
            if (Instance != null)
            {
                return;
            }
            GameObject singletonObject = new GameObject(typeof(T).Name);
            Instance = singletonObject.AddComponent<T>();
            DontDestroyOnLoad(singletonObject);
        }
    }
}
