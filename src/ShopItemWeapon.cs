/*
 * Extends ShopItem with weapon combat stats, a list of skills, and references to an animator and a
 * shot-effect object.
 */
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Adds a Create menu entry, Shop/default, for making assets of this type.
/// </summary>
[System.Serializable,CreateAssetMenu(fileName = "Data",menuName = "Shop/default",order = 1)]
public class ShopItemWeapon : ShopItem
{
    public float damage;
    public float accuracy;
    public int ammoCount;
    public float reloadTime;

    public List<SkillItem> skills;

    public float attackDelay;
    public float attackDistance;
    public Animator animator;
    public GameObject shotEffect;
}
