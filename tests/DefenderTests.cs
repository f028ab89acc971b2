/*
 * Exercises a tower Defender against units built straight from the GameManager, and checks that
 * InitManager registers six named towers found in the scene. The first test drives the tower's
 * aiming, firing and death through frame steps, reading its private life bar by reflection. The
 * second sets the private m_haveTower flag by reflection before InitManager runs, then checks the
 * lists, the tags and the nearest enemy building.
 */
using System.Reflection;
using UnityEngine;
using Xunit;

public class DefenderTests
{
    [Fact]
    public void ATowerAimsAtTheWeakestInRangeFiresAndFallsToTheUnitsWeapons()
    {
        // The tables and the built-in host data are loaded before the first createCard, the same
        // order every test here that builds units by hand keeps.
        Scene.StartEmpty();
        CardData.init();
        android_api.getinstance().setAndroidData(unityPlatform.platform_getAndroidData());
        GameManager manager = GameManager.getInstance();
        manager.createCard(CardData.CardName.MUTI_FAR, 1, false, new Vector3(50f, 0f, 50f), "weapon_01");
        Card weak = manager.createCard(CardData.CardName.SINGLE_FAR, 1, false, new Vector3(45f, 0f, 50f), "weapon_01").GetComponent<Card>();
        Card away = manager.createCard(CardData.CardName.SINGLE_NEAR, 1, false, new Vector3(30f, 0f, 20f), "weapon_01").GetComponent<Card>();
        // The far unit gets 1 life and no speed, so it stays where it is; weak is the unit
        // expected to be within the tower's reach.
        away.m_life = 1f;
        away.m_speed = 0f;

        GameObject tower = new GameObject("building_Enemy_center");
        tower.transform.position = new Vector3(50f, 0f, 60f);
        tower.AddComponent<BoxCollider>().size = new Vector3(2f, 8f, 2f);
        Defender defender = tower.AddComponent<Defender>();
        defender.m_lifeBarObject = Resources.Load<GameObject>("card_obj/life_bar");
        manager.AddEnemy(tower);

        // The 0.5 s timer is started and stopped at once, then the interval becomes 5 s, so any
        // shot seen early would come from a stopped timer.
        defender.m_timer = 0.5f;
        defender.StartAttackActionTimer();
        defender.StopAttacActionTimer();
        defender.m_timer = 5f;
        // At 50 frames a second, as the 50 * N step counts throughout assume, one second passes
        // with no enemy weapon.
        Scene.Step(50);
        Assert.DoesNotContain(EngineLoop.sceneObjects, o => o.tag == "weaponEnemy");
        // After four seconds the tower faces the weak unit but has not fired; 60 more frames pass
        // its 5 s interval and a weaponEnemy object appears.
        Scene.Step(150);
        // The weak unit lies 5 left and 10 back: a heading of 206.6 degrees.
        Assert.Equal(206.6f, tower.transform.eulerAngles.y, 1);
        Assert.DoesNotContain(EngineLoop.sceneObjects, o => o.tag == "weaponEnemy");
        Scene.Step(60);
        Assert.Contains(EngineLoop.sceneObjects, o => o.tag == "weaponEnemy");

        // The loop checks, every frame for up to 30 seconds while the tower lives, that the bar's
        // x scale equals the life fraction: 300 of 1200 life gives 0.25.
        LifeBar bar = (LifeBar)typeof(Defender).GetField("m_bar", BindingFlags.Instance | BindingFlags.NonPublic).GetValue(defender);
        for (int i = 0; i < 50 * 30 && defender; i++)
        {
            Scene.Step(1);
            Assert.True(!defender || bar.transform.localScale.x == defender.m_life / defender.m_maxlife);
        }
        // Once the tower dies, its object and its life bar read as destroyed and the tower is gone
        // from the enemy list.
        Assert.False(defender);
        Assert.False(bar);
        Assert.DoesNotContain(tower, manager.GetEnemyLists());
    }

    [Fact]
    public void InitObjListsRegistersTheSixTowersWhenTheSceneHasThem()
    {
        Scene.StartEmpty();
        string[] mine = { "building_Me_Center", "building_Me_left", "building_Me_right" };
        string[] theirs = { "building_Enemy_center", "building_Enemy_left", "building_Enemy_right" };
        foreach (string name in mine)
        {
            new GameObject(name).AddComponent<Defender>().m_isEnemy = false;
        }
        foreach (string name in theirs)
        {
            new GameObject(name).AddComponent<Defender>();
        }
        GameManager manager = GameManager.getInstance();
        // Without this private flag set, InitManager is not expected to pick the towers up from
        // the scene.
        typeof(GameManager).GetField("m_haveTower", BindingFlags.Instance | BindingFlags.NonPublic).SetValue(manager, true);
        manager.InitManager();

        // Own and enemy towers head their lists in the order center, left, right, and each side
        // gets its own tag.
        Assert.Equal(mine, manager.GetOwnerLists().GetRange(0, 3).ConvertAll(o => o.name));
        Assert.Equal(theirs, manager.GetEnemyLists().GetRange(0, 3).ConvertAll(o => o.name));
        Assert.Equal("DefendMy", GameObject.Find("building_Me_left").tag);
        Assert.Equal("DefendEnemy", GameObject.Find("building_Enemy_right").tag);
        Assert.Equal("building_Enemy_center", manager.FindClosedEnemyBuildings(manager.GetOwnerLists()[0]).name);
    }
}
