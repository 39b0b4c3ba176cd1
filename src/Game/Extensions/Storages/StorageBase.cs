/*
 * Serialized list asset whose GetItem falls back to the first item past the end: with 3 items,
 * index 5 yields item 0.
 */
using System.Collections.Generic;
using UnityEngine;

namespace Game.Extensions.Storages
{
    public class StorageBase<T> : ScriptableObject
    {
        [SerializeField] protected List<T> _items;

        public T GetItem(int index)
        {
            if (index >= _items.Count)
            {
                return _items[0];
            }
            return _items[index];
        }
    }
}
