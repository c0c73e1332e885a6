/*
 * Sells a unit: it fires the unit's death, sets animatorState, stops the agent and destroys the
 * GameObject. Init does nothing.
 */
using UnityEngine;
using UnityEngine.AI;
using DG.Tweening;
using Sirenix.OdinInspector;

public class Sale : SkillEvent
{
    public int animatorState;

    public override void Init()
    {
      
    }

   public void  SaleUnit()
    {
        unit.death();
        unit.SetState(animatorState);

        unit.isFree = false;
        unit.agent.speed = 0;


        Destroy(unit.gameObject);
    }
}
