/// <summary>
/// Holds one shop entry's display and purchase fields. The constructor copies each argument
/// straight into its field; the last four describe the plane the entry offers.
/// </summary>
public class ShopItemData
{
	public eItemType itemType;
	public int itemValue;
	public int adNum;
	public bool hasBought;
	public string icon;
	public int atkLv; //飞机 攻击等级
	public int spdLv; //飞机 速度等级
	public int id; //飞机 ID
	public string planeName; //飞机 Name

	public ShopItemData( 
		int _id,
		eItemType t, 
		int iv, 
		int ad, 
		bool hasB, 
		string i,
		int al,
		int sl,
		string pn )
	{
		id = _id;
		itemType = t;
		itemValue = iv;
		adNum = ad;
		hasBought = hasB;
		icon = i;
		atkLv = al;
		spdLv = sl;
		planeName = pn;
	}
}
