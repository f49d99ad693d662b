
/// <summary>
/// Read-only wrapper over one shop data row, exposing its id, ad value, item type as an enum, item
/// value and coin price.
/// </summary>
public class ShopModel
{
    ShopData data;

    public ShopModel(ShopData d)
    {
        data = d;
    }

    public int GetId()
    {
        return data.Id;
    }

    public int GetAD()
    {
        return data.AD;
    }

    public eItemType GetItemType()
    {
        return (eItemType)data.ItemType;
    }

    public int GetItemValue()
    {
        return data.ItemValue;
    }

    public int GetCoinPrice()
    {
        return data.CoinPrice;
    }

}
