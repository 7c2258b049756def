/*
 * Keeps this GameObject alive across scene loads.
 */
using UnityEngine;

public class DontDestroyMono : MonoBehaviour
{
    void Awake()
    {
        DontDestroyOnLoad(this.gameObject);
    }
}
