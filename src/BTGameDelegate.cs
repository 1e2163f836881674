using UnityEngine;

/// <summary>
/// Runs the launch steps once per run of the program, not on each scene load: counts the launch,
/// then calls OnGameWillLaunch, OnFirstLaunch on the first launch ever, and OnGameDidLaunched.
/// </summary>
public class BTGameDelegate : MonoBehaviour
{
    static bool launched;

    void Awake()
    {
        if (launched)
        {
            return;
        }
        launched = true;

        GameInfo.LaunchTimes++;

        OnGameWillLaunch();

        if (GameInfo.LaunchTimes == 1)
        {
            OnFirstLaunch();
        }

        OnGameDidLaunched();
    }

    protected virtual void OnGameWillLaunch()
    {
    }

    protected virtual void OnFirstLaunch()
    {
    }

    protected virtual void OnGameDidLaunched()
    {
    }
}

public static class GameInfo
{
    public static int LaunchTimes
    {
        get { return PlayerSettingRW.GetPlayerIntValue("LaunchTimes"); }
        set { PlayerSettingRW.SetPlayerValue("LaunchTimes", value); }
    }
}
