/*
 * The kind of action a behaviour wants, where to go or whom to target, and a priority that decides
 * between competing proposals.
 */
using UnityEngine;

public enum AIIntentType
{
    None,
    Wander,
    Sleep,
    Eat,
    Relax,
    Talk,
    Play,
    Attack,
    CutTree,
    Reproduce,
    Gather,
    Missionary,
    Flee
}

public struct AIIntent
{
    public AIIntentType type;
    public Vector3 target;
    public Actor targetActor;
    public float priority;
}
