/*
 * Drives matches through HostActivity.Register, which passes in the match JSON a host would send.
 * The tests check which cards take the field, the result handed back and whether sound plays. Run
 * captures console output while stepping, because sounds show up as "[sound] name" lines.
 */
using System;
using System.IO;
using UnityEngine;
using Xunit;

public class HostTests
{
    /// <summary>
    /// Bob lists two cards, yet after the first frame the test expects one enemy unit, and Alice's
    /// archer brings its hp of 900 as max life.
    /// </summary>
    const string Match = "{\"mute\":0,\"me\":{\"name\":\"Alice\",\"level\":3,\"critBonus\":\"1.5\",\"multiCritBonus\":\"1.2\",\"healPoint\":\"0.3\",\"multiHealPoints\":\"0.2\",\"myCards\":["
        + "{\"name\":\"Archer\",\"id\":\"weapon_13\",\"hp\":\"900\",\"dmg\":\"400\",\"cd\":\"1.5\",\"hit\":\"1.0\",\"targetNum\":0,\"targetRange\":1,\"level\":2}]},"
        + "\"enemy\":{\"name\":\"Bob\",\"level\":7,\"myCards\":["
        + "{\"name\":\"Goblin\",\"hp\":\"400\",\"dmg\":\"50\",\"cd\":\"2.0\",\"hit\":\"0.8\",\"targetNum\":1,\"targetRange\":0,\"level\":1},"
        + "{\"name\":\"Ghost\",\"hp\":\"999\",\"dmg\":\"99\",\"cd\":\"1.0\",\"hit\":\"1.0\",\"targetNum\":2,\"targetRange\":5}]}}";

    static string Run(int frames)
    {
        StringWriter output = new StringWriter();
        // The previous Console.Out is restored in finally, so a step that throws cannot leave
        // later output going into this buffer.
        TextWriter console = Console.Out;
        Console.SetOut(output);
        try
        {
            Scene.Step(frames);
        }
        finally
        {
            Console.SetOut(console);
        }
        return output.ToString();
    }

    [Fact]
    public void AMatchFromTheHostUsesItsCardsAndHandsTheResultBack()
    {
        Scene.Start();
        HostActivity activity = HostActivity.Register(Match);
        Scene.Step(1);
        Assert.Single(GameManager.getInstance().GetOwnerLists());
        Assert.Single(GameManager.getInstance().GetEnemyLists());
        Card archer = GameManager.getInstance().GetOwnerLists()[0].GetComponent<Card>();
        Assert.Equal(900f, archer.m_maxlife);
        Assert.Equal("Bob lv7", GameObject.Find("Eneny_Name").GetComponent<UnityEngine.UI.Text>().text);

        // Two minutes of frames end the match; the result passed back is 1 and the success banner
        // is shown.
        Scene.Step(50 * 120);
        Assert.True(EngineLoop.hasQuit);
        Assert.Equal(1, activity.m_result);
        Assert.True(GameObject.Find("Canvas").transform.FindChild("success").gameObject.activeInHierarchy);
    }

    [Fact]
    public void SoundPlaysWithMuteZeroAndNotWithMuteOne()
    {
        Scene.Start();
        string builtIn = unityPlatform.platform_getAndroidData();
        // The built-in data has mute 1. With it swapped to 0, ten seconds log the background
        // music, gun and sword sounds, while the untouched data logs no sound at all.
        HostActivity.Register(builtIn.Replace("\"mute\":1", "\"mute\":0"));
        string heard = Run(50 * 10);
        Assert.Contains("[sound] bg_main", heard);
        Assert.Contains("[sound] gun", heard);
        Assert.Contains("[sound] sword", heard);

        Scene.Start();
        HostActivity.Register(builtIn);
        Assert.DoesNotContain("[sound]", Run(50 * 10));
    }
}
