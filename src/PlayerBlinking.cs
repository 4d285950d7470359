/*
 * Holds the state of a blinking effect as auto-properties and has no logic of its own.
 */
using UnityEngine;

public class PlayerBlinking {
    public bool Blinking
    {
        get;
        set;
    }
    public float StartTime
    {
        get;
        set;
    }
    public float LastTime
    {
        get;
        set;
    }
    public float Duration
    {
        get;
        set;
    }
    public float Interval
    {
        get;
        set;
    }
}
