/*
 * Sends a free unit to the nearest object tagged Lake and plays an animation there. Init collects
 * the lakes once. On a procentUselessEat roll, SpecificCheckSkill finds the nearest lake and sets
 * isAction if it lies within distance. UseSkill first walks there; on later calls, within
 * castRange, the unit stops, plays animatorState and is freed a second later.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.AI;
using DG.Tweening;
using Sirenix.OdinInspector;
using System.Linq;

public class RandomLakeMove : SkillWithUse
{
    public bool isAction;

    public int animatorState;
    [Range(0, 1)]
    public float procentUselessEat;
    public float countFreeFood;
    public MoveParametr moveParametr;

    public List<GameObject> eatPoints;
    public float distance;
    private Transform target;
    private Transform tempTarget;

    public override void Init()
    {
        if (!unit.agent)
        {
            unit.agent = unit.gameObject.AddComponent<NavMeshAgent>();
        }

        eatPoints = new List<GameObject>();
        // Lakes are collected only once, so objects tagged later are not seen.
        eatPoints.AddRange(GameObject.FindGameObjectsWithTag("Lake"));
    }

    public override bool SpecificCheckSkill()
    {
        // A roll below procentUselessEat starts the search: with 0.2, a draw of 0.1 searches and
        // 0.5 moves timer back by cdTime.
        if (UnityEngine.Random.Range(0f, 1f) < procentUselessEat)
        {
            GetMinDistance();
            if ((tempTarget.position - unit.transform.position).magnitude < distance)
            {

                SetStatus(true);
            }
        }
        else
        {
            timer -= cdTime;
        }





        return unit.isFree && isAction;
    }

    public override void UseSkill()
    {
        if (target)
        {
            if (unit != null && unit.agent != null && !unit.agent.pathPending)
            {
                if (unit.agent.remainingDistance < castRange)
                {
                    SetStatus(false);
                    isAlwaysUse = false;
                    target = null;
                    unit.agent.speed = 0;
                    unit.SetState(animatorState);
                    isAction = false;
                    DOVirtual.DelayedCall(1, () =>
                    {
                        unit.isFree = true;
                        unit.agent.SetDestination(unit.transform.position);
                    });
                }
            }
        }
        else
        {
            base.UseSkill();

            unit.isFree = false;
            isAlwaysUse = true;
            // The target is the lake found by the most recent check.
            target = tempTarget.transform;
            unit.agent.SetDestination(target.position);
            unit.agent.speed = moveParametr.speed;
            unit.SetState(moveParametr.state);
        }

    }

    private void SetStatus(bool status)
    {
        isAction = status;
    }

    public void GetMinDistance()
    {
        // Sorts by straight-line distance, not path length, and takes the nearest.
        tempTarget = eatPoints.OrderBy(x => (x.transform.position - unit.transform.position).magnitude).FirstOrDefault().transform;

    }
}
