/*
 * Registers a stat on the unit and changes it by statChangeValue each time cdTime seconds have
 * passed since timer. A negative value lowers the stat.
 */
using UnityEngine;
using UnityEngine.AI;
using DG.Tweening;
using Sirenix.OdinInspector;

public class StatChanger : SkillWithUse
{
    public Stat stat;

    public float statChangeValue;

    public override void Init()
    {
        isAlwaysUse = true;
        stat = stat.InstantiateMe(unit.transform);
        stat = unit.unitBase.AddAndGetStat(stat);
    }

    public override bool SpecificCheckSkill()
    {
        return true;
    }


    public override void UseSkill()
    {
        if (timer < Time.time - cdTime)
        {
            timer = Time.time;
            stat.AddValue(statChangeValue);
        }
    }
}
