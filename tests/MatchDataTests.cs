/*
 * Parses the built-in test match through android_api and checks the PkData it yields: four cards a
 * side, names and hit points kept as strings, targetNum as a number, and mute set to 1.
 */
using UnityEngine;
using Xunit;

public class MatchDataTests
{
    [Fact]
    public void TheBuiltInTestMatchParsesIntoFourCardsASide()
    {
        EngineLoop.LoadScene();
        android_api.getinstance().setAndroidData(unityPlatform.platform_getAndroidData());
        PkData pk = android_api.getinstance().getAndroidPK();

        Assert.Equal(4, pk.me.myCards.Count);
        Assert.Equal(4, pk.enemy.myCards.Count);
        Assert.Equal("测试1", pk.enemy.myCards[0].name);
        Assert.Equal("1000000", pk.enemy.myCards[0].hp);
        Assert.Equal("测试测试时测试测8", pk.me.myCards[3].name);
        Assert.Equal(1, pk.me.myCards[3].targetNum);
        Assert.Equal("0.4", pk.me.multiHealPoints);
        Assert.Equal(1, pk.mute);
    }
}
