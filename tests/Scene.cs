using System.Reflection;
using UnityEngine;

/// <summary>
/// Starts a match as the Player starts it, on a new scene with a new GameManager: the engine keeps
/// the old one across scenes, so its objects are made again as its static constructor makes them.
/// </summary>
static class Scene
{
    public static void Start()
    {
        EngineLoop.LoadScene();
        Object.Destroy(GameManager.getInstance().gameObject);
        const BindingFlags statics = BindingFlags.NonPublic | BindingFlags.Static;
        GameObject obj = new GameObject("GameManagerObj");
        typeof(GameManager).GetField("thiz", statics).SetValue(null, obj.AddComponent<GameManager>());
        typeof(GameManager).GetField("mAudioObj", statics).SetValue(null, Object.Instantiate(Resources.Load<GameObject>("audio_pre/btn_sound")));
        typeof(GameManager).GetField("mMusicObj", statics).SetValue(null, Object.Instantiate(Resources.Load<GameObject>("audio_pre/music")));
        Player.BuildScene();
    }

    /// <summary>The scene alone, with no match started in it.</summary>
    public static void StartEmpty()
    {
        Start();
        Camera.main.GetComponent<uGUIMain>().enabled = false;
        GameObject.Find("EnemySpawner").SetActive(false);
    }

    public static void Step(int frames)
    {
        for (int i = 0; i < frames && !EngineLoop.hasQuit; i++)
        {
            Player.Frame();
        }
    }
}
