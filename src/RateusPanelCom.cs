/*
 * Holds inspector-assigned references for the rate-us panel; the XLua attribute marks it for Lua
 * access.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using XLua;

[LuaCallCSharp(GenFlag.No)]
public class RateusPanelCom : MonoBehaviour {
	public List<Button> stars;
	public Transform startRoot;
	public Button rateBtn;
	public Button cancelBtn;
}
