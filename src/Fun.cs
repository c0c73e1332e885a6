/*
 * Registers fun and fat stats on the unit and spawns a smile effect whenever fun changes. When
 * either stat is full, SpecificCheckSkill marks the skill ready, and UseSkill shows an instance of
 * funPrefab parented to the unit.
 */
using UnityEngine;
using UnityEngine.AI;
using DG.Tweening;
using Sirenix.OdinInspector;

public class Fun : SkillWithUse
{
    private bool isAction;

    public Stat funStat;
    public Stat fatStat;
    public int animatorState;
    public GameObject funPrefab;
    public GameObject[] smiles;
    private GameObject funInstance;

    public override void Init()
    {
        if (!unit.agent)
        {
            unit.agent = unit.gameObject.AddComponent<NavMeshAgent>();
        }


        funStat = funStat.InstantiateMe(unit.transform);
        fatStat = fatStat.InstantiateMe(unit.transform);

        // The fields are reassigned to the stats AddAndGetStat returns, and DoSmile is attached to
        // that returned fun stat.
        funStat = unit.unitBase.AddAndGetStat(funStat);
        fatStat = unit.unitBase.AddAndGetStat(fatStat);

        funStat.valueChanged += DoSmile;
    }

    public override bool SpecificCheckSkill()
    {
        if (funStat.isMax() || fatStat.isMax())
        {
            SetFunStatus(true);
        }
        else
        {
            // If neither stat is full, timer moves back by cdTime, and isAction keeps any earlier
            // true value.
            timer -= cdTime;
        }

        return unit.isFree && isAction;
    }

    public override void UseSkill()
    {
        base.UseSkill();

        // The first use only creates the instance, hidden; later uses activate it.
        if (funInstance == null)
        {
            funInstance = Instantiate(funPrefab, unit.transform);
            funInstance.SetActive(false);
        }
        else
        {
            funInstance.SetActive(true);
        }

    }

    public void DoSmile()
    {
        // Value 1 picks smiles[0]; values below 1 or past the last smile show the nearest one.
        Instantiate(smiles[Mathf.Clamp((int)funStat.GetValue()-1, 0, smiles.Length - 1)], unit.transform.position, unit.transform.rotation);
    }

    public void SetFunStatus(bool status)
    {
        isAction = status;
    }
}
