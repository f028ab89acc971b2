/*
 * Plays whole matches and checks the GameManager rules under them: how a match ends, hp scaling,
 * card costs, the elixir range, where card stats come from, target choice, damage and death, the
 * enemy's skill use, and the attack timer with its side slots. Several tests start the full scene
 * and step one frame so the units a side exist. The last test builds its own units on an empty
 * scene through Unit.
 */
using System.Collections.Generic;
using System.Reflection;
using UnityEngine;
using Xunit;

public class MatchTests
{
    static GameManager Manager
    {
        get { return GameManager.getInstance(); }
    }

    [Fact]
    public void TheTestMatchPlaysToItsEndAndShowsThatOutcomesBanner()
    {
        Scene.Start();
        Scene.Step(1);
        Assert.Equal(4, Manager.GetOwnerLists().Count);
        Assert.Equal(4, Manager.GetEnemyLists().Count);
        Assert.Equal("敌人 lv0", GameObject.Find("Eneny_Name").GetComponent<UnityEngine.UI.Text>().text);

        // Up to 600 seconds of frames run, and Scene.Step stops once the match quits. The side
        // with no units left decides whether success or fail is shown, and the timer label begins
        // with the time prefix.
        Scene.Step(50 * 600);

        Assert.True(EngineLoop.hasQuit);
        bool won = Manager.GetEnemyLists().Count == 0;
        Assert.True(won || Manager.GetOwnerLists().Count == 0);
        Transform canvas = GameObject.Find("Canvas").transform;
        Assert.Equal(won, canvas.FindChild("success").gameObject.activeInHierarchy);
        Assert.Equal(!won, canvas.FindChild("fail").gameObject.activeInHierarchy);
        Assert.StartsWith("时间：", canvas.FindChild("timer").GetComponentInChildren<UnityEngine.UI.Text>().text);
    }

    [Fact]
    public void HpIsScaledByTheSmallerOfTheLongestKillTimes()
    {
        Scene.Start();
        Scene.Step(1);
        // The longest kill times are 115000 s (mine) and 50000 s (the enemy's): 50000 / 180.
        Assert.Equal(50000f / 180f, Manager.calculate_adust_hp(), 3);
        // A listed hp of 2300000 divided by the factor of about 277.78 gives this unit a max life
        // of 8280.
        Card far = Manager.GetOwnerLists()[3].GetComponent<Card>();
        Assert.Equal(2300000f / (50000f / 180f), far.m_maxlife, 0);
    }

    [Fact]
    public void ValidCardNeedsTenTwelveTwelveAndFourteen()
    {
        Scene.Start();
        // From a full 20, taking 9 leaves 11: card 0 at 10 passes and card 1 at 12 fails. At 12,
        // card 2 passes and card 3 at 14 fails. At 14, card 3 passes, while indexes 4 and -1 are
        // refused.
        Manager.subShenghui(9f, true);
        Assert.True(Manager.validCard(0, true));
        Assert.False(Manager.validCard(1, true));
        Manager.addShenghui(1f, true);
        Assert.True(Manager.validCard(2, true));
        Assert.False(Manager.validCard(3, true));
        Manager.addShenghui(2f, true);
        Assert.True(Manager.validCard(3, true));
        Assert.False(Manager.validCard(4, true));
        Assert.False(Manager.validCard(-1, true));
    }

    [Fact]
    public void ElixirStaysWithinZeroAndTwenty()
    {
        Scene.Start();
        // Taking 50 stops at 0; 150 frames, three seconds, regain about 2; adding 50 to the enemy
        // stops at 20.
        Manager.subShenghui(50f, true);
        Assert.Equal(0f, Manager.getShenghui(true));
        Scene.Step(150);
        Assert.InRange(Manager.getShenghui(true), 1.9f, 2.1f);
        Manager.addShenghui(50f, false);
        Assert.Equal(20f, Manager.getShenghui(false));
    }

