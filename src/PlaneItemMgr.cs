/*
 * Enums used across the game for plane weapon kinds, item kinds, install source, chest rewards,
 * colors, enemy kinds and the sources of hits.
 */
using UnityEngine;
using System;
using DG.Tweening;
using LitJson;
using Random = UnityEngine.Random;

//系统所需
public enum ePlaneType
{
    /// <summary>
    /// Plane types start at 1, so a default zero value matches no member.
    /// </summary>
    Normal = 1,     //主炮
    Thunder = 2,    //闪电
    Wheel = 3,
    Bomb = 4,
    Blade = 5,
    EnergyBall = 6,
    BlackHole = 7,
    Invincible = 8,
    Retinue = 9,
    White = 10
}
public enum eItemType
{
    Plane = 1,  //飞机
    Coin = 2,   //金币
    Levelup = 3,    //升级
    NoAD = 4    //去广告
}

public enum eInstallRef
{
    /// <summary>
    /// None is -1, which keeps the unset state outside the zero-based source values.
    /// </summary>
    None = -1,
    GP = 0,
    AD = 1
}

public enum eChestRewardType
{
    Coin,
    LevelUp,
    NoAdWithTime,
    NoAdWithoutTime
}

public enum eColor
{
    Red,
    Yellow,
    Blue,
    All
}

public enum eEnemyType
{
    Small = 1,
    Normal = 2,
    Elite = 3,
    Boss1 = 4,
    Boss2 = 5,
    Boss3 = 6,
    Group1 = 7,
    Group2 = 8
}

public enum eHitComType
{
    Bullet,
    BlackHole,
    LightWave,
    Laser,
    Explode,
    Flash,
    Blade,
    Wheel,
    EnergyBall
}
