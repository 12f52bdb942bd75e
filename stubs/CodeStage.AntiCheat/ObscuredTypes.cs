// Replacement for Anti-Cheat Toolkit's obscured types (CodeStage.AntiCheat.ObscuredTypes): each number
// is kept xor'ed with its own random key and acts as the number it holds. ObscuredPrefs keeps the
// game's save, obscured, in one file under Application.persistentDataPath that Save writes.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Text;
using UnityEngine;

namespace CodeStage.AntiCheat.ObscuredTypes
{
    public struct ObscuredInt : IFormattable
    {
        readonly int key, hidden;
        ObscuredInt(int value) { key = System.Random.Shared.Next(1, int.MaxValue); hidden = value ^ key; }
        public static implicit operator ObscuredInt(int value) => new ObscuredInt(value);
        public static implicit operator int(ObscuredInt o) => o.hidden ^ o.key;
        public static ObscuredInt operator ++(ObscuredInt o) => (int)o + 1;
        public static ObscuredInt operator --(ObscuredInt o) => (int)o - 1;
        public override string ToString() => ((int)this).ToString();
        public string ToString(string format) => ((int)this).ToString(format);
        public string ToString(string format, IFormatProvider provider) => ((int)this).ToString(format, provider);
    }

    public struct ObscuredLong : IFormattable
    {
        readonly long key, hidden;
        ObscuredLong(long value) { key = System.Random.Shared.NextInt64(1, long.MaxValue); hidden = value ^ key; }
        public static implicit operator ObscuredLong(long value) => new ObscuredLong(value);
        public static implicit operator long(ObscuredLong o) => o.hidden ^ o.key;
        public static ObscuredLong operator ++(ObscuredLong o) => (long)o + 1;
        public static ObscuredLong operator --(ObscuredLong o) => (long)o - 1;
        public override string ToString() => ((long)this).ToString();
        public string ToString(string format) => ((long)this).ToString(format);
        public string ToString(string format, IFormatProvider provider) => ((long)this).ToString(format, provider);
    }

    public struct ObscuredFloat : IFormattable
    {
        readonly int key, hidden;
        ObscuredFloat(float value) { key = System.Random.Shared.Next(1, int.MaxValue); hidden = BitConverter.SingleToInt32Bits(value) ^ key; }
        public static implicit operator ObscuredFloat(float value) => new ObscuredFloat(value);
        public static implicit operator float(ObscuredFloat o) => BitConverter.Int32BitsToSingle(o.hidden ^ o.key);
        public static ObscuredFloat operator ++(ObscuredFloat o) => (float)o + 1;
        public static ObscuredFloat operator --(ObscuredFloat o) => (float)o - 1;
        public override string ToString() => ((float)this).ToString();
        public string ToString(string format) => ((float)this).ToString(format);
        public string ToString(string format, IFormatProvider provider) => ((float)this).ToString(format, provider);
    }

    public struct ObscuredBool
    {
        readonly byte key, hidden;
        ObscuredBool(bool value) { key = (byte)System.Random.Shared.Next(1, 256); hidden = (byte)((value ? 1 : 0) ^ key); }
        public static implicit operator ObscuredBool(bool value) => new ObscuredBool(value);
        public static implicit operator bool(ObscuredBool o) => (o.hidden ^ o.key) != 0;
        public override string ToString() => ((bool)this).ToString();
    }

    public static class ObscuredPrefs
    {
        static readonly byte[] salt = Encoding.UTF8.GetBytes("DoveGame-ObscuredPrefs");
        static Dictionary<string, string> values = new Dictionary<string, string>();
        internal static string loadedFrom;

        static string file => Path.Combine(Application.persistentDataPath, "save.dat");

        static Dictionary<string, string> Values
        {
            get
            {
                if (loadedFrom == file) return values;
                values = new Dictionary<string, string>();
                loadedFrom = file;
                if (File.Exists(file))
                    foreach (var line in File.ReadAllLines(file))
                    {
                        var pair = Xor(Convert.FromBase64String(line)).Split('\t');
                        values[pair[0]] = pair[1];
                    }
                return values;
            }
        }

        static string Xor(byte[] bytes)
        {
            for (int i = 0; i < bytes.Length; i++) bytes[i] ^= salt[i % salt.Length];
            return Encoding.UTF8.GetString(bytes);
        }

        static string Get(string key) => Values.TryGetValue(key, out var v) ? v : null;
        static void Set(string key, IFormattable value) => Values[key] = value.ToString(null, CultureInfo.InvariantCulture);

        public static int GetInt(string key, int defaultValue = 0) => Get(key) is string v ? int.Parse(v, CultureInfo.InvariantCulture) : defaultValue;
        public static long GetLong(string key, long defaultValue = 0) => Get(key) is string v ? long.Parse(v, CultureInfo.InvariantCulture) : defaultValue;
        public static float GetFloat(string key, float defaultValue = 0f) => Get(key) is string v ? float.Parse(v, CultureInfo.InvariantCulture) : defaultValue;
        public static bool GetBool(string key, bool defaultValue = false) => Get(key) is string v ? v == "1" : defaultValue;
        public static Color32 GetColor(string key, Color32 defaultValue)
        {
            if (!(Get(key) is string v)) return defaultValue;
            var c = BitConverter.GetBytes(uint.Parse(v, CultureInfo.InvariantCulture));
            return new Color32(c[0], c[1], c[2], c[3]);
        }

        public static void SetInt(string key, int value) => Set(key, value);
        public static void SetLong(string key, long value) => Set(key, value);
        public static void SetFloat(string key, float value) => Set(key, value);
        public static void SetBool(string key, bool value) => Set(key, value ? 1 : 0);

        /// <summary>
        /// In this stub, keys set without a later Save are lost when the program ends. The
        /// library's ObscuredPrefs stores through Unity's PlayerPrefs, which Unity also writes to
        /// disk on quit.
        /// </summary>
        public static void Save()
        {
            var lines = new List<string>();
            foreach (var pair in Values)
            {
                var bytes = Encoding.UTF8.GetBytes(pair.Key + "\t" + pair.Value);
                Xor(bytes);
                lines.Add(Convert.ToBase64String(bytes));
            }
            Directory.CreateDirectory(Application.persistentDataPath);
            File.WriteAllLines(file, lines);
        }
    }
}
