// Stand-in for the Unity player running the game's scene, and its renderer: builds the scene
// objects the scripts look up (the Canvas tree, a pitched Main Camera carrying uGUIMain, an object
// with EnemySpawner), steps frames in real time until the game calls Application.Quit, and once a
// game second prints one line of what the screen shows. What the scripts log is printed as well.
// The engine delivers the player's touches: here each typed line becomes the player's input for
// the next frames. With a match file as its argument it runs on Android, the host activity's
// stand-in handing that file in.
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Diagnostics;
using System.Reflection;
using System.Text;
using System.Threading;
using UnityEngine;
using UnityEngine.UI;

public static class Player
{
    public const int FramesPerSecond = 50;
    static readonly Queue<Action> s_input = new Queue<Action>();

    public static void Main(string[] args)
    {
        Console.OutputEncoding = Encoding.UTF8;
        if (args.Length > 0)
        {
            HostActivity.Register(File.ReadAllText(args[0]));
        }
        BuildScene();
        ConcurrentQueue<string> typed = new ConcurrentQueue<string>();
        Thread reader = new Thread(() =>
        {
            string read;
            while ((read = Console.ReadLine()) != null)
            {
                typed.Enqueue(read);
            }
        });
        reader.IsBackground = true;
        reader.Start();
        Stopwatch clock = Stopwatch.StartNew();
        for (int frame = 1; !EngineLoop.hasQuit; frame++)
        {
            string line;
            while (s_input.Count == 0 && typed.TryDequeue(out line))
            {
                Type(line);
            }
            Frame();
            if (frame % FramesPerSecond == 0)
            {
                Console.WriteLine(DrawScreen());
            }
            int wait = frame * 1000 / FramesPerSecond - (int)clock.ElapsedMilliseconds;
            if (wait > 0)
            {
                Thread.Sleep(wait);
            }
        }
    }

    /// <summary>One frame, with the next piece of the player's input.</summary>
    public static void Frame()
    {
        if (s_input.Count > 0)
        {
            s_input.Dequeue()();
        }
        EngineLoop.Step();
    }

    /// <summary>
    /// A typed line as the player's input: `card N` clicks btn_imgN; `tap X Z` presses and releases
    /// mouse button 0 at the screen point of world (X, 0, Z); `drag X1 Z1 X2 Z2` presses at the
    /// first point, moves to the second while held, and releases.
    /// </summary>
    public static void Type(string line)
    {
        string[] words = line.Split(new[] { ' ' }, StringSplitOptions.RemoveEmptyEntries);
        float[] n = new float[Math.Max(0, words.Length - 1)];
        bool numbers = words.Length > 0;
        for (int i = 0; i < n.Length; i++)
        {
            numbers &= float.TryParse(words[i + 1], NumberStyles.Float, CultureInfo.InvariantCulture, out n[i]);
        }
        if (numbers && words[0] == "card" && n.Length == 1 && n[0] >= 1 && n[0] <= 4 && n[0] % 1 == 0)
        {
            s_input.Enqueue(() => GameObject.Find("btn_img" + n[0]).GetComponent<Button>().onClick.Invoke());
        }
        else if (numbers && words[0] == "tap" && n.Length == 2)
        {
            s_input.Enqueue(Press(n[0], n[1], true));
            s_input.Enqueue(Press(n[0], n[1], false));
        }
        else if (numbers && words[0] == "drag" && n.Length == 4)
        {
            s_input.Enqueue(Press(n[0], n[1], true));
            s_input.Enqueue(Press(n[2], n[3], true));
            s_input.Enqueue(Press(n[2], n[3], false));
        }
        else
        {
            Console.WriteLine("input: card N (1 to 4) | tap X Z | drag X1 Z1 X2 Z2");
        }
    }

    static Action Press(float x, float z, bool held)
    {
        return () =>
        {
            Vector3 point = Camera.main.WorldToScreenPoint(new Vector3(x, 0f, z));
            Input.mousePosition = new Vector3(point.x, point.y, 0f);
            Input.SetMouseButton(held);
        };
    }

