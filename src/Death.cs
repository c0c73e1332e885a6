/*
 * Removes a unit when its death stat hits its minimum. Init clones and registers the stat and
 * hooks DeathAction to valueisMin. DeathAction plays the death state, spawns the in/out effect,
 * drops the unit from the controller list and destroys it.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.AI;
using DG.Tweening;
using Sirenix.OdinInspector;

public class Death : SkillEvent
{
    public Stat deathStat;
    public int animatorState;

    public override void Init()
    {
        deathStat = deathStat.InstantiateMe(unit.transform);
        deathStat = unit.unitBase.AddAndGetStat(deathStat);

        deathStat.valueisMin += DeathAction;
    }

    public void DeathAction()
    {

        unit.death();
        unit.SetState(animatorState);

        unit.isFree = false;
        unit.agent.speed = 0;

        Instantiate(GamePlayController.Instance.inOutEffect, unit.transform.position, unit.transform.rotation);

        GamePlayController.Instance.unitObjects.Remove(unit);

        Destroy(unit.gameObject);
        // Unhooking stops a later minimum of this stat from calling DeathAction again.
        deathStat.valueisMin -= DeathAction;
    }
}
