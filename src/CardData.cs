/*
 * Loads card stat tables from JSON text assets under Resources/json into static fields with
 * LitJson, and maps a CardName to a display label. init must run before any of these static card
 * fields are read, because they stay null until it assigns them.
 */
using UnityEngine;
using LitJson;


public class CardData
{

    /// <summary>
    /// Values take default numbering from 0 in declaration order, so SINGLE_FAR is 0 and SKELETONS
    /// is 7.
    /// </summary>
    public enum CardName
    {
        SINGLE_FAR,
        SINGLE_NEAR,
        MUTI_NEAR,
        MUTI_FAR,
        GIANT,
        BOMBER,
        BABY_GRAGON,
        SKELETONS
    };

    public static royal_giant mGiant;
    public static skeletons mSkeletons;
    public static bomber mBomber;
    public static baby_dragon mDragon;
    //---------Json data-----------setuped---------
    public static democard mSingleFar;
    public static democard mSingleNear;
    public static democard mMutiNear;
    public static democard mMutiFar;
    public static void init()
    {
        // Each block does the same three steps: load the asset, read its text, then deserialize it
        // into the target type. If an asset is missing, Resources.Load returns null and the
        // as-cast gives null. Reading .text then throws, which stops init before the later fields
        // are set.
        TextAsset text;
        string json;
        text = Resources.Load("json/royal_giant") as TextAsset;
        json = text.text;
        mGiant = JsonMapper.ToObject<royal_giant>(json);

        text = Resources.Load("json/baby_dragon") as TextAsset;
        json = text.text;
        mDragon = JsonMapper.ToObject<baby_dragon>(json);

        text = Resources.Load("json/bomber") as TextAsset;
        json = text.text;
        mBomber = JsonMapper.ToObject<bomber>(json);

        text = Resources.Load("json/single_far") as TextAsset;
        json = text.text;
        mSingleFar = JsonMapper.ToObject<democard>(json);

        text = Resources.Load("json/single_near") as TextAsset;
        json = text.text;
        mSingleNear = JsonMapper.ToObject<democard>(json);

        text = Resources.Load("json/muti_near") as TextAsset;
        json = text.text;
        mMutiNear = JsonMapper.ToObject<democard>(json);

        text = Resources.Load("json/muti_far") as TextAsset;
        json = text.text;
        mMutiFar = JsonMapper.ToObject<democard>(json);
    }

    /// <summary>
    /// Each of the first four names gets its own fixed label, and the other four share one label. A
    /// value outside the enum, such as (CardName)8, falls through to an empty string.
    /// </summary>
    public static string getCardName(CardData.CardName name)
    {
        switch (name)
        {
            case CardName.SINGLE_FAR:
                return "单远";
            case CardName.SINGLE_NEAR:
                return "单近";
            case CardName.MUTI_NEAR:
                return "多近";
            case CardName.MUTI_FAR:
                return "多远";
            case CardData.CardName.GIANT:
            case CardData.CardName.BOMBER:
            case CardData.CardName.BABY_GRAGON:
            case CardData.CardName.SKELETONS:
                return "其他";
        }
        return string.Empty;
    }
}
