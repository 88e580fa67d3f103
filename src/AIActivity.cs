// what the actor window and the debug overlay show the actor doing
public static class AIActivity
{
    public static void Set(Actor actor, string text)
    {
        actor.blackboard.Set("activity", text);
    }

    public static string Get(Actor actor)
    {
        return actor.blackboard.TryGet("activity", out string text) ? text : "idle";
    }
}
