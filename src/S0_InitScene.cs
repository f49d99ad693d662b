/*
 * On startup, raises the frame-rate cap, initializes the managers, and calls
 * SceneStatic.ChangeScene1 once initialization completes.
 */
using UnityEngine;

public class S0_InitScene : MonoBehaviour
{
	void Awake()
	{
        Application.targetFrameRate = 1000;

        Mgr.inst.Init(() =>
        {
            Debug.Log("Inited!");
            SceneStatic.ChangeScene1(() => { });
        });
    }
}
