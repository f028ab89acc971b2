/*
 * Plays the card buttons through typed Player commands and checks each card's effect, its elixir
 * cost and the raised button. Cards 2 and 4 act on all of the player's units at once. Cards 1 and
 * 3 wait for a tap on a unit: Tap types the unit's x and z, then steps two frames. Costs are read
 * from the elixir left after spending from a full 20.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class InputTests
{
    static GameManager Manager
    {
        get { return GameManager.getInstance(); }
    }

    static List<Card> Mine()
    {
        return Manager.GetOwnerLists().ConvertAll(o => o.GetComponent<Card>());
    }

    /// <summary>
    /// A selected card's image sits at y 80; an unselected one sits at 0, as the below-cost test
    /// shows.
    /// </summary>
    static float CardY(int n)
    {
        return GameObject.Find("btn_img" + n).transform.localPosition.y;
    }

    static List<string> Popups()
    {
        List<string> texts = new List<string>();
        foreach (TxtdonghuatipsManager pop in GameObject.Find("Canvas").GetComponentsInChildren<TxtdonghuatipsManager>())
        {
            texts.Add(pop.GetComponent<Text>().text);
        }
        return texts;
    }

    static void Tap(Card card)
    {
        Player.Type("tap " + card.transform.position.x + " " + card.transform.position.z);
        Scene.Step(2);
    }

    [Fact]
    public void Card2BoostsEveryUnitOfMineAndTakesTwelve()
    {
        Scene.Start();
        Scene.Step(1);
        Player.Type("card 2");
        Scene.Step(1);
        // 20 less card 2's cost of 12 leaves 8, and the little regained within a frame keeps the
        // value under 8.1.
        Assert.Equal(80f, CardY(2));
        Assert.All(Mine(), c => Assert.True(c.getDazhao()));
        Assert.Contains("攻击X200%", Popups());
        Assert.InRange(Manager.getShenghui(true), 8f, 8.1f);
    }

    [Fact]
    public void Card4HealsMyHurtUnitsAndTakesFourteen()
    {
        Scene.Start();
        Scene.Step(1);
        Card hurt = Mine()[2];
        hurt.SetDamage(100f, 1f, "sword");
        Player.Type("card 4");
        Scene.Step(1);
        Assert.Equal(80f, CardY(4));
        // 100 is lost, then 40% of max life is added back, and card 4's cost of 14 leaves about 6.
        Assert.Equal(hurt.m_maxlife - 100f + hurt.m_maxlife * 0.4f, hurt.m_life, 3);
        Assert.Contains(Popups(), p => p.StartsWith("+57.6"));
        Assert.InRange(Manager.getShenghui(true), 6f, 6.1f);
    }

    [Fact]
    public void Card1ThenATapBoostsThatUnitAloneUnderTheMarker()
    {
        Scene.Start();
        Scene.Step(1);
        Player.Type("card 1");
        Scene.Step(1);
        Card target = Mine()[2];
        Tap(target);
        Assert.Equal(80f, CardY(1));
        // Only the tapped unit is boosted, a UIMovie marker appears on the canvas, and the popup
        // reads 300% against card 2's 200%.
        Assert.All(Mine(), c => Assert.Equal(c == target, c.getDazhao()));
        Assert.NotNull(GameObject.Find("Canvas").GetComponentInChildren<UIMovie>());
        Assert.Contains("攻击X300%", Popups());
        Assert.InRange(Manager.getShenghui(true), 10f, 10.1f);
    }

    [Fact]
    public void Card3ThenATapHealsThatUnitAndTakesTwelve()
    {
        Scene.Start();
        Scene.Step(1);
        Card target = Mine()[3];
        target.SetDamage(target.m_maxlife / 2, 1f, "sword");
        Player.Type("card 3");
        Scene.Step(1);
        Tap(target);
        // Half of max life plus the heal gives 70%, so card 3 heals 20% of max life: 0.5 + 0.2 =
        // 0.7.
        Assert.Equal(target.m_maxlife * 0.7f, target.m_life, 0);
        Assert.InRange(Manager.getShenghui(true), 8f, 8.1f);
    }

    [Fact]
    public void BelowTheCostACardIsRaisedAndNothingElseChanges()
    {
        Scene.Start();
        Scene.Step(1);
        // About 10 left is under card 2's cost of 12, so its button still rises to 80 but nothing
        // is boosted or spent. Card 1 costs 10; taking 5 more before the tap leaves the tap with
        // nothing to boost, and card 2's button drops back to 0.
        Manager.subShenghui(10f, true);
        Player.Type("card 2");
        Scene.Step(1);
        Assert.Equal(80f, CardY(2));
        Assert.All(Mine(), c => Assert.False(c.getDazhao()));
        Assert.InRange(Manager.getShenghui(true), 10f, 10.1f);
        Player.Type("card 1");
        Scene.Step(1);
        Manager.subShenghui(5f, true);
        Tap(Mine()[2]);
        Assert.Equal(0f, CardY(2));
        Assert.All(Mine(), c => Assert.False(c.getDazhao()));
    }

    [Fact]
    public void ADragWithACardSelectedMovesTheCameraAgainstIt()
    {
        Scene.Start();
        Scene.Step(1);
        Vector3 before = Camera.main.transform.position;
        // With no card selected the drag leaves the camera still; with card 1 selected, a drag of
        // 3 in x moves the camera 3 the other way and lowers it.
        Player.Type("drag 45 50 48 53");
        Scene.Step(3);
        Assert.Equal(before, Camera.main.transform.position);
        Player.Type("card 1");
        Player.Type("drag 45 50 48 53");
        Scene.Step(4);
        Assert.Equal(before.x - 3f, Camera.main.transform.position.x, 3);
        Assert.True(Camera.main.transform.position.y < before.y);
    }
}
