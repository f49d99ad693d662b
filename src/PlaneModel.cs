/*
 * Exposes a plane's id, cost, attack range, type, prefab name and speed as getters and setters
 * over a PlaneData row. The constructor stores the Clone of the argument, so the setters write to
 * that clone and not to the argument itself.
 */
using System.Xml.Serialization;
using UnityEngine;

public class PlaneModel
{
    PlaneData data;

    public PlaneModel(PlaneData d)
    {
        data = d.Clone();
    }

    public int GetId()
    {
        return data.Id;
    }

    public void SetId(int id)
    {
        data.Id = id;
    }

    public int GetCost()
    {
        return data.Cost;
    }

    public void SetCost(int cost)
    {
        data.Cost = cost;
    }


    public float GetAtkRange()
    {
        return data.AtkRange;
    }

    public void SetAtkRange(float v)
    {
        data.AtkRange = v;
    }

    public ePlaneType GetPlaneType()
    {
        // The stored int is cast straight to the enum, so a value outside the defined members
        // gives an unnamed ePlaneType.
        return (ePlaneType)data.PlaneType;
    }

    public void SetPlaneType(ePlaneType planetype)
    {
        data.PlaneType = (int)planetype;
    }

    public string GetPrefabName()
    {
        return data.PrefabName;
    }

    public void SetPrefabName(string prefabname)
    {
        data.PrefabName = prefabname;
    }

    public float GetSpeed()
    {
        return data.Speed;
    }

    public void SetSpeed(float speed)
    {
        data.Speed = speed;
    }

}
