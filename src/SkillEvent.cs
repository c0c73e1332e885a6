/// <summary>
/// A skill with no tick: it acts on a stat's event or when called.
/// </summary>
public class SkillEvent : Skill
{
}
