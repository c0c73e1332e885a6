/*
 * Sends a hungry unit to a random free food point and feeds it there. SpecificCheckSkill rebuilds
 * the list of active, free, non-empty points from GamePlayController and sets isAction while fat
 * is not full. The first UseSkill claims a point and walks there. Later calls, once within
 * castRange, move the point's value into fat, then empty and release the point; the unit is freed
 * a second later. If the component is destroyed, it releases the point it claimed.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.AI;
using DG.Tweening;
using Sirenix.OdinInspector;
using System.Linq;

public class Eat : SkillWithUse
{
    public bool isAction;

    public Stat fatStat;
    public int animatorState;
    [Range(0, 1)]
    public float procentUselessEat;
    public float countFreeFood;
    public MoveParametr moveParametr;

    [SerializeField]
    private List<EatPoint> eatPoints;
    public GameObject[] hungryEffect;

    private Transform target;
    private EatPoint tempEatPoint;

    public override void Init()
    {
        if (!unit.agent)
        {
            unit.agent = unit.gameObject.AddComponent<NavMeshAgent>();
        }

        fatStat = fatStat.InstantiateMe(unit.transform);
        fatStat = unit.unitBase.AddAndGetStat(fatStat);
        fatStat.valueChanged += SayPlayerImHungry;
    }

    public override bool SpecificCheckSkill()
    {
        // Even when fat is not full, the search is skipped with chance procentUselessEat: with
        // 0.3, a draw of 0.25 skips it and 0.5 goes on.
        if (!fatStat.isMax() && !(UnityEngine.Random.Range(0f, 1f) < procentUselessEat))
        {
            CheckFreeFood();
            if (eatPoints.Count > 0)
            {

                SetStatus(true);
            }

        }



        // isAction keeps its true value from earlier checks until UseSkill clears it on arrival or
        // when no points remain.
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
                    isAction = false;
                    // A point worth more than 1 also adds one Happy; a point worth exactly 1 does
                    // not.
                    if (tempEatPoint.Value > 1)
                    {
                        unit.unitBase.GetStatByName("Happy").AddValue(1f);
                    }

                    fatStat.AddValue(tempEatPoint.Value);
                    tempEatPoint.Value = 0;
                    tempEatPoint.isFree = true;
                    target = null;
                    unit.agent.speed = 0;
                    unit.SetState(animatorState);
                    // The unit stays busy for one second in the eat state before other skills may
                    // take it.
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

            if (eatPoints.Count == 0)
            {
                unit.isFree = true;
                isAlwaysUse = false;
                isAction = false;
                return;
            }

            unit.isFree = false;
            isAlwaysUse = true;
            tempEatPoint = eatPoints[Random.Range(0, eatPoints.Count)];
            tempEatPoint.isFree = false;
            target = tempEatPoint.transform;
            unit.agent.SetDestination(target.position);
            unit.agent.speed = moveParametr.speed;
            unit.SetState(moveParametr.state);
        }

    }

    private void SetStatus(bool status)
    {
        isAction = status;
    }

    private void CheckFreeFood()
    {
        eatPoints = GamePlayController.Instance.eatPoints.Where(x => x.gameObject.activeInHierarchy && x.isFree && x.Value > 0).ToList();
    }

    private void SayPlayerImHungry()
    {
        // The effect is picked by fat value: fat 1 shows hungryEffect[0] and fat 3 shows
        // hungryEffect[2].
        Instantiate(hungryEffect[(int)fatStat.GetValue() - 1], unit.transform.position, unit.transform.rotation);
    }

    void OnDestroy()
    {
        if (tempEatPoint != null && tempEatPoint.isFree != true)
        {
            tempEatPoint.isFree = true;
        }
    }
}
