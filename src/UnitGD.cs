/// <summary>
/// Serializable record of a unit's id, prices, timings, age, gender and class.
/// </summary>
[System.Serializable]
public class UnitGD
{
    public int id;
    public int costBuy;
    public int costSell;
    public int hungryTime;
    public int lifeTime;
    public int age;
    public int gender;
    public string unitClass;
}
