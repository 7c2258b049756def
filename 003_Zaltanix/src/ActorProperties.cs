/*
 * Holds three named byte constants, numbered downward from 255.
 */
using UnityEngine;

public class ActorProperties
{
    public const byte PlayerName = 255;
    public const byte IsInactive = 254;
    public const byte UserId = 253;
}
