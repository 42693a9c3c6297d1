/*
 * On start, it announces this object's transform and the name of its required Ingridient component
 * through a static event, but only if something has subscribed.
 */
using System;
using UnityEngine;

[RequireComponent(typeof(Ingridient))]
public class DummyIngridient : MonoBehaviour
{

    public static event Action<Transform, string> sendIngridientSets;

    void Start()
    {
        Ingridient ingr = GetComponent<Ingridient>();
        if (sendIngridientSets != null)
        {
            sendIngridientSets(transform, ingr._name);
        }
    }
}
