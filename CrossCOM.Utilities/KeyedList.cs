/*
 * List of key-value pairs searched linearly by key, so insertion order is kept and duplicate keys
 * are allowed; lookup and removal act on the first match.
 */
using System;
using System.Collections.Generic;
using System.Linq;

namespace CrossCOM.Utilities
{
    public class KeyedList<TKey, TValue> : List<KeyValuePair<TKey, TValue>>
    {
        public TValue GetValue(TKey Key)
        {
            foreach (var pair in this)
            {
                if (pair.Key.Equals(Key))
                {
                    return pair.Value;
                }
            }
            throw new Exception("Key not found");
        }

        public void RemoveValue(TKey Key)
        {
            foreach (var pair in this)
            {
                if (pair.Key.Equals(Key))
                {
                    this.Remove(pair);
                    // Returning right after Remove is required, because continuing the foreach
                    // over the modified list would throw InvalidOperationException.
                    return;
                }
            }
            throw new Exception("Key not found");
        }

        public bool ContainsKey(TKey Key)
        {
           return this.Any(o => o.Key.Equals(Key));
        }
    }
}
