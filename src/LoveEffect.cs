/*
 * Attached by Love to the chosen partner. DoEffect halts the partner, turns it toward the source
 * over one second and saves its gender before setting it Neutral. OnDestroy undoes this: speed 1,
 * idle state, one extra Happy, the saved gender, and pregnancy if that gender is Female.
 */
using UnityEngine;
using DG.Tweening;
using Sirenix.OdinInspector;

public class LoveEffect : SkillEffect
{
    public override void DoEffect()
    {
        base.DoEffect();
        unit.agent.SetDestination(transform.position);
        unit.isFree = false;
        unit.agent.speed = 0f;
        unit.SetState(0);
        unit.transform.DOLookAt(source.transform.position, 1, AxisConstraint.None);

        Love love = unit.unitBase.GetSkillByName("Love") as Love;
        // Saves the partner's gender and sets Neutral, so other units' GetFree skips it.
        love.tempGender = love.gender.GetValue();
        love.gender.SetValue((int)Gender.Neutral);

    }



    public override void OnDestroy()
    {

        base.OnDestroy();

        if (unit != null)
        {
            // Speed is set to 1 whatever the unit's speed was before.
            unit.agent.speed = 1;
            unit.agent.SetDestination(unit.transform.position);
            unit.SetState(0);
            unit.isFree = true;
            unit.unitBase.GetStatByName("Happy").AddValue(1);

            Love love = unit.unitBase.GetSkillByName("Love") as Love;

            love.gender.SetValue(love.tempGender);

            if (love.gender.GetValue() == (int)Gender.Female)
            {
                love.SetPregnant();
            }
        }

    }
}
