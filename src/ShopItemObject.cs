using System;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// One shop entry, cloned from a template by ShopManager.Init. Its buttons call ShopManager's
/// actions with the entry's id.
/// </summary>
public class ShopItemObject : MonoBehaviour
{
	public Text nameText;
	public Text costText;
	public Image icon;
	/// <summary>
	/// Holds the buy Button; ShopManager hides it while the zoo is full.
	/// </summary>
	public GameObject buyBtn;
	public Button selectBtn;
	public Button upgradeBtn;

	public void Init(string itemName, int id, bool isBuy, bool isSelected, Action<int> onBuy, Action<int> onSelect,
		Action<int> onUpgrade, Sprite sprite, int cost, bool isHaveItemUpgrade)
	{
		nameText.text = itemName;
		costText.text = cost.ToString();
		icon.sprite = sprite;

		buyBtn.GetComponent<Button>().onClick.AddListener(() => onBuy(id));
		selectBtn.onClick.AddListener(() => onSelect(id));
		upgradeBtn.onClick.AddListener(() => onUpgrade(id));

		Init(isBuy, isSelected, isHaveItemUpgrade);
	}

	/// <summary>
	/// Select shows on a bought item not yet selected; upgrade on a bought item when upgrades exist.
	/// </summary>
	public void Init(bool isBuy, bool isSelected, bool isHaveItemUpgrade)
	{
		selectBtn.gameObject.SetActive(isBuy && !isSelected);
		upgradeBtn.gameObject.SetActive(isBuy && isHaveItemUpgrade);
	}
}
