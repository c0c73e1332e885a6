/*
 * Drives the live zoo scene through Program's taps, clicks and waits to check an animal's info
 * card, its breeding and ageing, its mate search and the timing of its skills. Each scene test
 * first calls Play.Begin with its own name and then Play.NewGame, so it gets a fresh PlayerPrefs
 * file and one starting animal. Open and BuyAnimals are the shared player moves. WaitFor polls a
 * condition one second at a time. The last test builds a Stat on its own, with no scene at all.
 */
using System.Linq;
using UnityEngine;
using Xunit;
using ZalbeTro.GameManager;

/// <summary>Jobs 9 and 11: an animal's card and an animal's life, with the rules they rest on.</summary>
public class AnimalTests
{
    /// <summary>
    /// Uses the animal's x and z as the tap's two coordinates. The half-second wait gives the card
    /// window time to show before the caller checks it.
    /// </summary>
    static void Open(UnitObject animal)
    {
        Vector3 p = animal.transform.position;
        Program.Tap(p.x, p.z);
        Program.Wait(0.5f);
    }

    /// <summary>
    /// Adds the money by console command, opens the shop and clicks Buy once per name, in order.
    /// The result is a snapshot of unitObjects taken after a short wait. It holds animals that were
    /// already present as well as those just bought, and later changes to the list don't show in
    /// it.
    /// </summary>
    static UnitObject[] BuyAnimals(int money, params string[] names)
    {
        Program.Execute("addmoney " + money);
        Program.Click("Game", "Shop");
        Program.Wait(0.5f);
        foreach (string name in names) Program.Click("Shop", "Buy", name);
        Program.Wait(0.1f);
        return Play.Game.unitObjects.ToArray();
    }

    [Fact]
    public void AnAnimalsCardPetsFeedsAndSellsIt()
    {
        Play.Begin(nameof(AnAnimalsCardPetsFeedsAndSellsIt));
        Play.NewGame();
        UnitObject animal = Play.Game.unitObjects.Single();
        Stat happy = animal.unitBase.GetStatByName("Happy"), hunger = animal.unitBase.GetStatByName("Hunger");
        InfoScreen info = Play.Game.infoScreen;
        Open(animal);
        Assert.True(Play.Shows(WindowType.InfoUI));
        Assert.Equal(0, Time.timeScale);
        int price = animal.unitBase.costSell;
        Assert.Equal((animal.unitBase.unitName, price.ToString()), (info.nameText.text, info.saleText.text));
        // A stat gets a bar on the card only if it has a spriteBar. The bars come in stats order,
        // and each one's fill is that stat's GetProcent value.
        Assert.Equal(animal.unitBase.stats.Where(s => s.spriteBar).Select(s => s.GetProcent()), info.filledBars.Select(b => b.fillImage.fillAmount));
        float before = happy.GetValue();
        Program.Click("InfoUI", "Pet");
        Assert.Equal(before + 1, happy.GetValue());
        Program.Wait(0.5f);
        Assert.Equal(1, Time.timeScale);

        Open(animal);
        // This count is taken after the card's second opening, so bars kept from the first opening
        // would show up here.
        Assert.Equal(3, info.barContent.GetComponentsInChildren<FilledBar>().Length);
        Program.Click("InfoUI", "Feed");
        Program.Wait(0.5f);
        // With no money, Feed opens NoMoney instead of feeding.
        Assert.True(Play.Shows(WindowType.NoMoney));
        Program.Execute("addmoney 30"); // exactly the food's price
        before = hunger.GetValue();
        Program.Click("InfoUI", "Feed");
        // Money goes from 30 to 0 and Hunger rises by one, so a balance exactly equal to the price
        // is enough.
        Assert.Equal((0f, before + 1), (Play.Money, hunger.GetValue()));
        Program.Wait(0.5f);

        Open(animal);
        Program.Click("InfoUI", "Sell");
        Program.Wait(0.5f);
        Assert.Equal(price, Play.Money);
        Assert.Empty(Play.Game.unitObjects);
        // Unity's overloaded == reports a destroyed object as null, so this checks that the sold
        // animal's GameObject was destroyed.
        Assert.True(animal == null);
        Assert.True(Play.Shows(WindowType.Game));
    }

