/*
 * Checks the Tips prompts and the canvas effects: a timed info box, two-button dialogs, a game
 * over dialog gated by a check callback, popup and effect tweens, frame animations and the
 * TimeRecovery countdown. Dialog finds the cloned dialog under Canvas by name, and Buttons takes
 * its buttons from pal_btn in child order, so index 0 confirms and index 1 cancels. Clicks run
 * straight through onClick.Invoke, and a frame is then stepped before the close is checked.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class TipsTests
{
    static Transform Canvas
    {
        get { return GameObject.Find("Canvas").transform; }
    }

    static Button[] Buttons(GameObject dialog)
    {
        return dialog.transform.FindChild("pal_btn").GetComponentsInChildren<Button>();
    }

    static GameObject Dialog()
    {
        Transform dialog = Canvas.FindChild("pal_dialog0(Clone)");
        return dialog == null ? null : dialog.gameObject;
    }

    [Fact]
    public void InfoShowsItsTextOnTheCanvasUntilItsTimerCloses()
    {
        Scene.StartEmpty();
        // A 2-second info box is still there after 90 frames, 1.8 s, and gone after 110, 2.2 s.
        Tips.getInstance().Info("hello", 2);
        GameObject info = Canvas.FindChild("pal_info(Clone)").gameObject;
        Assert.Equal("hello", info.GetComponentInChildren<Text>().text);
        Scene.Step(90);
        Assert.True(info);
        Scene.Step(20);
        Assert.False(info);
    }

    [Fact]
    public void ADialogsOkAndCancelRunTheirCallbacks()
    {
        Scene.StartEmpty();
        List<string> clicked = new List<string>();
        // Given no labels, the buttons read 确定 then 取消. Each runs its own callback, and a frame
        // later the dialog is gone.
        Tips.getInstance().dialog("title", "content", () => clicked.Add("ok"), () => clicked.Add("exit"));
        GameObject dialog = Dialog();
        Assert.Equal("title", dialog.transform.FindChild("txt_title").GetComponent<Text>().text);
        Button[] buttons = Buttons(dialog);
        Assert.Equal(new[] { "确定", "取消" }, System.Array.ConvertAll(buttons, b => b.GetComponentInChildren<Text>().text));
        buttons[0].onClick.Invoke();
        buttons[1].onClick.Invoke();
        Assert.Equal(new[] { "ok", "exit" }, clicked);
        Scene.Step(1);
        Assert.False(dialog);

        // A null ok callback and custom labels are accepted; cancel still runs its callback and
        // closes the dialog.
        Tips.getInstance().dialog("title", "content", null, () => clicked.Add("no"), "yes", "no");
        dialog = Dialog();
        buttons = Buttons(dialog);
        Assert.Equal(new[] { "yes", "no" }, System.Array.ConvertAll(buttons, b => b.GetComponentInChildren<Text>().text));
        buttons[1].onClick.Invoke();
        Scene.Step(1);
        Assert.False(dialog);
        Assert.Equal("no", clicked[2]);
    }

    [Fact]
    public void TheGameOverDialogShowsItsTitleAndClosesOnlyWhenCheckRiseAllows()
    {
        Scene.StartEmpty();
        bool allow = false;
        int ok = 0;
        // The check callback returns allow. While it is false, a click neither runs ok nor closes
        // the dialog; once true, one click runs ok once and closes it.
        Tips.getInstance().dialogGameover("Game over", "again?", () => ok++, null, () => allow);
        GameObject dialog = Dialog();
        Assert.Equal("Game over", dialog.transform.FindChild("txt_title").GetComponent<Text>().text);
        Buttons(dialog)[0].onClick.Invoke();
        Scene.Step(1);
        Assert.True(dialog);
        Assert.Equal(0, ok);
        allow = true;
        Buttons(dialog)[0].onClick.Invoke();
        Scene.Step(1);
        Assert.False(dialog);
        Assert.Equal(1, ok);
    }

    [Fact]
    public void PopupsAndEffectsPlayTheirTweensAndGo()
    {
        Scene.StartEmpty();
        // The hit popup grows to scale 1.5 by frame 25, is back to 1 with alpha near 0.5 by frame
        // 100, and is gone by frame 201.
        GameManager.showPop("hit", new Vector3(50f, 0f, 50f));
        GameObject pop = Canvas.GetComponentInChildren<TxtdonghuatipsManager>().gameObject;
        Scene.Step(25);
        Assert.Equal(1.5f, pop.transform.localScale.x, 2);
        Scene.Step(75);
        Assert.Equal(0.5f, pop.GetComponent<Text>().color.a, 1);
        Assert.Equal(1f, pop.transform.localScale.x, 2);
        Scene.Step(101);
        Assert.False(pop);

        // The heal popup rises about 40 units over 25 frames and is gone by frame 51.
        GameManager.showPopFlood("+5", new Vector3(50f, 0f, 50f), true);
        pop = Canvas.GetComponentInChildren<TxtdonghuatipsManager>().gameObject;
        float y = pop.transform.localPosition.y;
        Scene.Step(25);
        Assert.InRange(pop.transform.localPosition.y, y + 39f, y + 41f);
        Scene.Step(26);
        Assert.False(pop);

        // The effect is placed 5 units above the given point and is removed within 101 frames.
        GameManager.showTeXiao("WFX_Explosion_Small", new Vector3(50f, 0f, 50f));
        GameObject effect = GameObject.Find("WFX_Explosion_Small(Clone)");
        Assert.Equal(new Vector3(50f, 5f, 50f), effect.transform.position);
        Scene.Step(101);
        Assert.False(effect);
    }

    /// <summary>
    /// Records the sprite only when it changes, so the list gives the order of frames shown, not
    /// how long each stayed.
    /// </summary>
    static List<Sprite> Frames(Image image, int frames)
    {
        List<Sprite> shown = new List<Sprite>();
        for (int i = 0; i < frames; i++)
        {
            Scene.Step(1);
            if (shown.Count == 0 || shown[shown.Count - 1] != image.sprite)
            {
                shown.Add(image.sprite);
            }
        }
        return shown;
    }

    [Fact]
    public void FrameAnimationsAdvanceEverySepAndLoop()
    {
        Scene.Start();
        Scene.Step(1);
        Sprite[] sprites = Resources.Load<GameObject>("select").GetComponent<UIMovie>().m_sprites;
        GameObject marker = GameManager.showSelect(GameManager.getInstance().GetOwnerLists()[0]);
        // The marker starts with no sprite, then shows sprites 1, 2, 0 and 1 over 24 frames, about
        // one change every six frames, wrapping back to the first. A camera move leaves its scale
        // the same.
        Assert.Equal(new[] { null, sprites[1], sprites[2], sprites[0], sprites[1] }, Frames(marker.GetComponentInChildren<Image>(), 24));
        Vector3 scale = marker.transform.localScale;
        Camera.main.transform.position += new Vector3(10f, 0f, 10f);
        Scene.Step(6);
        Assert.Equal(scale, marker.transform.localScale);

        // startmovie, given the same sprites on a new object, starts at sprite 0 and loops back to
        // it within 20 frames.
        GameObject movie = new GameObject("movie");
        new GameObject("image").transform.parent = movie.transform;
        movie.transform.GetChild(0).gameObject.AddComponent<Image>();
        movie.AddComponent<startmovie>().m_sprites = sprites;
        Assert.Equal(new[] { sprites[0], sprites[1], sprites[2], sprites[0] }, Frames(movie.GetComponentInChildren<Image>(), 20));
    }

    [Fact]
    public void TimeRecoverysLabelCountsDown()
    {
        Scene.StartEmpty();
        // The placed clock is copied and then destroyed, so only the copy runs. Its label reads 10
        // after the first frame and 7 after 150 more frames, three seconds.
        GameObject placed = new GameObject("clock");
        placed.AddComponent<TimeRecovery>().totalSeconds = 10;
        GameObject clock = Object.Instantiate(placed);
        Object.Destroy(placed);
        Scene.Step(1);
        Assert.Contains("游戏时间：10", GUI.labelsDrawn);
        Scene.Step(150);
        Assert.Contains("游戏时间：7", GUI.labelsDrawn);
    }
}
