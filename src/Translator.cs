/*
 * Static helpers shared across the game: a translation lookup backed by per-language JSON tables
 * in Resources, plus global game values, logging, a network check and a random double. getLangMap
 * runs init while langMap is null, which selects zh_CN and loads its table; Translate looks
 * strings up in the table for curLang, returns the key itself when no entry exists, and in debug
 * mode counts each miss in noTransMap.
 */
using UnityEngine;
using LitJson;
using System.Collections.Generic;
using System;

/// <summary>
/// 公共函数集合
/// </summary>
public class Translator
{
    //翻译的对象
	public static Dictionary<string, string> zh_cn;
    public static Dictionary<string,Dictionary<string,string>> langMap;
    public static Dictionary<string, int> noTransMap;
    //调试开关
    public static bool _DEBUG = true;
	public static string curLang = "zh_cn";
    public static int life;
    public static int speed;
    public static bool mSuccess;
    public static bool exitgame;
    //翻译
	public static void init()
	{
		if(_DEBUG)
		{
			noTransMap = new Dictionary<string, int>();
		}
		langMap = new Dictionary<string, Dictionary<string, string>>();
		setLang("zh_CN");
		loadData("zh_CN");
	}
    //转储
	public static void dump()
	{
		if (_DEBUG)
		{
		}
	}
    //设置当前语言
	public static void setLang(string lang)
	{
		curLang = lang;
	}
    //获取当前语言的翻译表
	public static Dictionary<string, string> getLangMap()
	{
		if (langMap == null)
		{
			init();
		}
		// setLang only changes curLang; if no table was loaded under that exact, case-sensitive
		// key, this lookup throws KeyNotFoundException.
		return langMap[curLang];
	}
    //把source里第一个match替换为replacement
	public static string ReplaceFisrt(string source, string match, string replacement)
	{

		// Example: ReplaceFisrt("a-b-c", "-", "+") finds index 1 and returns "a+b-c"; an empty
		// match is found at 0, so the replacement goes in front.
		int index = source.IndexOf(match);

		if (index >= 0)
		{
			string result = source.Substring(0, index) + replacement + source.Substring(index + match.Length);
			return result;
        }
		return source;

	}
    //翻译
	public static string Translate(string format)
	{
		string result;


        //获取当前语言的翻译表
        Dictionary<string, string> map = getLangMap();
		if (map != null && map.ContainsKey(format))
		{
			result = map[format];

		}
		else
		{
			result = format;
    
			if (_DEBUG)
			{
				int count = 1;
				// Example: the first miss for "Start" adds it with count 1, and the second sets it
				// to 2.
				if (noTransMap.ContainsKey(format))
				{
					count = noTransMap[format] + 1;
					noTransMap[format] = count;
				}
				else
				{
					noTransMap.Add(format, count);
				}
			}
		}

        //返回翻译好的结果
        return result;
		
	}
    //通过Resources.Load加载预设的json文件来储存初始化的翻译库，并在添加（Add）翻译库里面的原格式跟现格式。
	public static void loadData(string lang)
	{
        //加载json文件里的配置数据
		TextAsset curLangText = Resources.Load("json/lang/"+lang) as TextAsset;
        //把翻译表作为value存到langMap里面
		zh_cn = JsonMapper.ToObject<Dictionary<string, string>>(curLangText.text);
        // Dictionary.Add throws for a language already loaded, so loadData runs once per language;
        // a missing TextAsset leaves curLangText null and .text throws, and zh_cn holds whichever
        // table was loaded last.
        langMap.Add(lang, zh_cn);
    }
    //字符串转换成float
    public static float StrToFloat(string FloatString)
    {
        if (FloatString != null)
        {
            float alnum;
            // TryParse uses the current culture's number format; null and unparsable text both
            // give 0, the same result as a real "0".
            if (float.TryParse(FloatString, out alnum))
            {
                return alnum;
            }

            return 0;

        }
        return 0;
    }

    //输出日志
    public static void Log(string info)
    {
        if (info == null)
            return;
        Debug.Log(info);

    }
    public static void setShipGame(int hull,int thrusters)
    {
        life = hull;
        speed = thrusters;
    }
    public static void setSuccess(bool r_success)
    {
        mSuccess = r_success;
    }
    public static bool getSuccess()
    {
        return (mSuccess);
    }
    /// <summary>
    /// 判断当前网络是否是可用的
    /// </summary>
    /// <returns></returns>
    public static bool isNetworkConnected()
    {
        // Any reachability other than NotReachable counts as connected; it says a route exists,
        // not that a server answers.
        if (Application.internetReachability == NetworkReachability.NotReachable)
        {
            return false;
        }
        return true;
    }
    // One generator for every call: new ones made close together would share a clock seed.
    private static System.Random random = new System.Random();
    public static double randnum()
    {
        double randomDouble = random.NextDouble();
        return randomDouble;
    }
}
