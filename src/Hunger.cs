/*
 * Registers a fat stat on the unit and marks the skill always in use. Each UseSkill drains fat on
 * a cdTime period tracked in timer.
 */
using UnityEngine;
using UnityEngine.AI;
using DG.Tweening;
using Sirenix.OdinInspector;

public class Hunger : SkillWithUse
{

    public Stat fatStat;

    public override void Init()
    {
        isAlwaysUse = true;
        fatStat = fatStat.InstantiateMe(unit.transform);
        unit.unitBase.AddAndGetStat(fatStat);
    }

    public override bool SpecificCheckSkill()
    {
        return true;
    }


    public override void UseSkill()
    {
        base.UseSkill();
        // Takes 1 off fat every cdTime seconds; cdTime 5 gives -1 per 5 s.
        if (timer < Time.time - cdTime)
        {
            // Resetting timer to now starts the next period.
            timer = Time.time;

            fatStat.AddValue(-1f);

        }
    }

}
