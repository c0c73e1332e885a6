/*
 * Ages a unit by counting its grow stat down by the frame time on each UseSkill, optionally
 * pausing while fat is at its minimum. When grow reaches its minimum, EndCicle replaces the unit
 * with the chosen next form, unless there is none or the unit has a Love skill. A unit with no
 * next form instead shows a warning effect once, when grow falls below 10 percent.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.AI;
using DG.Tweening;
using Sirenix.OdinInspector;
using System.Linq;

public class Grow : SkillWithUse
{
    public Stat growStat;
    public Stat fatStat;
    public int animatorState;
    public bool isfatStopGrow;
    public Unit prefabNewLife;
    public GameObject deathComeEffect;

    public override void Init()
    {
        isAlwaysUse = true;
        growStat = growStat.InstantiateMe(unit.transform);
        fatStat = fatStat.InstantiateMe(unit.transform);

        growStat = unit.unitBase.AddAndGetStat(growStat);
        fatStat = unit.unitBase.AddAndGetStat(fatStat);

        growStat.valueisMin += EndCicle;
        // Next form: a random pool unit of the same class but another ID; null when there is none.
        var nextForms = GamePlayController.Instance.generalPool.
            Where(x => x.unitClass == unit.unitBase.unitClass && x.ID != unit.unitBase.ID).ToList();
        prefabNewLife = nextForms.ElementAtOrDefault(UnityEngine.Random.Range(0, nextForms.Count));
        if (prefabNewLife == null)
        {
            growStat.valueChanged += SayPlayerAboutDeath;
        }


    }

    public override bool SpecificCheckSkill()
    {
        return true;
    }


    public override void UseSkill()
    {
        base.UseSkill();
        // With isfatStopGrow set, a unit whose fat is at its minimum stops aging.
        if (isfatStopGrow)
        {
            if (!fatStat.isMin())
            {
                growStat.AddValue(-Time.deltaTime);
            }
        }
        else
        {

            growStat.AddValue(-Time.deltaTime);

        }   
    }

    public void EndCicle()
    {
        if (prefabNewLife != null &&  unit.unitBase.GetSkillByName("Love")==null)
        {
            // The old unit leaves the controller list before its replacement spawns at the same
            // transform and the old GameObject is destroyed.
            GamePlayController.Instance.unitObjects.Remove(unit);

            GamePlayController.Instance.SpawnUnit(prefabNewLife, unit.transform);

            Destroy(unit.gameObject);
        }
    }

    public void SayPlayerAboutDeath()
    {
        if (growStat.GetProcent()<0.1f)
        {
            Instantiate(deathComeEffect, unit.transform.position, unit.transform.rotation);
            // Unhooking makes the warning appear only once.
            growStat.valueChanged -= SayPlayerAboutDeath;
        }
    }
}
