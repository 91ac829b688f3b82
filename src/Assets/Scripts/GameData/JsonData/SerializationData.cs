/*
 * Wraps a List so JsonUtility can serialize it as an object field; ToList returns that same list.
 */
using UnityEngine;
using System.Collections.Generic;
using System;

[Serializable]
public class SerializationList<T>
{
    [SerializeField]
    List<T> target;

    public SerializationList(List<T> target)
    {
        this.target = target;
    }

    public List<T> ToList() { return target; }
}
