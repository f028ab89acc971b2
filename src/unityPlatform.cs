/*
 * Talks to the Android activity through UnityPlayer.currentActivity. SetResult hands back an
 * integer result and quits, and platform_getAndroidData returns match data as a JSON string. On
 * other platforms SetResult just quits, and platform_getAndroidData builds sample data in code. It
 * serializes that data with LitJson as a PkData, the type android_api.setAndroidData parses. The
 * class and activity handles are kept in static fields but fetched again on each call.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using LitJson;

public class unityPlatform
{

    private static AndroidJavaClass jcUnityProxy;
    private static AndroidJavaObject activity;
    public static void SetResult(int i_result)
    {
        if (Application.platform == RuntimePlatform.Android)
        {
            jcUnityProxy = new AndroidJavaClass("com.unity3d.player.UnityPlayer");

            // If either lookup yields null, the method returns early and skips the asset unload
            // and Application.Quit below.
            if (jcUnityProxy == null)
                return;
            activity = jcUnityProxy.GetStatic<AndroidJavaObject>("currentActivity");

            if (activity == null)
                return;

            // The Java side must define a method named backWithResult that takes an int.
            // AndroidJavaObject.Call resolves it by name and argument type at run time.
            activity.Call("backWithResult", i_result);

            // Unused assets are released and a garbage collection is forced before
            // Application.Quit. The same three steps run in the non-Android branch.
            Resources.UnloadUnusedAssets();

            GC.Collect();
            Application.Quit();
        }
        else
        {
            Resources.UnloadUnusedAssets();

            GC.Collect();
            Application.Quit();
        }
    }

    public static string platform_getAndroidData()
    {

        if (Application.platform == RuntimePlatform.Android)
        {
            jcUnityProxy = new AndroidJavaClass("com.unity3d.player.UnityPlayer");

            if (jcUnityProxy == null)
                return null;
            activity = jcUnityProxy.GetStatic<AndroidJavaObject>("currentActivity");

            if (activity == null)
                return null;

            // Expects a Java method get_androiddata that returns a string. Whatever it returns,
            // including null, is passed straight back.
            string temp = activity.Call<string>("get_androiddata");

            return temp;
        }
        else
        {
            // Sample match for runs off Android: two players with four cards each, plus mute, text
            // and bonus values, with numbers stored as strings as PkData declares them.
            PkData pk_my = new PkData();
            pk_my.enemy = new PkPlayer();
            pk_my.me = new PkPlayer();
            pk_my.pktext = "测试启动文本信息";
            pk_my.mute = 1;
            pk_my.me.name = "我方";
            pk_my.enemy.name = "敌人";
            pk_my.enemy.myCards = new List<PkCard>();
            pk_my.me.myCards = new List<PkCard>();
            pk_my.enemy.critBonus = "3";
            pk_my.enemy.multiCritBonus = "2";
            pk_my.enemy.healPoint = "0.2";
            pk_my.enemy.multiHealPoints = "0.8";

          
            // Only the first two enemy cards set level, to 10 and 100; the rest keep the int
            // default of 0. In these samples targetNum and targetRange take only the values 0 or
            // 1.
            PkCard c = new PkCard();
            c.targetNum = 0;
            c.targetRange = 1;
            c.level = 10;
            c.name = "测试1";
            c.cd = "4.0";
            c.dmg = "100";
            c.hp = "1000000";
            c.hit = "0.8";
            c.id = "weapon_01";
            pk_my.enemy.myCards.Add(c);

            PkCard c1 = new PkCard();
            c1.name = "测试2";
            c1.targetNum = 0;
            c1.targetRange = 0;
            c1.level = 100;
            c1.cd = "3.0";
            c1.dmg = "100";
            c1.hp = "40000";
            c1.hit = "1.0";
            c1.id = "weapon_02";
            pk_my.enemy.myCards.Add(c1);

            PkCard c2 = new PkCard();
            c2.name = "测试3";
            c2.targetNum = 1;
            c2.targetRange = 0;
            c2.cd = "4.0";
            c2.dmg = "100";
            c2.hp = "100000";
            c2.hit = "1.0";
            c2.id = "weapon_03";
            pk_my.enemy.myCards.Add(c2);

            PkCard c3 = new PkCard();
            c3.name = "测试4";
            c3.targetNum = 1;
            c3.targetRange = 1;
            c3.cd = "5.0";
            c3.dmg = "100";
            c3.hp = "1000000";
            c3.hit = "0.8";
            c3.id = "weapon_04";
            pk_my.enemy.myCards.Add(c3);

            // Both sides share the same critBonus, multiCritBonus and healPoint values. They
            // differ only in multiHealPoints: 0.8 for the enemy and 0.4 here.
            pk_my.me.critBonus = "3";
            pk_my.me.multiCritBonus = "2";
            pk_my.me.healPoint = "0.2";
            pk_my.me.multiHealPoints = "0.4";

            PkCard c4 = new PkCard();
            c4.name = "测试5";
            c4.targetNum = 0;
            c4.targetRange = 1;
            c4.cd = "3.0";
            c4.dmg = "100";
            c4.hp = "1000";
            c4.hit = "1.0";
            c4.id = "weapon_05";
            pk_my.me.myCards.Add(c4);

            PkCard c5 = new PkCard();
            c5.name = "测试测试6";
            c5.targetNum = 0;
            c5.targetRange = 0;
            c5.cd = "4.0";
            c5.dmg = "100";
            c5.hp = "1000";
            c5.hit = "1.0";
            c5.id = "15";
            pk_my.me.myCards.Add(c5);

            PkCard c6 = new PkCard();
            c6.name = "测试测试测试7";
            c6.targetNum = 1;
            c6.targetRange = 0;
            c6.cd = "3.0";
            c6.dmg = "100";
            c6.hp = "40000";
            c6.hit = "1.0";
            c6.id = "weapon_06";
            pk_my.me.myCards.Add(c6);

            PkCard c7 = new PkCard();
            c7.name = "测试测试时测试测8";
            c7.targetNum = 1;
            c7.targetRange = 1;
            c7.cd = "5.0";
            c7.dmg = "100";
            c7.hp = "2300000";
            c7.hit = "0.8";
            c7.id = "weapon_08";
            pk_my.me.myCards.Add(c7);


            // LitJson writes the public fields of every object, including the nested player and
            // card lists, into one JSON string.
            return JsonMapper.ToJson(pk_my);

        }
    }
}
