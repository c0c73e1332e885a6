using System.Collections.Generic;
using System.Linq;
using UnityEngine;

/// <summary>
/// One kind of animal: its prefab, name, class, stats and skills. Each animal works on its own copy.
/// </summary>
public class Unit : ShopItem
{
    public GameObject prefab;
    public string unitName;
    public string unitClass;

    public List<Stat> stats;
    public List<Skill> skills;

    /// <summary>
    /// Null when the unit has no skill of that name.
    /// </summary>
    public Skill GetSkillByName(string name)
    {
        return skills.Where(x => x.skillName == name).FirstOrDefault();
    }

    public bool isHasSkillByName(string name)
    {
        return GetSkillByName(name) != null;
    }

    /// <summary>
    /// Null when the unit has no stat with that id.
    /// </summary>
    public Stat GetStatByName(string stringId)
    {
        return stats.Where(x => x.stringId == stringId).FirstOrDefault();
    }

    /// <summary>
    /// The unit's stat with the same id when it has one, else the given stat, added to the list.
    /// </summary>
    public Stat AddAndGetStat(Stat stat)
    {
        var own = GetStatByName(stat.stringId);
        if (own != null)
        {
            return own;
        }

        stats.Add(stat);
        return stat;
    }
}
