/*
 * Protobuf-serialized container that holds the enemy, plane and shop record lists under member
 * numbers 1 to 3.
 */
using System.Collections.Generic;
using UnityEngine;
using ProtoBuf;
[ProtoContract]
public class DataSources
{
    [ProtoMember(1)]
    public List<EnemyData> m_EnemyData = null;
    [ProtoMember(2)]
    public List<PlaneData> m_PlaneData = null;
    [ProtoMember(3)]
    public List<ShopData> m_ShopData = null;
	
}
