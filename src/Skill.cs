using UnityEngine;

/// <summary>
/// A unit's skill; each animal works on its own copy, whose unit is set before Init.
/// </summary>
public class Skill : ScriptableObject
{
    public string skillName;
    [HideInInspector]
    public UnitObject unit;
    public float cdTime;
    public float timer;

    public virtual void Init()
    {
    }
}
