/*
 * Data types for a match description that arrives as JSON, plus one lazily created holder that
 * parses and keeps it. setAndroidData must be called before getAndroidPK, which returns null until
 * then. Each later call replaces the stored data.
 */
using System.Collections.Generic;
using UnityEngine;
using LitJson;
public class PkCard
{
    public string name;
    public string desc;
    public string id;
    /// <summary>
    /// hp, dmg, cd and hit arrive as strings, so readers must parse them into numbers.
    /// </summary>
    public string hp;
    public string dmg;
    public string cd;
    public string hit;
    public int targetNum;
    public int targetRange;
    public int level;
}

public class PkPlayer
{
    public string name;
    public string uid;
    public string critBonus;         //buff加成，单人
    public string multiCritBonus;    //buff多重加成
    public string healPoint;         //回血点
    public string multiHealPoints;   //多重回血
    public List<PkCard> myCards;
    public int level;
}

public class PkData
{
    public int mute;
    public string pktext;
    public PkPlayer me;
    public PkPlayer enemy;
}

public class android_api
{
    private PkData m_Pk;
    private static android_api api = null;
    public static android_api getinstance()
    {
        if (api == null)
        {
            api = new android_api();
        }
        return api;
    }
    public void setAndroidData(string temp)
    {
        m_Pk = JsonMapper.ToObject<PkData>(temp);
    }
    public PkData getAndroidPK()
    {
        return m_Pk;
    }
}
