/// <summary>
/// Plain data for one shop item: ID, type, group and screen numbers, owned and equipped flags,
/// prices and stat bonuses.
/// </summary>
public class InventoryItem {

	public int ID;
	public string ItemName;
	public string BuffDesc;
	public bool Owned, Equipped;

	public int ItemTypeID;
	public bool IsReal;
	public int GoldCost;
	public float RealCost;

	public int HealthAugment;
	public float GoldAugment;

	public int RequiresID;
	public int GroupID;
	public int ScreenID;
}
