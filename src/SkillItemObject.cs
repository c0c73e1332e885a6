using System;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// One upgrade entry, cloned from a template by ShopManager.Init.
/// </summary>
public class SkillItemObject : MonoBehaviour
{
	public Text nameText;
	public Text levelText;
	public Text costText;
	public Image icon;
	public Button upgradeBtn;

	public void Init(string itemName, int id, Action<int> onUpgrade, Sprite sprite, int cost, int maxCount, int currentValue)
	{
		nameText.text = itemName;
		icon.sprite = sprite;
		upgradeBtn.onClick.AddListener(() => onUpgrade(id));

		Init(maxCount, currentValue, cost);
	}

	/// <summary>
	/// Shows level/max and the next cost; the upgrade button hides at the last level.
	/// </summary>
	public void Init(int maxCount, int currentValue, int cost)
	{
		levelText.text = currentValue + "/" + maxCount;
		costText.text = cost.ToString();
		upgradeBtn.gameObject.SetActive(currentValue < maxCount);
	}
}
