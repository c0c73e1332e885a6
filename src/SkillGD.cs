/*
 * Row of the Upgrade sheet; cost and value are slash-separated lists parsed by
 * ShopManager.UpdateData.
 */
using UnityEngine;

[System.Serializable]
public class SkillGD
{
	public string itemName;
	public int id;
	public string cost;
	public string value;
}
