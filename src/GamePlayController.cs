/*
 * Runs the zoo: it spawns and loads animals, turns on location pieces by the "ZooLvl" level,
 * handles taps on animals and feeders, and pays income over time. Init either starts a fresh game,
 * which clears animals, resets level and money and spawns one animal with a "Love" skill after a
 * second, or it loads saved animals when none exist. InfoScreen calls back into OnSale, OnHappy
 * and OnFood through the delegates it is given at Start. Update runs the income timer only while
 * time runs and analytics reports the game window. Each payout recounts animals, writes the save
 * and then adds money. Feeder values are saved and loaded by their index in eatPoints.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using ZalbeTro.Audio;
using ZalbeTro.GameManager;
using ZalbeTro.Save;
using ZalbeTro.Utils.Extensions;
using DG.Tweening;
using Saves;
using Sirenix.OdinInspector;
using UnityEngine;
using UnityEngine.Events;
using Random = UnityEngine.Random;

public class GamePlayController : MonoBehaviour
{
    private static GamePlayController instance;

    [Header("Raycast")]
    public bool isTap;
    public LayerMask mask;

    public bool isNewGame;
    
    /// <summary>
    /// Filled by EatPoint.Start. List order is the order used for saving feeder values.
    /// </summary>
    public List<EatPoint> eatPoints;
                 
    public Camera gameCamera;
    public InfoScreen infoScreen;

    /// <summary>
    /// Handed to InfoScreen in Start, so its buttons reach the local actions below.
    /// </summary>
    private Action<UnitObject> onSale;
    private Action<UnitObject> onHappy;
    private Action<UnitObject> onFood;
    
    /// <summary>
    /// Added to the "Happy" stat in OnHappy and also to the "Hunger" stat in OnFood.
    /// </summary>
    public float happyClickValue;

    public List<UnitObject> unitObjects;
    
    public Transform animalParent;

    public static GamePlayController Instance
    {
        get
        {
            if (!instance) instance = FindObjectOfType<GamePlayController>();
            return instance;
        }
    }

    /// <summary>
    /// Seconds left until the next income payout.
    /// </summary>
    private float   moneyTimer;

    public int moneyTimeRewardValue;
    public float countHappyAnimal;
    public float maxAnimal;

    public float happyK;

    /// <summary>
    /// Source Unit assets. Load matches saved animals to these by ID, and new games pick from the
    /// ones that have a "Love" skill.
    /// </summary>
    public List<Unit> generalPool;

    public Vector3 hitPoint { get; private set; }

    private static string blackData;

    public List<string> names;
    
    public void Start()
    {
        onSale += OnSale;
        onHappy += OnHappy;
        onFood += OnFood;
        
        infoScreen.Init(onSale,onHappy,onFood);
        // A new list is made here, so InitLocation must run after Start.
        locationInstances = new List<GameObject>();


    }

    /// <summary>
    /// The feeder tapped most recently in CastAsk. OnFoodByFeeder writes into it, so a food tap
    /// must come first.
    /// </summary>
    private EatPoint eatPoint;
   

    
    public void Init()
    {
        if (isNewGame)
        {
            
            // Candidates are those with a "Love" skill. Random.Range(int, int) excludes its upper
            // bound, so any index of temp can be picked, and at least one candidate is needed.
            Clear();
            var temp = generalPool.Where(x => x.GetSkillByName("Love") != null).ToList();
            
            ShopManager.Instance.GetSkillByName("ZooLvl").CurrentValue = 1;
            ShopManager.Instance.UpdateDataSkill();
            
            // Adding the negated balance sets money to 0 and saves. The cast drops any fraction,
            // so 150.7 becomes -150 and leaves 0.7.
            ConcreteMenuManager.Instance.AddMoney((int)-ConcreteMenuManager.Instance.playerMoney);

            InitLocation();
            
            DOVirtual.DelayedCall(1, () =>
            {
                SpawnUnit(temp[Random.Range(0, temp.Count)]);
            });
        }
        else
        {
            // Saved animals are loaded only into an empty zoo, so returning to play keeps the
            // animals already present.
            if (unitObjects == null || unitObjects.Count <= 0)
            {
                InitLocation();
                DOVirtual.DelayedCall(1, () =>
                {
                    Load();
                });
            }
    
        }
        // The integer overload gives 20 to 39 seconds before the first payout.
        moneyTimer = Random.Range(20, 40);
        WindowManager.Show(WindowType.Game);
    }

    public void SetLoadFlag(bool isLoad)
    {
        isNewGame = isLoad;
    }


    
    
    /// <summary>
    /// Does nothing once the count reaches maxAnimal. The parent object is made on first use, and
    /// the spawn point is chosen at random from spawnPoints.
    /// </summary>
    public void SpawnUnit(Unit unit)
    {
        if (unitObjects.Count < maxAnimal)
        {
            if (animalParent == null)
            {
                animalParent = new GameObject("AnimalGroup").transform;
            }
            unitObjects.Add(Instantiate(unit.prefab, spawnPoints[Random.Range(0, spawnPoints.Length)].position,
                Quaternion.identity, animalParent).GetComponent<UnitObject>());
            // A copy of the Unit asset, so the name is this animal's and not the shared asset's.
            unitObjects[unitObjects.Count -1 ].unitBase = Instantiate(unit);
            // GetPossibleName runs after the new animal is in the list. Its copied asset name is
            // therefore counted as used, so the new animal cannot be given that name.
            unitObjects[unitObjects.Count - 1].unitBase.unitName = GetPossibleName();
            Instantiate(inOutEffect, unitObjects[unitObjects.Count -1].transform.position,
                unitObjects[unitObjects.Count -1].transform.rotation);
            CanvasManager.Instance.UpdateStatusZoo(countHappyAnimal/maxAnimal);
            CanvasManager.Instance.UpdateCountZoo(unitObjects.Count, maxAnimal);
            // Every animal gets the current level's happiness cooldown, including the new one.
            SetHappyReduseValue();
        }
    }
    
    /// <summary>
    /// Same as the other overload, but it spawns at the given point's position and rotation.
    /// </summary>
    public void SpawnUnit(Unit unit, Transform point)
    {
        if (unitObjects.Count < maxAnimal)
        {
            if (animalParent == null)
            {
                animalParent = new GameObject("AnimalGroup").transform;
            }
            unitObjects.Add(Instantiate(unit.prefab, point.position,point.rotation, animalParent).GetComponent<UnitObject>());
            unitObjects[unitObjects.Count -1 ].unitBase = Instantiate(unit);
            unitObjects[unitObjects.Count - 1].unitBase.unitName = GetPossibleName();
            Instantiate(inOutEffect, unitObjects[unitObjects.Count -1].transform.position,
                unitObjects[unitObjects.Count -1].transform.rotation);
            CanvasManager.Instance.UpdateStatusZoo(countHappyAnimal/maxAnimal);
            CanvasManager.Instance.UpdateCountZoo(unitObjects.Count, maxAnimal);
            SetHappyReduseValue();
        }
    }
    
    
    
    /// <summary>
    /// Except also removes duplicates, so a name listed twice counts once. At least one unused name
    /// is needed, or indexing the empty list throws.
    /// </summary>
    public string GetPossibleName()
    {
        List<string> usedNames = new List<string>();
        unitObjects.ForEach(x =>
        {
            usedNames.Add(x.unitBase.unitName);
        });

        var freeNames = names.Except(usedNames).ToList();
        return freeNames[Random.Range(0, freeNames.Count)];
    }

    /// <summary>
    /// Sets each animal's "Happy" skill cdTime to the "ZooLvl" value. Run it again after spawning,
    /// loading or a level change.
    /// </summary>
    public void SetHappyReduseValue()
    {
        unitObjects.ForEach(x =>
        {
            x.unitBase.GetSkillByName("Happy").cdTime = ShopManager.Instance.GetSkillValueByName("ZooLvl");
        });
    }

    public void SetStat()
    {
        unitObjects.ForEach(x =>
        {
            ShopManager.Instance.GetData(x.unitBase);
        });
    }

    public void GetStat(Unit unit)
    {
        ShopManager.Instance.GetData(unit);
    }

    #region Location

    [SerializeField,Header("-----------------")] private List<GameObject> locationInstances;

    /// <summary>
    /// If the level dropped below the active count, all pieces are turned off and the list is
    /// rebuilt. The first count entries of locationPrefabs are then turned on. For example, with 1
    /// active and level 3, entries 1 and 2 are added; with 3 active and level 2, the list is
    /// cleared and entries 0 and 1 are turned on. The nav mesh switches to the last index only when
    /// the count changed.
    /// </summary>
    public void InitLocation()
    {
        var skill = ShopManager.Instance.GetSkillByName("ZooLvl");
        int count = skill.CurrentValue;
        int currCount = locationInstances.Count;

        if (currCount > count)
        {
            locationInstances.ForEach(x =>
            {
                x.GetComponent<Location>().SetActive(false);
            });
            locationInstances.Clear();
        }
            
        for (int i = 0; i < count; i++)
        {
            if (i >= locationInstances.Count)
            {
                locationInstances.Add(locationPrefabs[i]);
                locationInstances[locationInstances.Count - 1].GetComponent<Location>().SetActive(true);
            }
        }

        if (currCount != locationInstances.Count )
        {
            NavigationBaker.Instance.SwichNavMesh(locationInstances.Count -1);
        }
    }

    public List<GameObject> locationPrefabs;
    public Transform parentLocation;

    /// <summary>
    /// Appends every Location under parentLocation, including inactive ones, in hierarchy order.
    /// That order becomes the order in which levels unlock them.
    /// </summary>
    public void GetLocations()
    {
        Location[] children = parentLocation.GetComponentsInChildren<Location>(true);
        for (var i = 0; i < children.Length; i++)
        {
            locationPrefabs.Add(children[i].gameObject);
        }
    }

    #endregion
    
    #region Raycast
    /// <summary>
    /// Casts up to 1000 units against mask. A tapped animal opens its info window and pauses time.
    /// A tapped feeder is remembered, but FoodUI opens only when its Value is 0.
    /// </summary>
    public void CastAsk()
    {
        Ray ray = gameCamera.ScreenPointToRay(Input.mousePosition);
        if (Physics.Raycast(ray, out RaycastHit hit, 1000, mask))
        {
            if (hit.collider.CompareTag("Unit"))
            {
                var uObject = hit.collider.gameObject.GetComponent<UnitObject>();
                if (uObject)
                {
                    infoScreen.InitUnit(uObject.unitBase,uObject);
                    ConcreteMenuManager.Instance.SetPause(true);
                    WindowManager.Show(WindowType.InfoUI,true);
                    
                }
            }
            else if(hit.collider.CompareTag("Food"))
            {
                eatPoint = hit.collider.GetComponent<EatPoint>();
                if (eatPoint.Value == 0)
                {
                    WindowManager.Show(WindowType.FoodUI, true);
                }

            }
        }        
    }

    public void OnFoodByFeeder(int value)
    {
        eatPoint.Value = value;
        WindowManager.Show(WindowType.Game);
    }


    
    #endregion
    
    #region Local Actions
    /// <summary>
    /// Pays costSell, runs the animal's "Sale" skill and removes it from the list. Only the count
    /// display is refreshed, not the happiness status.
    /// </summary>
    public void OnSale(UnitObject unitObject)
    {
        ConcreteMenuManager.Instance.AddMoney(unitObject.unitBase.costSell);
        Sale sale =  unitObject.unitBase.GetSkillByName("Sale") as Sale;
        sale.SaleUnit();
        AudioManager.Instance.PlaySound("Buy");
        unitObjects.Remove(unitObject);
        
        CanvasManager.Instance.UpdateCountZoo(unitObjects.Count, maxAnimal);

        WindowManager.Show(WindowType.Game);
        
    }
    
    public void OnHappy(UnitObject unitObject)
    {
        unitObject.unitBase.GetStatByName("Happy").AddValue(happyClickValue);
        Fun fun = (unitObject.unitBase.GetSkillByName("Fun") as Fun);
        fun.UseSkill();
        WindowManager.Show(WindowType.Game);
    }
    
    /// <summary>
    /// The food cost is checked first and then charged through AddMoney. On shortage, the NoMoney
    /// popup opens and its hide handler in ConcreteMenuManager restores analytics.
    /// </summary>
    public void OnFood(UnitObject unitObject)
    {
        if (ConcreteMenuManager.Instance.playerMoney >= ShopManager.Instance.GetFoodCost())
        {
            ConcreteMenuManager.Instance.AddMoney((int) -ShopManager.Instance.GetFoodCost());
            unitObject.unitBase.GetStatByName("Hunger").AddValue(happyClickValue);    
            WindowManager.Show(WindowType.Game);
            
        }
        else
        {
            WindowManager.Instance.ShowPopUp(WindowType.NoMoney);
        }
    }
    
    
    #endregion
    #region Save
    /// <summary>
    /// The payout is base plus base times happy × happyK / 2, truncated. For example, with base 10,
    /// 3 happy animals and happyK 0.5: 3 × 0.5 / 2 = 0.75, times 10 is 7.5, cast to 7, giving 17.
    /// </summary>
    public void MoneyInCome()
    {
        moneyTimer -= Time.deltaTime;

        if (moneyTimer < 0)
        {
            moneyTimer = Random.Range(20, 40);
            // The recount comes before UpdateSave, so the save holds the animals found in the
            // scene.
            GetHappyAnimalCount();
            UpdateSave();
            AudioManager.Instance.PlaySound("Buy");
            int rew = moneyTimeRewardValue + (int)((countHappyAnimal * happyK /2) * moneyTimeRewardValue);
            ConcreteMenuManager.Instance.AddMoney(rew);
            
            CanvasManager.Instance.DoAnimationCash(rew);
            CanvasManager.Instance.UpdateStatusZoo(countHappyAnimal/maxAnimal);
        }
        
    }
    /// <summary>
    /// Rebuilds unitObjects from every UnitObject in the scene, then counts those whose "Happy"
    /// stat is at its maximum.
    /// </summary>
    public void GetHappyAnimalCount()
    {
        unitObjects = new List<UnitObject>(FindObjectsOfType<UnitObject>());
        countHappyAnimal = unitObjects.Where(
            x => x.unitBase.GetStatByName("Happy").isMax()
        ).ToList().Count;
    }

    /// <summary>
    /// Returns the first feeder with that id, or null.
    /// </summary>
    public EatPoint GetFeedById(int id)
    {
        return eatPoints.Where(x => x.id == id).FirstOrDefault();
    }
    
    public void Update()
    {
        // Income stops while time is paused or analytics reports any menu other than the game
        // window.
        if (Time.timeScale > 0 && AnalyticsWizard.Instance.GetMenu() == AnalyticsPack.Menu.GameWindow)
        {
            MoneyInCome();
        }
    }
    
    /// <summary>
    /// Sizes saveObjects to the current animal count. An animal without a "Love" skill is saved as
    /// not pregnant.
    /// </summary>
    public void UpdateSave()
    {
        #region unitSave
        // An empty zoo is written too, so sold animals do not come back on load.
        {
            SaveManager.Instance.saveCell.saveObjects = new SaveObject[unitObjects.Count];
            var temp = SaveManager.Instance.saveCell.saveObjects;

            for (var i = 0; i < unitObjects.Count; i++)
            {
                temp[i] = new SaveObject();
                temp[i].position = unitObjects[i].transform.position;
                temp[i].rotation = unitObjects[i].transform.rotation;
                temp[i].id = unitObjects[i].unitBase.ID;
                var loveSkill = unitObjects[i].unitBase.GetSkillByName("Love") as Love;
                temp[i].pregnantStatus = loveSkill == null ? false : loveSkill.isPregnant;
                temp[i].hungryValue = unitObjects[i].unitBase.GetStatByName("Hunger").GetValue();
                temp[i].happyValue = unitObjects[i].unitBase.GetStatByName("Happy").GetValue();
                temp[i].unitName = unitObjects[i].unitBase.unitName;
                temp[i].age = unitObjects[i].unitBase.GetStatByName("Age").GetValue();
            }
            SaveManager.Instance.SaveData();
        }
        #endregion

        // With no feeders, the previous eatPointsValues array is left unchanged.
        if (eatPoints.Count > 0)
        {
            SaveManager.Instance.saveCell.eatPointsValues = new float[eatPoints.Count];
            for (var i = 0; i < SaveManager.Instance.saveCell.eatPointsValues.Length; i++)
            {
                SaveManager.Instance.saveCell.eatPointsValues[i] = eatPoints[i].Value;
            }
        }
    }

    public void Load()
    {
        SaveObject[] temp = SaveManager.Instance.saveCell.saveObjects;
        if(animalParent == null)
        {
            animalParent = new GameObject("AnimalGroup").transform;
        }
        // index is a per-iteration copy for the delayed callback. unitBase is set to the pool
        // asset itself, with no Instantiate as in SpawnUnit.
        for (var i = 0; i < temp.Length; i++)
        {
            int index = i;
            var unit = generalPool.Where(x => x.ID == temp[index].id).FirstOrDefault();
            unitObjects.Add(Instantiate(unit.prefab, 
                temp[index].position,temp[index].rotation, animalParent).GetComponent<UnitObject>());
            unitObjects[index].unitBase = unit;
            
            // Stats are restored after 0.2 seconds. The true argument makes DOTween ignore the
            // time scale, so this still runs while paused.
            DOVirtual.DelayedCall(0.2f, () =>
            {
                unitObjects[index].unitBase.GetStatByName("Hunger").SetValue(temp[index].hungryValue);
                unitObjects[index].unitBase.GetStatByName("Happy").SetValue(temp[index].happyValue);
                unitObjects[index].unitBase.GetStatByName("Age").SetValue(temp[index].age);
                unitObjects[index].unitBase.unitName = temp[index].unitName;
                var loveSkill = unitObjects[index].unitBase.GetSkillByName("Love") as Love;
                if (loveSkill != null)
                {
                    loveSkill.isPregnant = temp[index].pregnantStatus;
                }
                
            },true);
        }
        

        if (eatPoints.Count > 0)
        {
            // Stops at the shorter of the saved array and the feeder list, so extra entries on
            // either side are skipped.
            for (int i = 0; i < SaveManager.Instance.saveCell.eatPointsValues.Length && i < eatPoints.Count; i++)
            {
                eatPoints[i].Value = SaveManager.Instance.saveCell.eatPointsValues[i];
            }
        }
        // countHappyAnimal is not recounted here, so the status shows the last value counted.
        CanvasManager.Instance.UpdateStatusZoo(countHappyAnimal/maxAnimal);
        CanvasManager.Instance.UpdateCountZoo(unitObjects.Count, maxAnimal);
        SetHappyReduseValue();
    }
    /// <summary>
    /// Destroys each animal's object, then empties the list.
    /// </summary>
    public void Clear()
    {
        unitObjects.ForEach(x =>
        {
            Destroy(x.gameObject);
        });
        unitObjects.Clear();
    }

    [SpaceAttribute(20)]
    public Transform[] spawnPoints;
    /// <summary>
    /// Spawned at each new animal's position and rotation.
    /// </summary>
    public GameObject inOutEffect;

    /// <summary>
    /// Turns newlines into spaces, drops carriage returns and splits on spaces. For example,
    /// "a\r\nb" becomes "a b" and then ["a", "b"].
    /// </summary>
    void MakePreGen() {
        names = new List<string>();
        names.AddRange(blackData.Replace('\n',' ').Replace("\r", string.Empty)
            .Trim('\n').Split(' '));
    }

    #endregion

}
