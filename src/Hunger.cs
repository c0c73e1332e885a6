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
        // Adds 1 to fat every durationTime seconds; durationTime 5 gives +1 per 5 s.
        if (timer < Time.time - durationTime)
        {
            timer = Time.time;

            fatStat.AddValue(1f);

        }
    }

}
