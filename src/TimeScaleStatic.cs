using UnityEngine;

/// <summary>
/// Keeps three nested clocks (app, game, enemy), each scaled by its own factor on top of unscaled
/// time.
/// </summary>
public class TimeScaleStatic : MonoSingleton<TimeScaleStatic>
{
    private float appTime;  // app time
    private float gameTime;  // game time
    private float enemyTime;  // enemy time
    private float appDeltaTime;  // app deltaTime
    private float gameDeltaTime;  // game deltaTime
    private float enemyDeltaTime;  // enemy deltaTime


    private float lastGameTimeScale;  // last game time scale
    private float gameTimeScale = 1.0f;  // game time scale

    private float lastAppTimeScale;  // last app time scale
    private float appTimeScale = 1.0f;  // app time scale

    private float lastEnemyTimeScale;  // last enemy time scale
    private float enemyTimeScale = 1.0f;  // enemy time scale

    public static bool isGamePause;

    void Update()
    {
        appDeltaTime = Time.unscaledDeltaTime * appTimeScale;
        // Scales compound: enemy delta is unscaled delta × app × game × enemy scale.
        gameDeltaTime = appDeltaTime * gameTimeScale;
        enemyDeltaTime = gameDeltaTime * enemyTimeScale;
        appTime += appDeltaTime;
        gameTime += gameDeltaTime;
        enemyTime += enemyDeltaTime;
    }

    // get app time
    public float GetAppTime()
    {
        return appTime;
    }

    // get game time
    public float GetGameTime()
    {
        return gameTime;
    }

    // get enemy time
    public float GetEnemyTime()
    {
        return enemyTime;
    }

    // get app deltaTime
    public float GetAppTimeDeltaTime()
    {
        return appDeltaTime;
    }

    // get game deltaTime
    public float GetGameTimeDeltaTime()
    {
        // Capped at 0.03 s so one long frame cannot cause a large jump in game logic.
        return Mathf.Min(0.03f, gameDeltaTime);
    }

    // get enemy deltaTime
    public float GetEnemyTimeDeltaTime()
    {
        return Mathf.Min(0.03f, enemyDeltaTime);
    }

    // get game time scale
    public float GetGameTimeScale()
    {
        return gameTimeScale;
    }

    // get app time scale
    public float GetAppTimeScale()
    {
        return appTimeScale;
    }

    // get enemy time scale
    public float GetEnemyTimeScale()
    {
        return enemyTimeScale;
    }

    // set game time scale
    public void SetGameTimeScale(float v)
    {
        lastGameTimeScale = gameTimeScale;
        gameTimeScale = v;
        // Each setter also overwrites the global Time.timeScale, so the most recent call of any of
        // them decides it.
        Time.timeScale = v;
        // Only an exact 0 counts as paused.
        if (v == 0)
            isGamePause = true;
        else
            isGamePause = false;
    }

    // set app time scale
    public void SetAppTimeScale(float v)
    {
        lastAppTimeScale = appTimeScale;
        appTimeScale = v;
        Time.timeScale = v;
    }

    // set enemy time scale
    public void SetEnemyTimeScale(float v)
    {
        lastEnemyTimeScale = enemyTimeScale;
        enemyTimeScale = v;
        Time.timeScale = v;
    }

    public static bool IsGamePause()
    {
        return isGamePause;
    }

    public static void PauseGame()
    {
        // Accessing inst creates the singleton if it does not exist yet.
        inst.SetGameTimeScale(0);
    }

    public static void ResumeGame()
    {
        inst.SetGameTimeScale(1);
    }
}
