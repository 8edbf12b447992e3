using System;
using System.Collections.Generic;
using UnityEngine;

namespace dalratra
{
    /// <summary>
    /// A dictionary JsonUtility can save: entry i is keys[i] and values[i], both serialized lists.
    /// </summary>
    [Serializable]
    public class SerializableDictionary<TKey, TValue>
    {
        [SerializeField]
        private List<TKey> keys = new List<TKey>();
        [SerializeField]
        private List<TValue> values = new List<TValue>();

        public bool ContainsKey(TKey a_key)
        {
            return keys.Contains(a_key);
        }

        /// <summary>
        /// Reading a missing key throws KeyNotFoundException; writing one adds it.
        /// </summary>
        public TValue this[TKey a_key]
        {
            get
            {
                int index = keys.IndexOf(a_key);
                if (index < 0)
                {
                    throw new KeyNotFoundException(a_key.ToString());
                }
                return values[index];
            }
            set
            {
                int index = keys.IndexOf(a_key);
                if (index < 0)
                {
                    keys.Add(a_key);
                    values.Add(value);
                }
                else
                {
                    values[index] = value;
                }
            }
        }

        /// <summary>
        /// Throws ArgumentException if the key is already present.
        /// </summary>
        public void Add(TKey a_key, TValue a_value)
        {
            if (keys.Contains(a_key))
            {
                throw new ArgumentException("An item with the same key has already been added: " + a_key);
            }
            keys.Add(a_key);
            values.Add(a_value);
        }
    }
}
