// a behaviour proposes what its actor should do; AIController asks each one every think tick
public abstract class AIBehavior
{
    public bool AdultOnly;

    public abstract AIIntent? ProposeIntent(Actor actor, float dt);

    // every actor gets its own copy of its asset's behaviours, so roam targets and timers are not shared
    public AIBehavior Clone() => (AIBehavior)MemberwiseClone();
}
