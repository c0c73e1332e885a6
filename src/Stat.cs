using System;
using UnityEngine;

/// <summary>
/// A value kept between minValue and maxValue; skills listen to its changes.
/// </summary>
public class Stat : ScriptableObject
{
    public string stringId;
    [SerializeField]
    private float value;
    [SerializeField]
    private float minValue;
    public float maxValue;

    public Sprite spriteBar;
    public Sprite spriteIcon;

    public Action valueChanged;
    public Action valueisMin;

    public float GetValue()
    {
        return value;
    }

    /// <summary>
    /// Clamped; a change invokes valueChanged, and valueisMin when the minimum is reached.
    /// </summary>
    public void SetValue(float v)
    {
        v = Mathf.Clamp(v, minValue, maxValue);
        if (v == value)
        {
            return;
        }

        value = v;
        valueChanged?.Invoke();
        if (isMin())
        {
            valueisMin?.Invoke();
        }
    }

    public void AddValue(float x)
    {
        SetValue(value + x);
    }

    public bool isMax()
    {
        return value >= maxValue;
    }

    public bool isMin()
    {
        return value <= minValue;
    }

    /// <summary>
    /// 0 at minValue, 1 at maxValue.
    /// </summary>
    public float GetProcent()
    {
        return (value - minValue) / (maxValue - minValue);
    }

    /// <summary>
    /// This stat's own copy for the unit on the given transform.
    /// </summary>
    public Stat InstantiateMe(Transform owner)
    {
        return Instantiate(this);
    }
}
