/// <summary>
/// Row of the cloud food sheet, copied onto matching food shop items by ShopManager.UpdateData.
/// </summary>
[System.Serializable]
public class FoodGD
{
	public int id;
	public string itemName;
	public int costBuy;
	public int hungryValue;
}
