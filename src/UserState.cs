/*
 * Keeps the player's card collection in static state: a dictionary of collected cards keyed by
 * cardname, and the full card list read from the json/Cards resource. load returns a new UserState
 * and creates both, so it must run before init, which collects each card whose lockstatus is 0.
 * save writes the instance as JSON to PlayerPrefs under ST_KEY.
 */
using System.Collections.Generic;
using UnityEngine;
using LitJson;

public class UserState
{
    private static string PREF_NAME = "pref_st";
    private static string ST_KEY = "key_st";
    public static int gamelevel = 1;

    public static Dictionary<string, CardStatus> mListCollected;
    public static CardStatus[] allCards;

    public static UserState load()
    {
        UserState st = null;
        string str = PlayerPrefs.GetString(ST_KEY);
        if (str != null)
            st = JsonMapper.ToObject<UserState>(str);
        st = null;
        //init user
        if (st == null)
        {
            st = new UserState();
            mListCollected = new Dictionary<string, CardStatus>();
            TextAsset text = Resources.Load("json/Cards") as TextAsset;
            string json = text.text;
            allCards = JsonMapper.ToObject<CardStatus[]>(json);
        }

        return st;
    }
    public void init()
    {
        for (int i = 0; i < allCards.Length; i++)
        {
            if (allCards[i].lockstatus == 0)
            {
                CollectCard(allCards[i]);
            }

        }

    }
    public void save()
    {

        // LitJson writes the public static fields too, so the collection is part of the saved
        // string; load does not read it back.
        string str = JsonMapper.ToJson(this);
        Debug.Log("savestr =" + str);
        // PlayerPrefs keeps this value in memory until PlayerPrefs.Save runs or the application
        // quits normally.
        PlayerPrefs.SetString(ST_KEY, str);
    }

    //universal operation
    //------------------------ collect--------------------------------
    public void CollectCard(CardStatus mStatus)
    {
        // Until load has created the dictionary, CollectCard and RemoveCard do nothing. A card
        // already stored under the same cardname is replaced, so one name never holds two entries.
        if (mListCollected != null)
        {
            if (!mListCollected.ContainsKey(mStatus.cardname))
                mListCollected.Add(mStatus.cardname, mStatus);
            else
            {
                mListCollected.Remove(mStatus.cardname);
                mListCollected.Add(mStatus.cardname, mStatus);
            }

        }
    }
    public void RemoveCard(CardStatus mStatus)
    {
        if (mListCollected != null)
        {
            if (mListCollected.ContainsKey(mStatus.cardname))
            {
                mListCollected.Remove(mStatus.cardname);
            }
        }

    }


    /// <summary>
    /// Returns null before load. After load it returns a new list holding the stored CardStatus
    /// objects in the dictionary's enumeration order, which Dictionary does not guarantee.
    /// </summary>
    public List<CardStatus> GetCollectLists()
    {
        if (mListCollected == null)
            return null;
        List<CardStatus> mList = new List<CardStatus>();


        foreach (KeyValuePair<string, CardStatus> s in mListCollected)
        {
            mList.Add(s.Value);
        }
        return mList;
    }

}
