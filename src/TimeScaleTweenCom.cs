/*
 * Steps Time.timeScale toward a target by a fixed amount each frame, using one shared GameObject.
 * ChangeTimeScale creates that object if needed and sets the target, the signed step and the
 * callback. Once the scale is within one step, Update snaps to the target, passes it to
 * TimeScaleStatic as the enemy scale, runs the callback and destroys the object.
 */
using UnityEngine;

public class TimeScaleTweenCom : MonoBehaviour {

    //目标缩放值
    public float targetSpd;
    //缩放间隔
    public float scaleSpd;
    //回调
    public System.Action callback;
    //单例
    public static TimeScaleTweenCom inst;
    //开始时间
    static float startTime;

    void Start ()
    {
        scaleSpd = Mathf.Sign(targetSpd - Time.timeScale) * Mathf.Abs(scaleSpd);
    }
	
	void Update ()
    {
        if(Mathf.Abs(targetSpd - Time.timeScale) < Mathf.Abs(scaleSpd))
        {
            Time.timeScale = targetSpd;
            TimeScaleStatic.inst.SetEnemyTimeScale(targetSpd);
            if (callback != null) callback();
            Dispose();
            return;
        }
        scaleSpd = Mathf.Sign(targetSpd - Time.timeScale) * Mathf.Abs(scaleSpd);
        // The step is per frame, not per second: from 1 toward 0.25 with speed 0.1 the scale goes
        // 0.9, 0.8 ... 0.3, then snaps to 0.25.
        Time.timeScale += scaleSpd;
    }

    public static void ChangeTimeScale(float tgtScale, float speed, System.Action cb)
    {
        if (inst == null)
        {
            GameObject go = new GameObject("TimeScaleCom");
            inst = go.AddComponent<TimeScaleTweenCom>();
        }

        startTime = Time.time;
        inst.targetSpd = tgtScale;
        inst.scaleSpd = speed;
        // Calling again during a tween replaces the target and callback, and the earlier callback
        // is not run.
        inst.callback = cb;
        inst.scaleSpd = Mathf.Sign(tgtScale - Time.timeScale) * Mathf.Abs(speed);
    }

    public static void Dispose()
    {
        if (inst != null)
        {
            // Destroy takes effect at the end of the frame, so the fields can still be cleared
            // after it; IsTimeScaleing turns false once inst is null.
            GameObject.Destroy(inst.gameObject);
            inst.callback = null;
            inst = null;
        }
    }

    public static bool IsTimeScaleing()
    {
        return inst != null;
    }
}