    /// <summary>The scene: what the game's scene file holds for the scripts.</summary>
    public static void BuildScene()
    {
        Transform canvas = new GameObject("Canvas").transform;
        Child(canvas, "Eneny_Name").AddComponent<Text>();
        Child(Child(canvas, "timer").transform, "Text").AddComponent<Text>();
        Child(canvas, "success");
        Child(canvas, "fail");
        Transform panel = Child(canvas, "Panel_card").transform;
        for (int i = 1; i <= 4; i++)
        {
            GameObject button = Child(panel, "btn_img" + i);
            button.AddComponent<Button>();
            button.transform.localPosition = new Vector3(-1000 + 400 * i, 0f, 0f);
            Child(button.transform, "Panel");
        }
        Child(panel, "shengshui_bg");
        Child(panel, "shengshui_fg");
        Child(panel, "txt_shenshi").AddComponent<Text>();

        GameObject camera = new GameObject("Main Camera");
        camera.tag = "MainCamera";
        camera.transform.position = new Vector3(50f, 43.3f, 30f);
        camera.transform.eulerAngles = new Vector3(60f, 0f, 0f);
        camera.AddComponent<Camera>();
        camera.AddComponent<uGUIMain>();

        new GameObject("EnemySpawner").AddComponent<EnemySpawner>();
    }

    static GameObject Child(Transform parent, string name)
    {
        GameObject child = new GameObject(name);
        child.transform.parent = parent;
        return child;
    }

    /// <summary>
    /// One line of what the screen shows: the timer, the elixir text and bar, the enemy's name,
    /// each unit's name and level labels with its life bar's fill, and a banner once shown.
    /// </summary>
    public static string DrawScreen()
    {
        Transform canvas = GameObject.Find("Canvas").transform;
        Transform panel = canvas.FindChild("Panel_card");
        StringBuilder line = new StringBuilder();
        line.Append(canvas.FindChild("timer").GetComponentInChildren<Text>().text);
        line.Append(" | 圣水 " + panel.FindChild("txt_shenshi").GetComponent<Text>().text);
        line.Append(string.Format(" [bar {0:0%}]", panel.FindChild("shengshui_fg").localScale.x));
        line.Append(" | " + canvas.FindChild("Eneny_Name").GetComponent<Text>().text);
        List<GameObject> units = new List<GameObject>(GameManager.getInstance().GetOwnerLists());
        units.AddRange(GameManager.getInstance().GetEnemyLists());
        foreach (GameObject unit in units)
        {
            Card card = unit.GetComponent<Card>();
            line.Append(" | " + Label(card, "m_text") + " " + Label(card, "m_lv"));
            line.Append(string.Format(" @({0:0.#},{1:0.#})", unit.transform.position.x, unit.transform.position.z));
            LifeBar bar = (LifeBar)Field(card, "m_bar");
            if (bar)
            {
                line.Append(string.Format(" [life {0:0%}]", bar.transform.localScale.x));
            }
        }
        foreach (TxtdonghuatipsManager popup in canvas.GetComponentsInChildren<TxtdonghuatipsManager>())
        {
            line.Append(" | popup " + popup.GetComponent<Text>().text);
        }
        foreach (UIMovie marker in canvas.GetComponentsInChildren<UIMovie>())
        {
            line.Append(string.Format(" | marker at screen ({0:0},{1:0})", marker.transform.position.x, marker.transform.position.y));
        }
        int shots = 0;
        foreach (GameObject o in EngineLoop.sceneObjects)
        {
            shots += o.GetComponent<Weapon>() ? 1 : 0;
        }
        line.Append(" | shots in flight: " + shots);
        foreach (string banner in new[] { "success", "fail" })
        {
            if (canvas.FindChild(banner).gameObject.activeInHierarchy)
            {
                line.Append(" | banner: " + banner);
            }
        }
        return line.ToString();
    }

    static string Label(Card card, string field)
    {
        GameObject label = (GameObject)Field(card, field);
        return label ? label.GetComponent<Text>().text : "";
    }

    // The renderer draws what the unit holds; the labels and the bar are the unit's own fields.
    static object Field(Card card, string name)
    {
        return typeof(Card).GetField(name, BindingFlags.Instance | BindingFlags.NonPublic).GetValue(card);
    }
}
