/*
 * Middle-square pseudo-random generator: each step squares the seed, drops the first and last
 * third of its decimal digits and keeps the middle as both the result and the new seed. The Next
 * overloads each repeat that step and then reduce the value, and NextDouble and NextBytes build on
 * them, so every call advances the same seed.
 */
using UnityEngine;
using System;
using System.Globalization;

public class Rand
{

    private long seed;

    //初始化时间种子
    public Rand()
    {
        // The seed is the minute, second and millisecond written one after another without
        // padding; at 5 min, 7 s and 42 ms the text is "5742", so the seed is 5742.
        string CurrentCode = DateTime.Now.Minute.ToString();
        CurrentCode += DateTime.Now.Second.ToString();
        CurrentCode += DateTime.Now.Millisecond.ToString();
        seed = Int64.Parse(CurrentCode);
    }

    public Rand(long Value)
    {
        seed = Value;
    }

    //获取随机数
    public long Next()
    {
        // Example: seed 1234 squares to 1522756 (7 digits); Length is 2, so indices 2..4 are kept,
        // giving 227, which is also the next seed. A square under 3 digits is kept whole.
        long num = seed;
        num = num * num;
        string str1 = num.ToString();
        int Length = str1.Length / 3;
        string str2 = string.Empty;
        for (int index = Length; index < str1.Length - Length; ++index)
            str2 = str2 + str1[index];
        num = Int64.Parse(str2);
        seed = num;

        return num;
    }

    //获取左闭右开随机数
    public long Next(long Value)
    {
        if (Value < 0)
        {
            return -1;
        }

        long num = seed;
        num = num * num;
        string str1 = num.ToString();
        int Length = str1.Length / 3;
        string str2 = string.Empty;
        for (int index = Length; index < str1.Length - Length; ++index)
            str2 = str2 + str1[index];
        num = Int64.Parse(str2);
        seed = num;

        // With the example seed 1234 the step gives 227, so Next(100) returns 27; a negative Value
        // returns -1 without advancing the seed.
        return num % Value;
    }

    //获取区间随机数
    public long Next(long minValue, long maxValue)
    {
        if (minValue < 0 || maxValue < 0 || minValue > maxValue)
        {

            return -1;
        }

        long num = seed;
        num = num * num;
        string str1 = num.ToString();
        int Length = str1.Length / 3;
        string str2 = string.Empty;
        for (int index = Length; index < str1.Length - Length; ++index)
            str2 = str2 + str1[index];
        num = Int64.Parse(str2);
        seed = num;

        // Example: the step yields 227, so Next(10, 20) returns 227 % 10 + 10 = 17; results run
        // from minValue up to maxValue - 1.
        return num % (maxValue - minValue) + minValue;
    }


    //返回随机的double值
    public double NextDouble()
    {
        long currentRand = Next(0 , 100000);
        if(currentRand == 100000)
        {
            return 1;
        }
        // The drawn value is squared again and its middle digits become the fraction: 227 squares
        // to 51529, Length is 1, indices 1..3 are kept, giving 0.152.
        currentRand = currentRand * currentRand;
        string str1 = currentRand.ToString();
        int Length = str1.Length / 3;
        string str2 = "0.";
        for (int index = Length; index < str1.Length - Length; ++index)
            str2 = str2 + str1[index];

        // InvariantCulture makes "." the decimal separator whatever the device's locale.
        double Result = System.Double.Parse(str2, CultureInfo.InvariantCulture);
        return Result;
    }

    

    //生成长度和buffer长度一样的随机0-255之间的数字
    public void NextBytes(byte[] buffer)
    {
        long result = 0;
        // % 256 keeps each byte in 0..255; every byte is the middle-square of the previous value.
        result = Next() % 256;

        for (int index = 0; index < buffer.Length; ++index)
        {
            result = result * result;
            string str1 = result.ToString();
            int Length = str1.Length / 3;
            string str2 = string.Empty;
            for (int index2 = Length; index2 < str1.Length - Length; ++index2)
                str2 = str2 + str1[index2];
            result = Int64.Parse(str2);
            result = result % 256;

            buffer[index] = (byte)result;
        }
    }
}
