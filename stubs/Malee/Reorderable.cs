// Stand-in for the Malee reorderable-list package: the [Reorderable] inspector attribute and the ReorderableArray<T> base of the serialized lists.
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

namespace Malee
{
    [AttributeUsage(AttributeTargets.Field)]
    public class ReorderableAttribute : Attribute
    {
    }

    [Serializable]
    public class ReorderableArray<T> : IEnumerable<T>
    {
        [SerializeField]
        protected List<T> array = new List<T>();

        public T this[int index] { get => array[index]; set => array[index] = value; }
        public int Length => array.Count;
        public int Count => array.Count;
        public void Add(T item) => array.Add(item);
        public IEnumerator<T> GetEnumerator() => array.GetEnumerator();
        IEnumerator IEnumerable.GetEnumerator() => GetEnumerator();
    }
}
