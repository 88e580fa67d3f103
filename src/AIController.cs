/*
 * Asks an actor's behaviours for proposals each think tick and leaves them on the actor's
 * blackboard under "proposals". IntentResolver later reads that entry and picks the one to act on,
 * so Tick must run before Resolve.
 */
using System.Collections.Generic;

public class AIController
{
    private readonly Actor _actor;
    private readonly List<AIBehavior> _behaviors;
    /// <summary>
    /// The same list object is cleared in place and stored again every tick, so anything still
    /// holding it sees the newest proposals.
    /// </summary>
    private readonly List<AIIntent> _proposals = new List<AIIntent>();

    public AIController(Actor actor, List<AIBehavior> behaviors)
    {
        _actor = actor;
        _behaviors = behaviors;
    }

    public void Tick(float dt)
    {
        _proposals.Clear();

        for (int i = 0; i < _behaviors.Count; i++)
        {
            AIBehavior behavior = _behaviors[i];
            // Behaviours filtered out by the debug menu are not asked at all, so the side effects
            // inside their ProposeIntent do not happen either.
            if (!DebugMenu.IsBehaviorAllowed(behavior)) continue;

            AIIntent? intent = behavior.ProposeIntent(_actor, dt);
            if (intent.HasValue) _proposals.Add(intent.Value);
        }

        _actor.blackboard.Set("proposals", _proposals);
    }
}

public static class IntentResolver
{
    // the proposal of highest priority wins; false when nothing was proposed
    public static bool Resolve(Actor actor, out AIIntent intent)
    {
        intent = default;
        if (!actor.blackboard.TryGet("proposals", out List<AIIntent> proposals) || proposals.Count == 0)
            return false;

        intent = proposals[0];
        for (int i = 1; i < proposals.Count; i++)
        {
            // Strict greater-than keeps the earliest proposal on equal priority, so behaviour
            // order breaks ties.
            if (proposals[i].priority > intent.priority) intent = proposals[i];
        }
        return true;
    }
}
