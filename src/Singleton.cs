using UnityEngine;

// MonoBehaviour derived classes that implement the Singleton pattern
// To use a MonoBehaviour as a Singleton, inherit from Singleton<T>

public class Singleton<T> : MonoBehaviour where T : Component
{
    /// <summary>
    /// Cached after the first lookup. A destroyed instance compares equal to null in Unity, so the
    /// next access searches the scene again.
    /// </summary>
    private static T _instance;
    public static T Instance
    {
        get
        {
            if (_instance == null)
            {
                // Look for an existing instance of the Singleton
                var objs = FindObjectsOfType(typeof(T)) as T[];
                if (objs.Length > 0)
                {
                    _instance = objs[0];
                }
                if (objs.Length > 1)
                {
                    Debug.LogError("There is more than one " + typeof(T).Name + " in the scene.");
                }
                if (_instance == null)
                {
                    // With no instance in the scene, a new GameObject named "_" plus the type name
                    // is created to host one.
                    GameObject obj = new GameObject();
                    obj.name = string.Format("_{0}", typeof(T).Name);
                    _instance = obj.AddComponent<T>();
                }
            }
            return _instance;
        }
    }
}
