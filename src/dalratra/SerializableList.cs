/*
 * Every member passes straight through to the one private list, so an index out of range throws
 * ArgumentOutOfRangeException and items keep the order they were added in.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

namespace dalratra
{
    /// <summary>
    /// A list JsonUtility can save: the items live in a serialized field.
    /// </summary>
    [Serializable]
    public class SerializableList<T>
    {
        [SerializeField]
        private List<T> list = new List<T>();

        public int Count
        {
            get { return list.Count; }
        }

        public T this[int a_index]
        {
            get { return list[a_index]; }
            set { list[a_index] = value; }
        }

        public void Add(T a_item)
        {
            list.Add(a_item);
        }

        public void AddRange(IEnumerable<T> a_items)
        {
            list.AddRange(a_items);
        }

        /// <summary>
        /// Takes out only the first equal item, and returns false when none matches.
        /// </summary>
        public bool Remove(T a_item)
        {
            return list.Remove(a_item);
        }

        /// <summary>
        /// A foreach uses the list's struct enumerator, which throws if the list changes during the
        /// loop.
        /// </summary>
        public List<T>.Enumerator GetEnumerator()
        {
            return list.GetEnumerator();
        }
    }
}