    [Fact]
    public void AHostCardWinsOverTheTableWhichServesTheKindsTheDeckLacks()
    {
        Scene.Start();
        CardData.init();
        // The lone host card, with targetNum 0 and targetRange 1, gives my SINGLE_FAR its life of
        // 777 and attack time of 2.5. My SINGLE_NEAR and the enemy's SINGLE_FAR, which no host
        // card covers, take the level 1 table values.
        android_api.getinstance().setAndroidData("{\"mute\":1,\"me\":{\"name\":\"a\",\"myCards\":[{\"name\":\"x\",\"hp\":\"777\",\"dmg\":\"9\",\"cd\":\"2.5\",\"targetNum\":0,\"targetRange\":1}]},"
            + "\"enemy\":{\"name\":\"b\",\"myCards\":[]}}");
        Assert.Equal(777, Manager.getLife(CardData.CardName.SINGLE_FAR, 1, false));
        Assert.Equal(2.5f, Manager.getAttacktime(CardData.CardName.SINGLE_FAR, 1, false));
        Assert.Equal(CardData.mSingleNear.levels[0].hitpoints, Manager.getLife(CardData.CardName.SINGLE_NEAR, 1, false));
        Assert.Equal(CardData.mSingleFar.levels[0].hitpoints, Manager.getLife(CardData.CardName.SINGLE_FAR, 1, true));
        Assert.Equal("test", Manager.getCardName(CardData.CardName.MUTI_FAR, 1, false));
    }

    [Fact]
    public void TargetsAreTheSameColumnFirstThenTheNearestInSightThenNone()
    {
        Scene.Start();
        Scene.Step(1);
        GameObject mine = Manager.GetOwnerLists()[0];
        List<GameObject> enemies = Manager.GetEnemyLists();
        // IsFirstEnemy returns an enemy with the unit's own x, and that enemy is also its current
        // target. FindClosedEnemy returns the nearest one, and none when the view is 1 or the
        // target type is Air.
        Assert.Equal(mine.transform.position.x, Manager.IsFirstEnemy(mine, "Ground", 60).transform.position.x);
        Assert.Equal(mine.transform.position.x, mine.GetComponent<Card>().m_currentTarget.transform.position.x);

        GameObject nearest = Manager.FindClosedEnemy(mine, "Ground", 60);
        foreach (GameObject e in enemies)
        {
            Assert.True(Vector3.Distance(mine.transform.position, nearest.transform.position) <= Vector3.Distance(mine.transform.position, e.transform.position));
        }
        Assert.Null(Manager.FindClosedEnemy(mine, "Ground", 1));
        Assert.Null(Manager.FindClosedEnemy(mine, "Air", 60));
    }

    [Fact]
    public void AMissLeavesLifeWholeAndAKillTakesTheUnitOffItsSide()
    {
        Scene.Start();
        Scene.Step(1);
        Card card = Manager.GetEnemyLists()[1].GetComponent<Card>();
        float life = card.m_life;
        // A hit chance of 0 misses and leaves life as it was. A sure hit of 50 returns false
        // because the unit lives. Damage equal to the life left returns true and drops the unit
        // from its list at once, and its object is gone after the next frame.
        Assert.False(card.SetDamage(50f, 0f, "sword"));
        Assert.Equal(life, card.m_life);
        Assert.False(card.SetDamage(50f, 1f, "shoot"));
        Assert.Equal(life - 50f, card.m_life);
        Assert.True(card.SetDamage(life, 1f, "sword"));
        Assert.DoesNotContain(card.gameObject, Manager.GetEnemyLists());
        Scene.Step(1);
        Assert.True(card == null);
    }

