/*
 * Checks the helper tables around a match: Translator's text map and small helpers, UserState's
 * saved collection, the card tables behind GameManager's stat getters, and the map-editing
 * components with their gizmo icons. The card table test empties both host card lists, so every
 * value comes from CardData, including the zeros and defaults given outside the table's range.
 */
using System.Collections.Generic;
using UnityEngine;
using Xunit;

public class TableTests
{
    [Fact]
    public void TheTranslatorsHelpersWork()
    {
        Translator.init();
        // Translate and getLangMap read the same map once init has run.
        Assert.Equal("开始", Translator.Translate("Start"));
        Assert.Equal("胜利", Translator.getLangMap()["Victory"]);
        // ReplaceFisrt swaps only the first match and returns the input unchanged when there is
        // none.
        Assert.Equal("a+b-c", Translator.ReplaceFisrt("a-b-c", "-", "+"));
        Assert.Equal("abc", Translator.ReplaceFisrt("abc", "-", "+"));
        Assert.Equal(2.5f, Translator.StrToFloat("2.5"));
        Translator.setShipGame(3, 4);
        Translator.setSuccess(true);
        Assert.Equal(3, Translator.life);
        Assert.Equal(4, Translator.speed);
        Assert.True(Translator.getSuccess());
        Assert.Equal(Application.internetReachability != NetworkReachability.NotReachable, Translator.isNetworkConnected());
        Assert.InRange(Translator.randnum(), 0.0, 1.0);
    }

    [Fact]
    public void AMissingTranslationIsCountedAndBadNumbersReadAsZero()
    {
        Translator.init();
        // An unknown key comes back as it is and is counted, so two calls give 2. Text that is no
        // number, and null, both read as 0.
        Assert.Equal("no such text", Translator.Translate("no such text"));
        Translator.Translate("no such text");
        Assert.Equal(2, Translator.noTransMap["no such text"]);
        Assert.Equal(0f, Translator.StrToFloat("abc"));
        Assert.Equal(0f, Translator.StrToFloat(null));
    }

    [Fact]
    public void TheCollectionLoadsCollectsRemovesAndSaves()
    {
        // The loaded state holds three cards in this order.
        UserState state = UserState.load();
        state.init();
        List<string> names = state.GetCollectLists().ConvertAll(c => c.cardname);
        Assert.Equal(new[] { "royal-giant", "baby-dragon", "bomber" }, names);

        // Collecting a card already held updates its level instead of adding a second entry, so
        // the count stays 3.
        state.CollectCard(new CardStatus { cardname = "bomber", level = 5 });
        Assert.Equal(5, state.GetCollectLists().Find(c => c.cardname == "bomber").level);
        Assert.Equal(3, state.GetCollectLists().Count);
        state.RemoveCard(new CardStatus { cardname = "royal-giant" });
        Assert.DoesNotContain(state.GetCollectLists(), c => c.cardname == "royal-giant");

        // save writes the list under the PlayerPrefs key key_st.
        state.save();
        Assert.Contains("\"bomber\"", PlayerPrefs.GetString("key_st"));
    }

