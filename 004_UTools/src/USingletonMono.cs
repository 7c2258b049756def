/*
 * The first Instance access finds an existing T in the scene, or else creates a GameObject named
 * after T, adds T and keeps it across scene loads; later accesses return the cached instance until
 * it is destroyed.
 */
using UnityEngine;

/// <summary>
/// 挂在场景上的单例, 没有时自动创建
/// </summary>
public class USingletonMono<T> : MonoBehaviour where T : USingletonMono<T>
{
    private static T _instance;
    public static T Instance
    {
        get
        {
            if (_instance == null)
            {
                _instance = FindObjectOfType<T>();
                if (_instance == null)
                {
                    _instance = new GameObject(typeof(T).Name).AddComponent<T>();
                    DontDestroyOnLoad(_instance.gameObject);
                }
            }
            return _instance;
        }
    }
}
