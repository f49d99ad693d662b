/*
 * Loads the single scene S1_GameScene through the scene manager, passing null and the callback cb.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class SceneStatic
{
    public static void ChangeScene1( Action cb )
    {
        SceneData d = new SceneData();
        d.sceneNames = new List<string>( new string[] { "S1_GameScene" } );
        Mgr.sceneMgr.ChangeScene( d, null, cb );
    }
}