    [Fact]
    public void TheTablesServeKindsWithNoHostCardAndTheirEdges()
    {
        Scene.StartEmpty();
        CardData.init();
        // With no host cards on either side, every getter below falls back to CardData.
        android_api.getinstance().setAndroidData("{\"mute\":1,\"me\":{\"myCards\":[]},\"enemy\":{\"myCards\":[]}}");
        GameManager manager = GameManager.getInstance();
        Assert.Equal("单远", CardData.getCardName(CardData.CardName.SINGLE_FAR));
        Assert.Equal("其他", CardData.getCardName(CardData.CardName.GIANT));
        Assert.Equal(string.Empty, CardData.getCardName((CardData.CardName)99));

        // GIANT's life rises from 1200 at level 1 to 2520 at level 12, while levels 0 and 13 fall
        // outside the table and give 0.
        Assert.Equal(1200, manager.getLife(CardData.CardName.GIANT, 1, false));
        Assert.Equal(2520, manager.getLife(CardData.CardName.GIANT, 12, false));
        Assert.Equal(2f, manager.getAttacktime(CardData.CardName.GIANT, 1, true));
        Assert.Equal(33, manager.getDamage(CardData.CardName.BABY_GRAGON, 1, false));
        Assert.Equal(1f, manager.getAttacktime(CardData.CardName.BABY_GRAGON, 1, false));
        Assert.Equal(2, manager.getSpeed(CardData.CardName.BOMBER, 1, false));
        Assert.Equal(15, manager.getRange(CardData.CardName.MUTI_FAR, 1, false));
        Assert.Equal(60, manager.getviewRange(CardData.CardName.SINGLE_NEAR, 1, false));
        Assert.Equal(4, manager.getCost(CardData.CardName.BABY_GRAGON, 1, false));
        Assert.Equal("Ground", manager.getTarget(CardData.CardName.SINGLE_NEAR, 1, false));
        Assert.Equal(0.8f, manager.gethit(CardData.CardName.SINGLE_FAR, 1, false));
        Assert.Equal("test", manager.getCardName(CardData.CardName.SINGLE_FAR, 1, false));
        Assert.Equal("Lv.1", manager.getCardLevel(CardData.CardName.SINGLE_FAR, 7, false));

        Assert.Equal(0, manager.getLife(CardData.CardName.GIANT, 0, false));
        Assert.Equal(0, manager.getCost(CardData.CardName.GIANT, 13, false));
        Assert.Equal(0, manager.getRange(CardData.CardName.GIANT, 0, false));
        // SKELETONS gives 0 life and a null target. An unknown kind number gets cost 2, view 10
        // and damage 1, and an empty name from CardData.
        Assert.Equal(0, manager.getLife(CardData.CardName.SKELETONS, 1, false));
        Assert.Null(manager.getTarget(CardData.CardName.SKELETONS, 1, false));
        Assert.Equal(2, manager.getCost((CardData.CardName)99, 1, false));
        Assert.Equal(10, manager.getviewRange((CardData.CardName)99, 1, false));
        Assert.Equal(1, manager.getDamage((CardData.CardName)99, 1, false));

        // LitJson fills golem_level and poison_level fields from JSON keys of the same names.
        Assert.Equal(5, LitJson.JsonMapper.ToObject<golem_level>("{\"damage_per_second\":5}").damage_per_second);
        Assert.Equal(6, LitJson.JsonMapper.ToObject<poison_level>("{\"crown_tower_damage\":6}").crown_tower_damage);
    }

    [Fact]
    public void TheMapToolsLinkNodesAndDrawTheirIcons()
    {
        Scene.StartEmpty();
        PathNode a = new GameObject("a").AddComponent<PathNode>();
        PathNode b = new GameObject("b").AddComponent<PathNode>();
        PathNode c = new GameObject("c").AddComponent<PathNode>();
        // SetNext sets the child's m_parent. Linking a new next replaces m_next and clears the old
        // child's parent.
        a.SetNext(b);
        Assert.Same(a, b.m_parent);
        a.SetNext(c);
        Assert.Same(c, a.m_next);
        Assert.Same(a, c.m_parent);
        Assert.Null(b.m_parent);

        GridNode grid = new GameObject("grid").AddComponent<GridNode>();
        grid.transform.position = new Vector3(1f, 2f, 3f);
        grid._mapData = new MapData { fieldtype = MapData.FieldTypeID.CanNotStand };
        // CanNotStand has the numeric value 1.
        Assert.Equal(1, (int)grid._mapData.fieldtype);

        new GameObject("spawner").AddComponent<EnemySpawner>();
        // One pass draws the grid icon at the node's position, a Node icon for each of the three
        // path nodes, and a spawner icon.
        EngineLoop.DrawGizmos();
        Assert.Contains(new KeyValuePair<Vector3, string>(new Vector3(1f, 2f, 3f), "gridnode.tif"), Gizmos.iconsDrawn);
        Assert.Equal(3, new List<KeyValuePair<Vector3, string>>(Gizmos.iconsDrawn).FindAll(i => i.Value == "Node.tif").Count);
        Assert.Contains(Gizmos.iconsDrawn, i => i.Value == "spawner.tif");
    }
}
