/*
 * Makes sure the unit has a NavMeshAgent, reports ready when the unit is free and its age stat is
 * full, and then plays animatorState.
 */
using UnityEngine;
using UnityEngine.AI;
using DG.Tweening;
using Sirenix.OdinInspector;

public class Progress : SkillWithUse
{
    public Stat age;

    public int animatorState;

    public override void Init()
    {
        if (!unit.agent)
        {
            unit.agent = unit.gameObject.AddComponent<NavMeshAgent>();
        }
    }

    public override bool SpecificCheckSkill()
    {
        return unit.isFree && age.isMax();
    }

    public override void UseSkill()
    {
        base.UseSkill();

        unit.SetState(animatorState);
    }
}
