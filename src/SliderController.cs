/*
 * Base for components driven by a normalized slider value. onInit stores the value, derives the
 * span between valueFrom and valueTo and its direction, and registers the instance in a static
 * list. Subclasses apply the value in onUpdateValue. The list can also be rebuilt from all loaded
 * instances, and each instance leaves it when destroyed.
 */
using System;
using UnityEngine;
using System.Collections.Generic;

public class SliderController : MonoBehaviour
{
    public string controllType;
    public float valueFrom;
    public float valueTo;
    public float valueCurrent;
    protected float adjustValue;
    protected bool isReverseProcess;

    public static List<SliderController> AllControllers = new List<SliderController>();
    public static bool hasInitAllControllers = false;
    public static void InitAllControllers()
    {
        AllControllers.Clear();
        // FindObjectsOfType returns only active loaded objects, so inactive controllers are left
        // out until their own onInit adds them.
        var ctrs = FindObjectsOfType(typeof(SliderController)) as SliderController[];
        foreach (var ctr in ctrs)
        {
            AllControllers.Add(ctr);
            Debug.Log("InitAllControllers--" + ctr.name);
        }
    }

    public virtual void onInit(float _value)
    {
        valueCurrent = _value;

        if (valueFrom > valueTo)
        {
            // adjustValue is derived only while it is 0, so later calls keep the first span; for
            // valueFrom 45 and valueTo -45 it becomes 90 and isReverseProcess becomes true.
            if (adjustValue == 0)
            {
                adjustValue = valueFrom - valueTo;
            }
            isReverseProcess = true;
        }
        else
        {
            if (adjustValue == 0)
            {
                adjustValue = valueTo - valueFrom;
            }
            isReverseProcess = false;
        }
        AddToAllControllers();
    }
    public void AddToAllControllers()
    {
        // The Contains check keeps the list free of duplicates when onInit runs more than once.
        if (!AllControllers.Contains(this)) AllControllers.Add(this);
    }
    public void onDestroy()
    {
        if (AllControllers.Contains(this))
        {
            AllControllers.Remove(this);
        }
    }
    void OnDestroy()
    {
        // Unity's OnDestroy forwards to the public onDestroy, so the static list drops destroyed
        // instances.
        onDestroy();
    }
    public virtual void onUpdateValue(float _value)
    {
    }

}
