using System;
using UnityEngine;

/// <summary>
/// InitAnalytics does nothing. There is no Adjust SDK here, so the Event overloads log what they
/// would send ("[Adjust] name value").
/// </summary>
public class AdjustHandler : BaseAnalytics
{
    private Action<eInstallRef,string> installCallback;
    public override void InitAnalytics (string appId,string channelId,Action<eInstallRef,string> installCb) {
    }
    public override void Event(string evt){
       Debug.Log ("[Adjust] " + evt);
    }

	public override void Event(string evt, string value)
	{
		Debug.Log ("[Adjust] " + evt + " " + value);
	}
    /// <summary>
    /// Maps known game event names to tracking tokens. Any other name is returned unchanged.
    /// </summary>
    public override string GetEvtName (string evt) {
        switch (evt) {
            case "SecondDayOpen":
                return "kkt7gz";
            case "SevenDayOpen":
                return "xrldpj";
            case "Watch5ADToday":
                return "2muqnb";
            case "Watch10ADToday":
                return "dop8c0";
            case "Watch15ADToday":
                return "fg0duf";

        }
        return evt;
    }
}
