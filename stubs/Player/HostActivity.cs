// Stand-in for the Android host app's activity (UnityPlayer.currentActivity): it hands the match
// data in with get_androiddata and takes the result back with backWithResult.
using System;
using UnityEngine;

public class HostActivity
{
    private readonly string m_matchJson;
    public int m_result;

    public HostActivity(string matchJson)
    {
        m_matchJson = matchJson;
    }

    public string get_androiddata()
    {
        return m_matchJson;
    }

    public void backWithResult(int result)
    {
        m_result = result;
        Console.WriteLine("host activity: backWithResult(" + result + ")");
    }

    /// <summary>Runs the player on Android with this activity as the current one.</summary>
    public static HostActivity Register(string matchJson)
    {
        HostActivity activity = new HostActivity(matchJson);
        Application.platform = RuntimePlatform.Android;
        new AndroidJavaClass("com.unity3d.player.UnityPlayer").SetStatic("currentActivity", new AndroidJavaObject(activity));
        return activity;
    }
}
