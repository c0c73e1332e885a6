/*
 * Runs the shop. Start copies the general item pool and registers OnLoad with the cloud loader.
 * OnLoad reads the Unit, Food and Upgrade sheets, applies their prices and values to the items,
 * then calls Load and Init in that order so the UI entries are built from restored flags. Entries
 * call back into the buy, select and upgrade handlers, which charge money, update the items,
 * refresh the entries and save every item's flags to PlayerPrefs.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using ZalbeTro;
using ZalbeTro.Audio;
using ZalbeTro.GameManager;
using UniRx;
using UnityEngine;
using UnityEngine.Events;
using Debug = UnityEngine.Debug;
using Random = UnityEngine.Random;

public class ShopManager : MonoBehaviour
{
	private static ShopManager _instance;
	public static ShopManager Instance
	{
		get
		{
			// Looked up in the scene on first access and cached after that.
			if (_instance == null)
			{
				_instance = FindObjectOfType<ShopManager>();
			}

			return _instance;
		}
	}

	[SerializeField] private List<ShopItem> shopItems;
	[SerializeField] private List<ShopItemFood> shopItemsFood;
	[SerializeField] public List<SkillItem> skillItems;
	[SerializeField] private List<ShopItemObject> shopItemObjects;
	[SerializeField] private List<ShopItemObject> shopItemFoodObjects;
	[SerializeField] private List<SkillItemObject> shopSkillObjects;

	[SerializeField] private ShopItemObject prefabObj;
	[SerializeField] private SkillItemObject prefabSkillObj;
	[SerializeField] private ShopItemObject prefabFoodObj;
	[SerializeField] private Transform contentParentItems;
	[SerializeField] private Transform contentParentSkills;
	[SerializeField] private Transform contentParentFood;
	[SerializeField] private ItemSkillWindow itemSkillWindow;

	/// <summary>
	/// Sheet rows read in OnLoad; they stay null until it runs, and GetData and UpdateData depend
	/// on them.
	/// </summary>
	private UnitGD[] unitGD;
	private FoodGD[] foodGD;
	private SkillGD[] skillGDs;
	private SkillGD[] skillWeaponGDs;

	private UpgradeCosts[] upgradeCosts;
	private UpgradeCosts[] upgradeCostsItem;

	/// <summary>
	/// Passed to every item entry when it is created and when it is refreshed.
	/// </summary>
	public bool isHaveItemUpgrade;

	/// <summary>
	/// Holds the item most recently bought or selected.
	/// </summary>
	public ShopItem selectedWeapon;

	void Start()
	{
		// A new list is built, but its elements are the same item objects as in the pool.
		shopItems = new List<ShopItem>(GamePlayController.Instance.generalPool.ToArray());
		LoadFromCloud();
	}

	void Load()
	{
		shopItems.ForEach(x => { x.Load();});

		skillItems.ForEach(x => { x.Load(); });
	}

	void Save()
	{
		shopItems.ForEach(x => { x.Save();});
		skillItems.ForEach(x => { x.Save(); });
	}

	void Init()
	{
		shopItemObjects = new List<ShopItemObject>();

		// When nothing is selected after loading, the first item with cost 0 becomes selected, so
		// at least one free item must exist.
		if (shopItems.Where(x => x.isSelected == true).FirstOrDefault() == null)
		{
			shopItems.Where(x => { return x.cost == 0; }).FirstOrDefault().isSelected = true;
		}


		
		for (int i = 0; i < shopItems.Count; i++)
		{
			// Free items get no entry, so entry i matches the i-th paid item in order;
			// UpdateDataObject relies on this ordering.
			if (shopItems[i].cost != 0)
				{
					shopItemObjects.Add(Instantiate(prefabObj, contentParentItems));
				shopItemObjects[shopItemObjects.Count - 1].Init(
					shopItems[i].itemName, shopItems[i].ID,
					shopItems[i].isBuy, shopItems[i].isSelected,
					OnBuy,
					OnSelect,
					OnUpgradeItem,
					shopItems[i].sprite,
					shopItems[i].cost,
					isHaveItemUpgrade);
				}
		}

		// The template is hidden after cloning so that only the clones show.
		prefabObj.gameObject.SetActive(false);

		// Every food item gets an entry whether free or not, and its buy button goes to OnBuyFood.
		for (int i = 0; i < shopItemsFood.Count; i++)
		{

			shopItemFoodObjects.Add(Instantiate(prefabFoodObj, contentParentFood));
			shopItemFoodObjects[i].Init(
				shopItemsFood[i].itemName, shopItemsFood[i].ID,
				shopItemsFood[i].isBuy, shopItemsFood[i].isSelected,
				OnBuyFood,
				OnSelect,
				OnUpgradeItem,
				shopItemsFood[i].sprite,
				shopItemsFood[i].cost,
				isHaveItemUpgrade);
		}

		prefabFoodObj.gameObject.SetActive(false);


		shopSkillObjects = new List<SkillItemObject>();

		for (int i = 0; i < skillItems.Count; i++)
		{
			// The current skill price is costs[CurrentValue]. For example, costs {100,200,400} at
			// level 1 gives 200; at the top level, cost keeps its previous value.
			if (skillItems[i].CurrentValue < skillItems[i].costs.Length)
			{
				skillItems[i].cost = (int)skillItems[i].costs[skillItems[i].CurrentValue];
			}

			shopSkillObjects.Add(Instantiate(prefabSkillObj, contentParentSkills));
			shopSkillObjects[i].Init(skillItems[i].itemName, skillItems[i].ID, OnUpgrade, skillItems[i].sprite, skillItems[i].cost,
				skillItems[i].maxCount, skillItems[i].CurrentValue);
		}

		prefabSkillObj.gameObject.SetActive(false);

		KostylOffBuyBtnsOnAnimals();

	}

	void KostylOffBuyBtnsOnAnimals()
	{
		// ObserveEveryValueChanged checks the unit count every frame and fires once at first and
		// then on each change. Each time it fires, it updates the zoo counter and shows buy
		// buttons only while the count is below maxAnimal. AddTo ends the subscription when this
		// component is destroyed.
		GamePlayController.Instance.ObserveEveryValueChanged(x => x.unitObjects.Count).Subscribe(countUnits =>
		{
			CanvasManager.Instance.UpdateCountZoo(GamePlayController.Instance.unitObjects.Count, GamePlayController.Instance.maxAnimal);
			Debug.Log("countUnits = " + countUnits);
			shopItemObjects.ForEach(x =>
			{
				x.buyBtn.SetActive(countUnits < GamePlayController.Instance.maxAnimal);
			});
		}).AddTo(this);
	}

	public void UpdateDataObject()
	{
		if (shopItemObjects != null && shopItemObjects.Count > 0)
		{
			// Entries were made for the items that cost something, in order.
			var paidItems = shopItems.Where(x => x.cost != 0).ToList();
			for (int i = 0; i < shopItemObjects.Count; i++)
			{
				// Only the bought, selected and upgrade state is pushed to existing entries; no
				// entries are created here.
				shopItemObjects[i].Init(paidItems[i].isBuy, paidItems[i].isSelected, isHaveItemUpgrade);
			}
		}
	}

	public void UpdateDataSkill()
	{
		if (shopSkillObjects != null && shopSkillObjects.Count > 0)
		{
			for (int i = 0; i < shopSkillObjects.Count; i++)
			{
				// Skill entry i matches skillItems[i] because Init created the entries in list
				// order.
				shopSkillObjects[i].Init(skillItems[i].maxCount, skillItems[i].CurrentValue, skillItems[i].cost);
			}
		}
	}


	private void OnBuy(int id)
	{
		var item = shopItems.Where(x => x.ID == id).FirstOrDefault();

		// A purchase needs enough money and room below maxAnimal; failing either check shows the
		// NoMoney window.
		if (ConcreteMenuManager.Instance.playerMoney >= item.cost && GamePlayController.Instance.maxAnimal > GamePlayController.Instance.unitObjects.Count)
		{
			AudioManager.Play("Buy");
			ConcreteMenuManager.Instance.AddMoney(-item.cost);
			item.isBuy = true;
			// Buying also selects the item, and clearing every selection first leaves only this
			// item selected.
			MadeSelectOff();
			item.isSelected = true;
			selectedWeapon = item;
			UpdateDataObject();
			// The as cast gives null for an item that is not a Unit.
			GamePlayController.Instance.SpawnUnit(item as Unit);
			// Save writes the flags of every shop and skill item, not just this one.
			Save();
			AnalyticsWizard.Instance.BuyItem(1, item.ID);
		}
		else
		{
			WindowManager.Show(WindowType.NoMoney, true);
		}
	}

	private void OnBuyFood(int id)
	{
		var item = shopItemsFood.Where(x => x.ID == id).FirstOrDefault();

		if (ConcreteMenuManager.Instance.playerMoney >= item.cost)
		{
			AudioManager.Play("Buy");
			ConcreteMenuManager.Instance.AddMoney(-item.cost);
			item.isBuy = true;
			MadeSelectOff();
			item.isSelected = true;
			selectedWeapon = item;
			UpdateDataObject();
			Save();

			// The float hunger value is truncated to int, so 12.7 feeds 12.
			GamePlayController.Instance.OnFoodByFeeder((int) item.hungerValue);
			AnalyticsWizard.Instance.BuyItem(1, item.ID);
		}
		else
		{
			WindowManager.Show(WindowType.NoMoney, true);
		}

	}

	public float GetFoodCost()
	{
		// Returns the first food item's cost; shopItemsFood must not be empty.
		return shopItemsFood[0].cost;
	}

	private void OnUpgradeItem(int id)
	{
	}

	private void OnUpgradeItemSkill(int id, int idSkill)
	{
	}


	private void OnUpgrade(int id)
	{
		var item = skillItems.Where(x => x.ID == id).FirstOrDefault();
		if (ConcreteMenuManager.Instance.playerMoney >= item.cost)
		{
			ConcreteMenuManager.Instance.AddMoney(-item.cost);
			// Raises the skill's level by one.
			item.CurrentValue += 1;
			AudioManager.Play("Buy");
			UpdateDataSkill();
			Save();
			// Reports progress as level over maxCount; for example, level 2 of 4 gives 0.5.
			AnalyticsWizard.Instance.BuyUpgrade(1, item.ID, (float)item.CurrentValue / item.maxCount);

		}
		else
		{
			WindowManager.Show(WindowType.NoMoney, true);
		}
	}

	void MadeSelectOff()
	{
		shopItems.ForEach(x => x.isSelected = false);
	}


	private void OnSelect(int id)
	{
		var item = shopItems.Where(x => x.ID == id).FirstOrDefault();

		// Only bought items can be selected; clicks on any other item change nothing.
		if (item.isBuy)
		{
			MadeSelectOff();
			item.isSelected = true;
			selectedWeapon = item;
			UpdateDataObject();
			Save();
		}
	}

	public void TabSwitch(int i)
	{
	}

	void LoadFromCloud()
	{
		MonoSingleton<CMDataUpdate>.Instance.AddOnLoadListener(OnLoad);
	}

	private void OnLoad(bool isOk)
	{
		// The three sheets are read from the cloud balance id under the names Unit, Food and
		// Upgrade.
		unitGD = MonoSingleton<CMBalanceManager>.Instance.ReadSheet<UnitGD>(MonoSingleton<CMDataUpdate>.Instance.CloudBalanceId, "Unit");
		foodGD = MonoSingleton<CMBalanceManager>.Instance.ReadSheet<FoodGD>(MonoSingleton<CMDataUpdate>.Instance.CloudBalanceId, "Food");
		skillGDs = MonoSingleton<CMBalanceManager>.Instance.ReadSheet<SkillGD>(MonoSingleton<CMDataUpdate>.Instance.CloudBalanceId, "Upgrade");

		// The main menu shows right away if booting has finished. Otherwise it shows when OnLoaded
		// fires, and that listener removes every OnLoaded listener, itself included.
		if (BootLoader.Instance.IsLoaded)
		{
			WindowManager.Show(WindowType.MainMenu, false);
		}
		else
		{ 
			BootLoader.Instance.OnLoaded.AddListener(() =>
			{
				BootLoader.Instance.OnLoaded.RemoveAllListeners();
				WindowManager.Show(WindowType.MainMenu, false);
			});
		}

		// Sheet values are applied only when unit data was read. Load and Init then run in every
		// case, so entries are built after both prices and saved flags are in place.
		if (unitGD != null)
		{
			UpdateData();
		}

		Load();
		Init();
	}
	
	public void GetData(Unit item)
	{
		// The sheet row is found by unit ID; a matching row must exist for the array reads below.
		int indexArr = unitGD.ToList().FindIndex(x => x.id == item.ID);

		item.GetSkillByName("Hunger").cdTime = unitGD[indexArr].hungryTime;
		item.GetStatByName("Age").maxValue = unitGD[indexArr].lifeTime;
		// Age starts at its maximum, which is the sheet's lifeTime.
		item.GetStatByName("Age").SetValue(unitGD[indexArr].lifeTime);

		// Gender is set only for positive sheet values; zero or less keeps the unit's existing
		// value.
		if (unitGD[indexArr].gender > 0)
		{
			item.GetStatByName("Gender").SetValue(unitGD[indexArr].gender);
		}

	}

	public void UpdateData()
	{
		// Items are matched to sheet rows by ID, and rows with no matching item are skipped.
		for (int i = 0; i < unitGD.Length; i++)
		{
			var item = shopItems.Where(x => x.ID == unitGD[i].id).FirstOrDefault();
			if (item != null)
			{
				item.ID = unitGD[i].id;
				item.cost = unitGD[i].costBuy;
				item.costSell = unitGD[i].costSell;
				(item as Unit).unitClass = unitGD[i].unitClass;
			}
		}
		for (int i = 0; i < foodGD.Length; i++)
		{
			var item = shopItemsFood.Where(x => x.ID == foodGD[i].id).FirstOrDefault();
			if (item != null)
			{
				item.ID = foodGD[i].id;
				item.cost = foodGD[i].costBuy;
				item.hungerValue = foodGD[i].hungryValue;

			}
		}

		for (int i = 0; i < skillGDs.Length; i++)
		{
			var item = skillItems.Where(x => x.ID == skillGDs[i].id).FirstOrDefault();
			if (item != null)
			{
				item.ID = skillGDs[i].id;

				// Costs and level values are slash-separated, so "100/250/500" becomes costs
				// {100,250,500} with maxCount 3. Each part goes through Convert.ToInt32, so a part
				// that is not an integer throws FormatException.
				string[] arrayCosts = skillGDs[i].cost.Split('/');
				item.costs = new float[arrayCosts.Length];
				for (int j = 0; j < arrayCosts.Length; j++)
				{
					item.costs[j] = Convert.ToInt32(arrayCosts[j]);
				}
				
				string[] arrayValue = skillGDs[i].value.Split('/');
				item.lvlValues = new float[arrayValue.Length];
				for (int j = 0; j < arrayValue.Length; j++)
				{
					item.lvlValues[j] = Convert.ToInt32(arrayValue[j]);
				}
				
				// The level count comes from the number of costs, not the number of values.
				item.maxCount = arrayCosts.Length;


			}
		}
	}

	

	public SkillItem GetSkillByName(string ID)
	{
		// Matches by stringId, not ID, and returns null when no skill matches.
		return skillItems.Where(x => x.stringId == ID).FirstOrDefault();
	}

	public float GetSkillValueByName(string ID)
	{
		var item = skillItems.Where(x => x.stringId == ID).FirstOrDefault();
		// CurrentValue counts levels bought while the array starts at 0, so level 1 reads
		// lvlValues[0]; CurrentValue must be at least 1.
		return item.lvlValues[item.CurrentValue - 1];
	}
	

}
