// Stand-in for AdvancedInspector's UDictionary (editor extension not shipped): a dictionary kept as two serializable lists of keys and values, so Unity-style serialization stores it.
using System;
using System.Collections.Generic;
using UnityEngine;

namespace AdvancedInspector
{
    [Serializable]
    public class UDictionary<TKey, TValue>
    {
        [SerializeField]
        private List<TKey> keys = new List<TKey>();

        [SerializeField]
        private List<TValue> values = new List<TValue>();

        public bool ContainsKey(TKey key)
        {
            return keys.IndexOf(key) >= 0;
        }

        public TValue this[TKey key]
        {
            get
            {
                int index = keys.IndexOf(key);
                if (index < 0)
                {
                    throw new KeyNotFoundException("The key " + key + " is not in the dictionary.");
                }
                return values[index];
            }
            set
            {
                int index = keys.IndexOf(key);
                if (index < 0)
                {
                    keys.Add(key);
                    values.Add(value);
                }
                else
                {
                    values[index] = value;
                }
            }
        }
    }
}
