using UnityEngine;

/// <summary>
/// A skill the unit ticks: checked every cdTime seconds, or used every frame while isAlwaysUse.
/// </summary>
public class SkillWithUse : Skill
{
    public float castRange;
    public bool isAlwaysUse;

    public virtual bool SpecificCheckSkill()
    {
        return true;
    }

    public virtual void UseSkill()
    {
    }
}
