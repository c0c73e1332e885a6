/*
 * Shop item asset whose bought and selected flags are kept in PlayerPrefs. Each key joins "item",
 * the runtime type name, the ID and a suffix, so items of different subclasses or IDs never share
 * an entry. Load reads 0, meaning false, for any key that was never saved.
 */
using System.Xml.Serialization;
using UnityEngine;

[CreateAssetMenu(fileName = "Data", menuName = "Shop/default", order = 1)]
[XmlInclude(typeof(ShopItemObject))]
public class ShopItem : ScriptableObject
{
    public string itemName;
    public bool isSelected;
    public bool isBuy;
    public int ID;
    public int cost;
    public int costSell;

    /// <summary>
    /// The sprite is left out of XML serialization.
    /// </summary>
    [XmlIgnore]
    public Sprite sprite;

	public virtual void Save()
	{ 
		PlayerPrefs.SetInt("item" + this.GetType().ToString() + ID.ToString() + "IsBuy", System.Convert.ToInt32(isBuy));
		PlayerPrefs.SetInt("item" + this.GetType().ToString() + ID.ToString() + "IsSelect", System.Convert.ToInt32(isSelected));
	}

	public virtual void Load()
	{
		isBuy = System.Convert.ToBoolean(PlayerPrefs.GetInt("item" + this.GetType().ToString() + ID.ToString() + "IsBuy", 0)) ;
		isSelected = System.Convert.ToBoolean(PlayerPrefs.GetInt("item" + this.GetType().ToString() + ID.ToString() + "IsSelect", 0)) ;
	}
}
