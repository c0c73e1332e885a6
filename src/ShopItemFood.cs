/*
 * Shop item that carries a hunger value, filled from the food sheet and used to feed when bought.
 */
using System.Xml.Serialization;
using UnityEngine;

[CreateAssetMenu(fileName = "Data", menuName = "Shop/default", order = 1)]
[XmlInclude(typeof(ShopItemObject))]
public class ShopItemFood : ShopItem
{
    public float hungerValue;
}
