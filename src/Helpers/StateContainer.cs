/*
 * Passes objects between callers through a shared dictionary; storing one returns an int key, and
 * fetching by that key casts the object and removes it, so each value can be read once.
 */
namespace Dalratro.Aanvullend.Helpers
{
    public class StateContainer 
    {
        public readonly Dictionary<object, object> ObjectTunnel = new();
    }

    public static class StateContainerExtensions
    {
        public static int AddRoutingObjectParameter(this StateContainer stateContainer, object value)
        {
            int key = value.GetHashCode();
            // Probes upward from the hash code until a free key turns up; for example, if 42 is
            // taken, the key becomes 43.
            while (stateContainer.ObjectTunnel.ContainsKey(key))
            {
                key++;
            }
            stateContainer.ObjectTunnel[key] = value;
            return key;
        }

        public static T GetRoutingObjectParameter<T>(this StateContainer stateContainer, object hashCode)
        {
            return (T)stateContainer.ObjectTunnel.PopValue(hashCode)!;
        }
    }

    public static class DictionaryExtensions
    {
        public static TValue PopValue<TKey, TValue>(this Dictionary<TKey, TValue> dictionary, TKey keyName)
        {
            // An absent key makes the indexer throw KeyNotFoundException.
            TValue result = dictionary[keyName];
            dictionary.Remove(keyName);

            return result;
        }
    }
}
