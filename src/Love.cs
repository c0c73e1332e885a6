/*
 * Pairs two units of the same class for breeding. SpecificCheckSkill first finishes any pregnancy,
 * then, if Happy and a procent roll allow, gathers free partners with GetFree. UseSkill picks one
 * and attaches a LoveEffect that holds it still, sets both genders Neutral and walks over. On
 * arrival the unit restores its gender, gains Happy, is freed a second later and becomes pregnant
 * if female. If the partner dies on the way, Stop undoes the approach.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.AI;
using DG.Tweening;
using Sirenix.OdinInspector;
using System.Linq;

public class Love : SkillWithUse
{
    public bool isAction;
    public Stat happyStat;
    public Stat gender;

    public int animatorState;
    [Range(0, 1)]
    public float procent;

    public List<UnitObject> unitObjects;
    public LoveEffect loveEffect;

    private Transform target;
    [HideInInspector]
    public float tempGender;

    public GameObject lovePrefab;
    private GameObject loveInstance;

    public MoveParametr moveParametr;

    public float loveDistance;

    public Unit child;

    public float pregnantTime;
    private float pregnantTimer;

    public bool isPregnant;

    public override void Init()
    {
        if (!unit.agent)
        {
            unit.agent = unit.gameObject.AddComponent<NavMeshAgent>();
        }

        happyStat = happyStat.InstantiateMe(unit.transform);
        gender = gender.InstantiateMe(unit.transform);

        happyStat = unit.unitBase.AddAndGetStat(happyStat);
        gender = unit.unitBase.AddAndGetStat(gender);

        // Only females choose a child prefab: a pool unit of the same class, with another ID and
        // no Love skill.
        if (gender.GetValue() == (int)Gender.Female)
        {
            var childs = GamePlayController.Instance.generalPool.Where(x => x.unitClass == unit.unitBase.unitClass && x.ID != unit.unitBase.ID && x.GetSkillByName("Love") == null).ToList();
            child = childs[Random.Range(0, childs.Count)];
        }
        

    }

  
    public override bool SpecificCheckSkill()
    {


        // Pregnancy ends pregnantTime seconds after SetPregnant. Gender becomes Female again and the
        // chosen child spawns here.
        if (isPregnant&& pregnantTimer< Time.time - pregnantTime)
        {
            isPregnant = false;
            gender.SetValue((int)Gender.Female);
            GamePlayController.Instance.SpawnUnit(child,unit.transform);
        }   
       
        // All four must hold: Happy above 3 (3.5 passes, 3 does not), the roll under procent,
        // gender not Neutral, and not pregnant.
        if (happyStat.GetValue() > 3 && Random.Range(0f, 1f) < procent && gender.GetValue() != (int)Gender.Neutral && !isPregnant)
        {
            GetFree();
            // The skill is ready only if GetFree found at least one partner.
            SetStatus(unitObjects.Count > 0);
        }
        else
        {
            // Otherwise timer moves back by cdTime and isAction is cleared.
            timer -= cdTime;
            SetStatus(false);
        }

        return unit.isFree && isAction;
    }

    public override void UseSkill()
    {
        if (target)
        {
            if (unit != null && unit.agent != null)
            {
                // The destination is refreshed on every call, so the unit follows the target's
                // current position.
                unit.agent.SetDestination(target.position);
                if (!unit.agent.pathPending)
                {

                    if (unit.agent.remainingDistance < loveDistance)
                    {
                        unit.agent.speed = 0;
                        unit.SetState(0);
                        isAlwaysUse = false;
                        SetStatus(false);
                        // Restores the gender saved before the approach; a Female value leads to
                        // SetPregnant a second later.
                        gender.SetValue(tempGender);
                        target = null;
                        happyStat.AddValue(1f);
                        // After one second, destroying the partner's LoveEffect runs its
                        // OnDestroy, which frees the partner and may make it pregnant.
                        DOVirtual.DelayedCall(1, () =>
                        {
                            if (loveEffect)
                            {
                                Destroy(loveEffect);
                            }

                            unit.isFree = true;
                            unit.agent.SetDestination(unit.transform.position);


                            if (gender.GetValue() == (int)Gender.Female)
                            {
                                SetPregnant();
                            }


                        });



                        // Now that the unit has arrived, partner deaths no longer need to call
                        // Stop.
                        unitObjects.ForEach(x =>
                      {
                          if (x != null)
                          {
                              x.death -= Stop;
                          }

                      });

                    }
                }
            }

        }
        else
        {
            base.UseSkill();

            // Picks a random partner from the GetFree list: with 3 candidates rand is 0, 1 or 2,
            // because the int Random.Range excludes its max.
            int rand = Random.Range(0, unitObjects.Count);
            target = unitObjects[rand].transform;
            unitObjects[rand].death += Stop;
            // The effect on the partner stops it and sets its gender Neutral until the effect is
            // destroyed.
            loveEffect = unitObjects[rand].gameObject.AddComponent<LoveEffect>();
            loveEffect.Init(unit, this, lovePrefab);
            loveEffect.DoEffect();
            unitObjects[rand].isFree = false;
            unit.isFree = false;
            isAlwaysUse = true;
            // While approaching, this unit's gender is saved and set to Neutral, so other units'
            // GetFree skips it.
            tempGender = gender.GetValue();
            gender.SetValue((int)Gender.Neutral);
            unit.agent.SetDestination(target.position);
            unit.agent.speed = moveParametr.speed;
            unit.SetState(moveParametr.state);
            if (loveInstance == null)
            {
                loveInstance = Instantiate(lovePrefab, unit.transform);
            }
            else
            {
                loveInstance.SetActive(true);
            }
        }

    }

    private void SetStatus(bool status)
    {
        isAction = status;
    }

    public void GetFree()
    {
        if (unitObjects == null)
        {
            unitObjects = new List<UnitObject>();
        }

        unitObjects.Clear();

        // Candidates are scene UnitObjects other than this one, of the same class, with a skill of
        // this name, a gender above 0 that differs from this unit's, and currently free.
        unitObjects.AddRange(FindObjectsOfType<UnitObject>());
        unitObjects = unitObjects.Where(x => x != unit).ToList();
        unitObjects = unitObjects.Where(x => x.unitBase.unitClass == unit.unitBase.unitClass).ToList();
        unitObjects = unitObjects.Where(x => x.unitBase.isHasSkillByName(skillName)).ToList();
        unitObjects = unitObjects.Where(x => x.unitBase.GetStatByName(gender.stringId).GetValue() > 0 && x.unitBase.GetStatByName(gender.stringId).GetValue() != gender.GetValue()).ToList();
        unitObjects = unitObjects.Where(x => x.isFree).ToList();

    }

    public void Stop()
    {
        // Runs when the partner dies mid-approach: it halts the unit, restores its gender, drops
        // the target and the partner's effect, and frees the unit.
        unit.agent.speed = 0;
        unit.SetState(0);
        isAlwaysUse = false;
        isAction = false;

        gender.SetValue(tempGender);
        target = null;

        if (loveEffect)
        {
            Destroy(loveEffect);
        }

        unit.isFree = true;
        unit.agent.SetDestination(unit.transform.position);

    }

    void OnDestroy()
    {
        if (loveEffect)
        {
            Destroy(loveEffect);
        }

        // The partner's death no longer calls Stop on this destroyed skill.
        unitObjects.ForEach(x =>
        {
            if (x != null)
            {
                x.death -= Stop;
            }
        });
    }

    public void SetPregnant()
    {
        // Gender Neutral (0) keeps her out of other units' candidate lists, which require a value
        // above 0.
        pregnantTimer = Time.time;
        gender.SetValue((int)Gender.Neutral);
        isPregnant = true;
    }
}
