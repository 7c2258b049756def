/*
 * Awake stores the most recently awakened instance in Instance, and other code reads
 * NeedSendToServer from it.
 */
using UnityEngine;

public class UUILogCollect : MonoBehaviour
{
    public static UUILogCollect Instance;
    public bool NeedSendToServer;

    void Awake()
    {
        Instance = this;
    }
}
