/// <summary>
/// Type of ShopManager fields that nothing reads.
/// </summary>
[System.Serializable]
public class UpgradeCosts
{
}
