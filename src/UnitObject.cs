using System;
using System.Linq;
using UnityEngine;
using UnityEngine.AI;

/// <summary>
/// An animal in the scene. Start gives it its own copies of the unit, its stats and its skills;
/// Update drives the skills.
/// </summary>
public class UnitObject : MonoBehaviour
{
    public Unit unitBase;
    public NavMeshAgent agent;
    public Animator animator;
    public bool isFree = true;

    public Action death = () => { };

    /// <summary>
    /// Start, not Awake: the spawner sets unitBase right after Instantiate.
    /// </summary>
    void Start()
    {
        unitBase = Instantiate(unitBase);
        unitBase.stats = unitBase.stats.Select(x => x.InstantiateMe(transform)).ToList();
        unitBase.skills = unitBase.skills.Select(x => Instantiate(x)).ToList();
        unitBase.skills.ForEach(x =>
        {
            x.unit = this;
            x.Init();
        });

        GamePlayController.Instance.GetStat(unitBase);
    }

    /// <summary>
    /// An always-used skill runs every frame; any other is checked once its cooldown has passed.
    /// </summary>
    void Update()
    {
        foreach (var skill in unitBase.skills.OfType<SkillWithUse>())
        {
            if (skill.isAlwaysUse)
            {
                skill.UseSkill();
            }
            else if (skill.timer < Time.time - skill.cdTime)
            {
                skill.timer = Time.time;
                if (skill.SpecificCheckSkill())
                {
                    skill.UseSkill();
                }
            }
        }
    }

    public void SetState(int state)
    {
        if (animator)
        {
            animator.SetInteger("State", state);
        }
    }

    /// <summary>
    /// Destroys this animal's skill copies, so their OnDestroy frees partner and feeder.
    /// </summary>
    void OnDestroy()
    {
        unitBase.skills.Where(x => x.unit == this).ToList().ForEach(x => Destroy(x));
    }
}