    [Fact]
    public void TheEnemyUsesASkillOnlyWhenItsElixirAllowsAndAUnitIsLeft()
    {
        Scene.Start();
        // With the enemy's elixir emptied no card is selected on the next frame; refilled, one is.
        // The rolls 0.1 and 0.3 then run SpawnDemoCard by reflection with no enemy unit left, and
        // neither call may throw.
        Manager.subShenghui(20f, false);
        Scene.Step(1);
        Assert.Equal(-1, Manager.GetSelectCardIndex(false));

        Manager.addShenghui(20f, false);
        Scene.Step(1);
        Assert.NotEqual(-1, Manager.GetSelectCardIndex(false));

        Manager.GetEnemyLists().Clear();
        Manager.addShenghui(20f, false);
        EnemySpawner spawner = GameObject.Find("EnemySpawner").GetComponent<EnemySpawner>();
        foreach (float roll in new[] { 0.1f, 0.3f })
        {
            typeof(EnemySpawner).GetField("rand_value", BindingFlags.NonPublic | BindingFlags.Static).SetValue(null, roll);
            typeof(EnemySpawner).GetMethod("SpawnDemoCard", BindingFlags.NonPublic | BindingFlags.Instance).Invoke(spawner, null);
        }
    }

    /// <summary>
    /// Builds a level 1 unit through createCard at height 0 and zeroes its speed, so it holds its
    /// place unless the test moves it.
    /// </summary>
    static Card Unit(CardData.CardName name, bool enemy, float x, float z)
    {
        Card card = Manager.createCard(name, 1, enemy, new Vector3(x, 0f, z), "weapon_01").GetComponent<Card>();
        card.m_speed = 0f;
        return card;
    }

    [Fact]
    public void AStoppedAttackTimerFiresNoMoreAndAChangedTargetFreesItsSide()
    {
        Scene.StartEmpty();
        CardData.init();
        android_api.getinstance().setAndroidData(unityPlatform.platform_getAndroidData());
        Card far = Unit(CardData.CardName.SINGLE_FAR, false, 40f, 40f);
        Card first = Unit(CardData.CardName.SINGLE_FAR, true, 50f, 60f);
        Card second = Unit(CardData.CardName.SINGLE_FAR, true, 40f, 60f);
        // A timer stopped right after starting must fire nothing over one full attack period plus
        // 5 frames.
        far.state = Card.State.ATTACK;
        far.StartAttackActionTimer();
        far.StopAttacActionTimer();
        Scene.Step((int)(far.m_attacktime * 50) + 5);
        Assert.DoesNotContain(EngineLoop.sceneObjects, o => o.tag == "weaponMy");

        // A unit shot dead before it ever attacked has no timer to stop; the kill still counts.
        Card gun = Unit(CardData.CardName.SINGLE_FAR, false, 30f, 40f);
        Card idle = Unit(CardData.CardName.SINGLE_NEAR, true, 30f, 50f);
        // gun always hits and may move; idle dies to one shot. After one period plus two seconds,
        // idle is gone and counts as gun's single kill.
        gun.m_hit = 1f;
        gun.m_speed = 2f;
        idle.m_life = 1f;
        Scene.Step((int)(gun.m_attacktime * 50) + 100);
        gun.StopAttacActionTimer();
        gun.m_speed = 0f;
        Assert.True(idle == null);
        Assert.Equal(1, gun.getKilledCount());

        Card near = Unit(CardData.CardName.SINGLE_NEAR, false, 50f, 40f);
        near.m_speed = 2f;
        Scene.Step(5);
        // direction_have_enemy is a private per-unit array. Once near closes in, slot 1 of first
        // holds it; swapping the two enemies' places makes second near's target and clears first's
        // slot 1.
        FieldInfo sides = typeof(Card).GetField("direction_have_enemy", BindingFlags.NonPublic | BindingFlags.Instance);
        Assert.Same(near.gameObject, ((GameObject[])sides.GetValue(first))[1]);
        first.transform.position = new Vector3(60f, 0f, 60f);
        second.transform.position = new Vector3(50f, 0f, 60f);
        Scene.Step(1);
        Assert.Same(second.gameObject, near.m_currentTarget);
        Assert.Null(((GameObject[])sides.GetValue(first))[1]);
    }
}
