/*
 * Holds one shop entry that protobuf serializes under member numbers 1 to 5; GetData builds an
 * entry from a DataRow and Clone copies one field by field.
 */
using UnityEngine;
using ProtoBuf;
[ProtoContract]
public class ShopData
{
    [ProtoMember(1)]
    public int Id = 0;
    [ProtoMember(2)]
    public int AD = 0;
    [ProtoMember(3)]
    public int ItemType = 0;
    [ProtoMember(4)]
    public int ItemValue = 0;
    [ProtoMember(5)]
    public int CoinPrice = 0;

    /*基础方法,根据数据库的数据转换为本地数据*/

    public ShopData GetData(DataRow r)
    {
        // The five Pull calls run in member-number order, which has to match the row's columns
        // because none is named.
        ShopData _tmpData = new ShopData();
        _tmpData.Id = r.Pull(_tmpData.Id);
        _tmpData.AD = r.Pull(_tmpData.AD);
        _tmpData.ItemType = r.Pull(_tmpData.ItemType);
        _tmpData.ItemValue = r.Pull(_tmpData.ItemValue);
        _tmpData.CoinPrice = r.Pull(_tmpData.CoinPrice);
		return _tmpData;
    }

    public ShopData Clone()
    {
        // All five fields are ints, so the copy shares nothing with the original.
        var ret = new ShopData();
		
        ret.Id = Id;
        ret.AD = AD;
        ret.ItemType = ItemType;
        ret.ItemValue = ItemValue;
        ret.CoinPrice = CoinPrice;
        return ret;
    }
}
