/*
 * Holds one plane record that protobuf serializes under member numbers 1 to 10; GetData builds a
 * record from a DataRow and Clone copies one field by field.
 */
using UnityEngine;
using ProtoBuf;
[ProtoContract]
public class PlaneData
{
    [ProtoMember(1)]
    public int Id = 0;
    [ProtoMember(2)]
    public int Cost = 0;
    [ProtoMember(3)]
    public int PlaneType = 0;
    [ProtoMember(4)]
    public string PrefabName = null;
    [ProtoMember(5)]
    public float Speed = 0;
    [ProtoMember(6)]
    public float AtkRange = 0;
    [ProtoMember(7)]
    public string Icon = null;
    [ProtoMember(8)]
    public int AtkLv = 0;
    [ProtoMember(9)]
    public int SpdLv = 0;
    [ProtoMember(10)]
    public string Name = null;

    /*基础方法,根据数据库的数据转换为本地数据*/

    public PlaneData GetData(DataRow r)
    {
        // A fresh record is filled from r; the current instance only serves to call this method.
        PlaneData _tmpData = new PlaneData();
        // Each typed Pull is handed the field's current default, and since no column is named,
        // these ten calls must follow the row's column layout; reordering them would put values
        // into the wrong fields.
        _tmpData.Id = r.Pull(_tmpData.Id);
        _tmpData.Cost = r.Pull(_tmpData.Cost);
        _tmpData.PlaneType = r.Pull(_tmpData.PlaneType);
        // The argument-less Pull fills the string fields PrefabName, Icon and Name.
        _tmpData.PrefabName = r.Pull();
        _tmpData.Speed = r.Pull(_tmpData.Speed);
        _tmpData.AtkRange = r.Pull(_tmpData.AtkRange);
        _tmpData.Icon = r.Pull();
        _tmpData.AtkLv = r.Pull(_tmpData.AtkLv);
        _tmpData.SpdLv = r.Pull(_tmpData.SpdLv);
        _tmpData.Name = r.Pull();
		return _tmpData;
    }

    public PlaneData Clone()
    {
        // Copies all ten fields, so changing a number on the copy leaves the original unchanged.
        var ret = new PlaneData();
		
        ret.Id = Id;
        ret.Cost = Cost;
        ret.PlaneType = PlaneType;
        ret.PrefabName = PrefabName;
        ret.Speed = Speed;
        ret.AtkRange = AtkRange;
        ret.Icon = Icon;
        ret.AtkLv = AtkLv;
        ret.SpdLv = SpdLv;
        ret.Name = Name;
        return ret;
    }
}