    [Fact]
    public void AnimalsBreedGrowUpAndDieOfAge()
    {
        Play.Begin(nameof(AnimalsBreedGrowUpAndDieOfAge));
        Play.NewGame();
        Unit first = Play.Game.unitObjects[0].unitBase;
        // Picks the one name that starts with the first animal's class but is not its own item
        // name. For example, a first animal of class "Zebra" with item name "Zebra" gets "Zebra
        // mare". Single throws if none or two match.
        string mate = new[] { "Lion", "Lioness", "Zebra", "Zebra mare" }
            .Single(n => n.StartsWith(first.unitClass) && n != first.itemName);
        UnitObject[] parents = BuyAnimals(300, mate);
        Love mother = parents.Select(u => (Love)u.unitBase.GetSkillByName("Love")).Single(l => l.gender.GetValue() == 2);
        // Kept happy, as petting would, until they mate.
        Assert.True(WaitFor(() =>
        {
            foreach (UnitObject u in parents) u.unitBase.GetStatByName("Happy").SetValue(5);
            return mother.isPregnant;
        }, 40));
        Assert.Equal(0, mother.gender.GetValue());

        // The birth is detected by the unit count reaching three.
        Assert.True(WaitFor(() => Play.Game.unitObjects.Count == 3, 31));
        Program.Wait(0.1f); // the young one's Start, should it be born on a wait's last frame
        Unit young = Play.Game.unitObjects[2].unitBase;
        Assert.Equal((2f, false), (mother.gender.GetValue(), mother.isPregnant));
        // Age's maximum depends on class: 180 for lions and 150 otherwise. A young one has no Love
        // skill.
        Assert.Equal(first.unitClass == "Lion" ? 180 : 150, young.GetStatByName("Age").maxValue);
        Assert.Null(young.GetSkillByName("Love"));

        // Waits one second past the young one's remaining Age. It is then replaced by a grown
        // animal, found as the only unit that is not a parent, of the same class and with Love.
        Program.Wait(young.GetStatByName("Age").GetValue() + 1);
        UnitObject grown = Play.Game.unitObjects.Except(parents).Single();
        Assert.Equal(first.unitClass, grown.unitBase.unitClass);
        Assert.NotNull(grown.unitBase.GetSkillByName("Love"));

        // One second past the older parent's Age, both parents are destroyed and only the grown
        // one is left.
        Program.Wait(parents.Max(u => u.unitBase.GetStatByName("Age").GetValue()) + 1);
        Assert.All(parents, u => Assert.True(u == null));
        Assert.Equal(new[] { grown }, Play.Game.unitObjects);
    }

    /// <summary>
    /// done is checked before each one-second wait and once more for the result, so it can run up
    /// to seconds + 1 times. Any side effect in it, such as the Happy reset above, repeats at each
    /// step.
    /// </summary>
    static bool WaitFor(System.Func<bool> done, int seconds)
    {
        for (int i = 0; i < seconds && !done(); i++) Program.Wait(1);
        return done();
    }

    [Fact]
    public void LoveSeeksAFreePartnerOfItsClassAndTheOtherGender()
    {
        Play.Begin(nameof(LoveSeeksAFreePartnerOfItsClassAndTheOtherGender));
        Play.NewGame();
        // 1050 is exactly 300 + 300 + 300 + 150. animals[0] is the starting animal, so animals[1]
        // is the first Lion bought.
        UnitObject[] animals = BuyAnimals(1050, "Lion", "Lion", "Lioness", "Zebra mare");
        Love lion = (Love)animals[1].unitBase.GetSkillByName("Love");
        foreach (UnitObject u in animals) u.isFree = true; // not off to the lake
        // Only a free animal of the Lion's class and the other gender should land in
        // lion.unitObjects. The expected list is drawn from all five animals, so a starting
        // Lioness would count too.
        lion.GetFree();
        UnitObject[] lionesses = animals.Where(u => u.unitBase.itemName == "Lioness").ToArray();
        Assert.Equal(lionesses, lion.unitObjects);
        foreach (UnitObject u in lionesses) u.isFree = false;
        lion.GetFree();
        Assert.Empty(lion.unitObjects);
    }

    [Fact]
    public void SkillsActOncePerTheirCooldown()
    {
        Play.Begin(nameof(SkillsActOncePerTheirCooldown));
        Play.NewGame();
        Unit unit = Play.Game.unitObjects[0].unitBase;
        Skill move = unit.GetSkillByName("Move");
        Stat happy = unit.GetStatByName("Happy"), hunger = unit.GetStatByName("Hunger");
        happy.SetValue(5);
        hunger.SetValue(5);
        // The set holds distinct Move timer readings sampled once per frame, so its count follows
        // the cooldown rather than the number of frames.
        var moves = new System.Collections.Generic.HashSet<float>();
        var falls = new System.Collections.Generic.List<float>();
        var hungry = new System.Collections.Generic.List<float>();
        // Each change records Time.time, so the gaps between entries are the intervals between
        // falls.
        happy.valueChanged += () => falls.Add(Time.time);
        hunger.valueChanged += () => hungry.Add(Time.time);
        for (int i = 0; i < 1200; i++)
        {
            Program.Wait(Program.FrameTime);
            moves.Add(move.timer);
        }
        Assert.InRange(moves.Count, 37, 41); // Move's cooldown is 1 s
        Assert.Equal(4, falls.Count);
        Assert.Equal(10, falls[3] - falls[2], 1); // Happy's is the zoo level's value
        // Hunger falls by one each hungryTime of the animal's Unit sheet row.
        Assert.Equal(unit.unitClass == "Lion" ? 20 : 15, hungry[1] - hungry[0], 1);
        // Hunger starts at 5 and each recorded change is one fall. For example, two changes leave
        // 3.
        Assert.Equal(5 - hungry.Count, hunger.GetValue());
    }

    [Fact]
    public void AStatClampsAndSignalsItsMinimumOnce()
    {
        Stat stat = ScriptableObject.CreateInstance<Stat>();
        stat.maxValue = 5;
        int changed = 0, min = 0;
        stat.valueChanged += () => changed++;
        stat.valueisMin += () => min++;
        // SetValue(9) clamps to 5 and counts one change. AddValue(1) at the maximum changes
        // nothing, so changed stays 1.
        stat.SetValue(9);
        stat.AddValue(1);
        Assert.Equal((5f, 1, 0), (stat.GetValue(), changed, min));
        // AddValue(-10) clamps to 0, counts the second change and fires valueisMin. AddValue(-1)
        // at 0 fires neither.
        stat.AddValue(-10);
        stat.AddValue(-1);
        Assert.Equal((0f, 2, 1), (stat.GetValue(), changed, min));
    }
}
