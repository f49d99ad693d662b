/*
 * At Start, registers three Lunar console actions through SaveStatic: add 1005 coins, add one
 * watched reward video, and raise the current chapter id by one, with no maxC cap.
 */
using PririTo;
using DG.Tweening;
using LunarConsolePlugin;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;


public class TestMode : MonoBehaviour
{


	// Use this for initialization
	void Start ()
	{
		LunarConsole.RegisterAction( "Add 1005 Coin", delegate { SaveStatic.IncreaseCoin( 1005 ); } );
		LunarConsole.RegisterAction( "Add AD", delegate { SaveStatic.SetRewardVideoWatchedNum( SaveStatic.GetRewardVideoWatchedNum() + 1 ); } );
		LunarConsole.RegisterAction( "Pass Level", delegate { SaveStatic.SetCurrentChapterId( SaveStatic.GetCurrentChapterId() + 1 ); } );
	}
		

}
