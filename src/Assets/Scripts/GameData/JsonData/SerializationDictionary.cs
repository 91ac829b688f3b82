/*
 * Lets a Dictionary pass through Unity's serializer, which cannot store dictionaries. It copies
 * the keys and values into two parallel lists and rebuilds the dictionary from them.
 */
using UnityEngine;
using System.Collections.Generic;
using System;

[Serializable]
public class SerializationDictionary<TKey, TValue>
{
    [SerializeField]
    List<TKey> keys;
    [SerializeField]
    List<TValue> values;

    public SerializationDictionary(Dictionary<TKey, TValue> target)
    {
        // Keys and Values enumerate in matching order, so index i in both lists forms one entry.
        keys = new List<TKey>(target.Keys);
        values = new List<TValue>(target.Values);
    }

    public Dictionary<TKey, TValue> ToDictionary()
    {
        Dictionary<TKey, TValue> target = new Dictionary<TKey, TValue>();
        for (int i = 0; i < keys.Count; i++)
        {
            // Indexer assignment means a repeated key keeps the last value instead of throwing.
            target[keys[i]] = values[i];
        }
        return target;
    }
}
