/*
 * Shows one unit's name, sell price, sprite and a bar for each stat that has a bar sprite. It
 * forwards the sale, happy and food button clicks to callbacks registered through Init. Each click
 * passes the unit most recently given to InitUnit, so InitUnit decides which unit the clicks
 * report.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using System;

public class InfoScreen : MonoBehaviour
{
	public Image image;
	public Text nameText;

	public Transform barContent;
	public FilledBar barPrefab;
	public List<FilledBar> filledBars;
	private UnitObject tempUnit;

	public Text saleText;

	public Button saleButton;

	private Action<UnitObject> onSale;
	private Action<UnitObject> onHappy;
	private Action<UnitObject> onFood;

	public void Init(Action<UnitObject> onSale, Action<UnitObject> onHappy, Action<UnitObject> onFood)
	{
		// The delegates are added to rather than replaced, so calling Init twice makes every click
		// run both sets of handlers.
		this.onSale += onSale;
		this.onHappy += onHappy;
		this.onFood += onFood;
	}

	public void InitUnit(Unit unit, UnitObject unitObject)
	{
		tempUnit = unitObject;

		if (nameText)
		{
			nameText.text = unit.unitName;
		}
		if (saleText)
		{
			saleText.text = unit.costSell.ToString();
		}
		if (image)
		{
			image.sprite = unit.sprite;
		}
		if (saleButton)
		{
			// The sale button shows only when the unit has a skill named Sale.
			saleButton.gameObject.SetActive(unit.GetSkillByName("Sale") != null);
		}

		if (filledBars != null)
		{
			// Bars from the previous unit are destroyed first. The prefab is activated so its
			// clones start active, and it is hidden again after the loop.
			filledBars.ForEach(x => Destroy(x.gameObject));
			filledBars.Clear();
			barPrefab.gameObject.SetActive(true);
		}

		unit.stats.ForEach(x =>
		{
			if (x.spriteBar != null)
			{
				// Only stats with a bar sprite get a bar. Each bar starts from the stat's
				// GetProcent value and its bar and icon sprites.
				filledBars.Add(Instantiate(barPrefab, barContent));
				filledBars[filledBars.Count - 1].Init(x.GetProcent(), x.spriteBar, x.spriteIcon);
			}
		});
		barPrefab.gameObject.SetActive(false);
	}

	public void OnHappyClick()
	{
		onHappy(tempUnit);
	}

	public void OnSaleClick()
	{
		onSale(tempUnit);
	}

	public void OnFoodClick()
	{
		onFood(tempUnit);
	}
}
