/*
 * Holds one enemy record that protobuf serializes under member numbers 1 to 3; GetData builds a
 * record from a DataRow and Clone copies one.
 */
using UnityEngine;
using ProtoBuf;
[ProtoContract]
public class EnemyData
{
    [ProtoMember(1)]
    public int Id = 0;
    [ProtoMember(2)]
    public int EnemyType = 0;
    [ProtoMember(3)]
    public string PrefabName = null;

    /*基础方法,根据数据库的数据转换为本地数据*/

    public EnemyData GetData(DataRow r)
    {
        // GetData never reads this instance's fields; it builds and returns a new record, so any
        // instance can serve to call it.
        EnemyData _tmpData = new EnemyData();
        // Pull is given no column name, so the order of these calls decides which row value lands
        // in which field.
        _tmpData.Id = r.Pull(_tmpData.Id);
        _tmpData.EnemyType = r.Pull(_tmpData.EnemyType);
        _tmpData.PrefabName = r.Pull();
		return _tmpData;
    }

    public EnemyData Clone()
    {
        // Copies each field into a new instance.
        var ret = new EnemyData();
		
        ret.Id = Id;
        ret.EnemyType = EnemyType;
        ret.PrefabName = PrefabName;
        return ret;
    }
}
