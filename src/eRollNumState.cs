/*
 * States of a rolling number display, from waiting through start and staged stopping to stop.
 */
using UnityEngine;
using UnityEngine.UI;

public enum eRollNumState
{
    Wait,
    Start,
    WaitToStop,
    ReadyToStop,
    StartToStop,
    Stop
}
