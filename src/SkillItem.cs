/*
 * A shop item whose level, CurrentValue, is stored in PlayerPrefs under a key built from type, ID
 * and item name. Its cost follows the costs array by level.
 */
using DG.Tweening;
using Sirenix.OdinInspector;
using UnityEngine;

public class SkillItem : ShopItem
{
    public int maxCount;
    [SerializeField]
    private
    int currentValue;

    public float[] lvlValues;
    public float[] costs;
    public string stringId;

    public int CurrentValue
    {
        get
        {
            return currentValue;
        }
        set
        {
            currentValue = value;

            // Past the last entry the old cost stays: with 3 costs, level 3 leaves cost unchanged.
            if (currentValue < costs.Length)
            {
                cost = (int)costs[CurrentValue];
            }

        }
    }

    public override void Load()
    {
        CurrentValue = PlayerPrefs.GetInt("item" + GetType().ToString() + ID.ToString() + itemName, CurrentValue);
    }

    public override void Save()
    {
        PlayerPrefs.SetInt("item" + GetType().ToString() + ID.ToString() + itemName, CurrentValue);
    }
}
