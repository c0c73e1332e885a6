/*
 * Wanders a free unit around its starting point. Each UseSkill, once the agent is within 1 of its
 * destination or a stay of stayDuration has ended, SelectParamentr picks a weighted MoveParametr.
 * Its speed and animator state are applied, and a new destination offset from startPosition is
 * set.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.AI;
using DG.Tweening;
using Sirenix.OdinInspector;
using System.Linq;
using System;

public class Move : SkillWithUse
{
    private Vector3 startPosition;
    public float walkRadius;

    public List<MoveParametr> moveParametrs;
    private float stayTimer;
    public float stayDuration;

    public override void Init()
    {
        if (!unit.agent)
        {
            unit.agent = unit.gameObject.AddComponent<NavMeshAgent>();
        }
        startPosition = unit.transform.position;
    }

    public override bool SpecificCheckSkill()
    {
        return unit.isFree;
    }


    public override void UseSkill()
    {
        base.UseSkill();

        // stayTimer is nonzero only while a speed-0 parameter is active, so the time limit applies
        // only to standing.
        if (unit.agent.remainingDistance < 1 || (stayTimer != 0 ? stayTimer < Time.time - stayDuration : false))
        {
            MoveParametr param = SelectParamentr();
            unit.agent.speed = param.speed;
            unit.SetState(param.state);
            if (param.speed == 0)
            {
                stayTimer = Time.time;
            }
            else
            {
                stayTimer = 0;
            }
            // Each axis offset lies between 0 and walkRadius, so destinations sit on the positive
            // side of startPosition.
            unit.agent.SetDestination(startPosition + new Vector3(UnityEngine.Random.Range(0, walkRadius),
                                UnityEngine.Random.Range(0, walkRadius), UnityEngine.Random.Range(0, walkRadius)));
        }
    }



    private MoveParametr SelectParamentr()
    {
        MoveParametr param = new MoveParametr();
        var i = 0;
        // Cycles through the list and takes entry i when a 0–99 roll is below its chance: chance
        // 30 passes 30 rolls in 100, and chance 100 passes every roll.
        while (param.chance == 0)
        {
            if (UnityEngine.Random.Range(0, 100) < moveParametrs[i].chance)
            {
                param = moveParametrs[i];
            }
            i++;
            if (i >= moveParametrs.Count)
            {
                i = 0;
            }

        }
        return param;
    }
}


/// <summary>
/// One movement option: animator state, agent speed and percent chance of selection.
/// </summary>
[Serializable]
public class MoveParametr
{
    public int state;
    public float speed;
    public int chance;
}
