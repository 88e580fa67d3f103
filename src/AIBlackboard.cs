/*
 * Holds one actor's loosely typed values by string key. Its behaviours, the action executor and
 * the UI share state between ticks through it.
 */
using System.Collections.Generic;

public class AIBlackboard
{
    private readonly Dictionary<string, object> _values = new Dictionary<string, object>();

    public void Set(string key, object value)
    {
        _values[key] = value;
    }

    // false when the key is missing or holds another type
    public bool TryGet<T>(string key, out T value)
    {
        // A stored null, or a boxed value of another type, fails the is check. Storing null
        // therefore acts as clearing a key, and an int stored under a key is not found by
        // TryGet<float>.
        if (_values.TryGetValue(key, out object stored) && stored is T typed)
        {
            value = typed;
            return true;
        }

        value = default;
        return false;
    }
}
