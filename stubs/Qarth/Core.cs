// Stand-in for the Qarth framework: a small working replacement written from the game's calls.
// Singletons, the log, the clock, random numbers and the number and time formats.
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Globalization;
using System.Numerics;
using System.Text;
using UnityEngine;

namespace Qarth
{
    public class TSingleton<T> where T : TSingleton<T>, new()
    {
        static T s_Instance;

        public static T S
        {
            get
            {
                if (s_Instance == null)
                {
                    s_Instance = new T();
                    Player.RegisterReset(() => s_Instance = null);
                }
                return s_Instance;
            }
        }
    }

    /// <summary>
    /// S is the instance in the scene, or a new object holding one.
    /// </summary>
    public class TMonoSingleton<T> : MonoBehaviour where T : TMonoSingleton<T>
    {
        static T s_Instance;

        public static T S
        {
            get
            {
                if (s_Instance == null)
                {
                    s_Instance = FindObjectOfType<T>() ?? new GameObject(typeof(T).Name).AddComponent<T>();
                }
                return s_Instance;
            }
        }
    }

    public static class Log
    {
        /// <summary>
        /// Every error logged since the process started, newest last.
        /// </summary>
        public static readonly List<string> errors = new List<string>();

        public static void i(string msg)
        {
            Console.WriteLine(msg);
        }

        public static void w(string msg)
        {
            Console.WriteLine("[W] " + msg);
        }

        public static void e(object msg)
        {
            errors.Add(msg.ToString());
            Console.WriteLine("[E] " + msg);
        }
    }

    public static class Helper
    {
        public static long GetCurrentTimeSecond()
        {
            return (long)Player.unixTime;
        }
    }

    public static class RandomHelper
    {
        static System.Random s_Random = new System.Random();

        public static int seed
        {
            set { s_Random = new System.Random(value); }
        }

        /// <summary>
        /// The upper bound is exclusive.
        /// </summary>
        public static int Range(int min, int max)
        {
            return max <= min ? min : s_Random.Next(min, max);
        }

        public static float Range(float min, float max)
        {
            return min + (float)s_Random.NextDouble() * (max - min);
        }
    }

    /// <summary>
    /// An int kept in memory as the game keeps it; here plainly.
    /// </summary>
    public struct EInt
    {
        int m_Value;

        public static implicit operator EInt(int value)
        {
            return new EInt { m_Value = value };
        }

        public static implicit operator int(EInt value)
        {
            return value.m_Value;
        }
    }

    public class AppConfig : TSingleton<AppConfig>
    {
        public bool dumpToFile;
        public bool isGuideActive;

        public void InitAppConfig()
        {
            dumpToFile = false;
            isGuideActive = false;
        }
    }

    public class TimeDebugger : TSingleton<TimeDebugger>
    {
        readonly Stopwatch m_Watch = new Stopwatch();
        readonly List<string> m_Records = new List<string>();
        string m_Name;

        public void Begin(string name)
        {
            m_Name = name;
            m_Watch.Restart();
        }

        public void End()
        {
            m_Watch.Stop();
            m_Records.Add(string.Format("[TimeDebugger] {0}: {1:0.###} ms", m_Name, m_Watch.Elapsed.TotalMilliseconds));
        }

        public void Dump()
        {
            foreach (string record in m_Records)
            {
                Log.i(record);
            }
            m_Records.Clear();
        }
    }

    public static class DateFormatHelper
    {
        /// <summary>
        /// The two largest units, two digits each: 299 seconds is "04:59", 3 hours 5 minutes is
        /// "03:05".
        /// </summary>
        public static string FormatMaxUnitTimeOutTwo(int second)
        {
            if (second < 0)
            {
                second = 0;
            }
            if (second >= 3600)
            {
                return string.Format("{0:00}:{1:00}", second / 3600, second % 3600 / 60);
            }
            return string.Format("{0:00}:{1:00}", second / 60, second % 60);
        }
    }

    public static class BigIntHelper
    {
        /// <summary>
        /// Groups the digits of a whole number with commas, groupSize digits a group.
        /// </summary>
        public static string Convert2CurrencyFormat(string number, int groupSize)
        {
            bool negative = number.StartsWith("-");
            string digits = negative ? number.Substring(1) : number;
            StringBuilder builder = new StringBuilder();
            for (int i = 0; i < digits.Length; i++)
            {
                if (i > 0 && (digits.Length - i) % groupSize == 0)
                {
                    builder.Append(',');
                }
                builder.Append(digits[i]);
            }
            return (negative ? "-" : string.Empty) + builder;
        }
    }

    public static class BigIntToShortHelper
    {
        static readonly string[] s_Units = { string.Empty, "K", "M", "B", "T", "aa", "ab", "ac", "ad" };

        /// <summary>
        /// Three significant digits and a unit a thousand apart: 999, 1.5K, 15.1K, 151K, 2.3M.
        /// </summary>
        public static string BigToShortString(this BigInteger value)
        {
            if (BigInteger.Abs(value) < 1000)
            {
                return value.ToString();
            }
            int unit = 0;
            BigInteger whole = value;
            while (BigInteger.Abs(whole) >= 1000 && unit < s_Units.Length - 1)
            {
                whole /= 1000;
                unit++;
            }
            double shown = (double)value / Math.Pow(1000, unit);
            double size = Math.Abs(shown);
            double scale = size < 10 ? 100 : size < 100 ? 10 : 1;
            return (Math.Truncate(shown * scale) / scale).ToString("0.##", CultureInfo.InvariantCulture) + s_Units[unit];
        }
    }

    public static class UIHelper
    {
        /// <summary>
        /// The host's taps on world objects never land on UI.
        /// </summary>
        public static bool IsPointOverGameObject()
        {
            return false;
        }
    }
}

namespace Qarth.Extension
{
    /// <summary>
    /// The namespace ShopPanel imports; it needs nothing from it.
    /// </summary>
    public static class ExtensionNamespace
    {
    }
}
