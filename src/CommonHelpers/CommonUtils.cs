/*
 * Collects static helpers that turn loosely typed input into usable values without throwing:
 * strings and objects become numbers, booleans and dates with a caller-supplied fallback. Hex text
 * with a 0x, &H or &h prefix is detected by one regex and parsed with NumberStyles.HexNumber. Most
 * object converters pass through SafeToString, then SafeTrim, then a SafeConvertStringTo method,
 * then a HexTo method when the text carries a prefix, so changing one step changes every overload
 * above it. Alongside these sit null-tolerant string, array and list utilities, path and file
 * operations built on FileInfo, Directory and File, reflection and expression helpers, XML
 * serialization, and a 36-symbol ID generator that supplies temporary names for case-only renames.
 * The only shared state is the static patterns and ID constants, which nothing here reassigns, so
 * no method keeps data between calls.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using System.IO;
using System.Security.Cryptography.X509Certificates;
using System.Text.RegularExpressions;
using System.Reflection;
using System.Resources;
using System.Threading;
using System.Linq.Expressions;
using Microsoft.VisualBasic;
using System.Globalization;
using System.Xml;
using System.Xml.Serialization;
using System.Runtime.InteropServices;

namespace CommonHelpers
{
    /// <summary>
    /// 共通部品クラス
    /// </summary>
    public static class CommonUtils
    {
        //++++++++++++++++++++++++++++//
        //++ 変数                    ++//
        //++++++++++++++++++++++++++++//
        #region "変数"

        #region "Stringを数値に変換するための正規表現"

        /// <summary>
        /// Hexかどうかを調べるための正規表現式
        /// </summary>
        private static Regex m_hexPatternRegex = new Regex("^((0x|&H|&h)[0-9a-fA-F]+[.]?[0-9a-fA-F]*)$");

        /// <summary>
        /// 認識可能なHexの書式
        /// </summary>
        private static readonly Tuple<string, Func<string, bool>>[] m_hexPatterns = new Tuple<string, Func<string, bool>>[]
        {
            // 数値書式文字列, 数値書式としてマッチするか調べるデリゲート
            new Tuple<string, Func<string, bool>>("0x{0}",  x => (x != null) && x.StartsWith("0x")),
            new Tuple<string, Func<string, bool>>("&H{0}",  x => (x != null) && x.StartsWith("&H")),
            new Tuple<string, Func<string, bool>>("&h{0}",  x => (x != null) && x.StartsWith("&h")),
        };

        #endregion

        #region "バイト数/文字列フォーマット変換用正規表現"

        /// <summary>
        /// Accepts only a run of decimal digits followed directly by an upper-case unit B, KB, MB
        /// or GB, with nothing before or after. Group 1 is the number and group 2 the unit, and
        /// GetSizeFromSizeFormat reads both; "10 kb" and "1.5MB" do not match.
        /// </summary>
        private static Regex m_fileFormat = new Regex("^([0-9]+)(B|KB|MB|GB)$");

        #endregion

        #region "ID生成用IDフォーマット"

        // 自動生成されるIDのフォーマット文字列
        private const string ENCODE_STRING = "0123456789ABCDEFGHIJKLMNOPQRSTUVWXYZ";
        // UInt64.MaxValueを表すのに必要な文字数
        private static readonly int ID_LENGTH = (int)Math.Ceiling(Math.Log(UInt64.MaxValue, ENCODE_STRING.Length));

        #endregion

        #endregion

        //++++++++++++++++++++++++//
        //++ 変数↑             ++//
        //++++++++++++++++++++++++//
        //++++++++++++++++++++++++//
        //++ 変換               ++//
        //++++++++++++++++++++++++//
        #region "変換"

        #region "バイト配列をIntの列挙型に変換する"

        public static IEnumerable<int> ByteArrayToEnumerableInt(byte[] src)
        {
            // Reads the buffer in 4-byte steps, each converted by BitConverter in the machine's
            // byte order. The source must not be null, and because this is an iterator nothing
            // runs until the caller enumerates the result.
            for (int i = 0; i < src.Count(); i += 4)
            {
                // Drops trailing bytes that cannot fill a whole int: a 10-byte buffer yields 2
                // values and its last 2 bytes are ignored.
                if (src.Count() - i < 4)
                    break;
                yield return BitConverter.ToInt32(src, i);
            }
        }

        #endregion

        #region "Intの配列をバイトの列挙型に変換する"

        /// <summary>
        /// Inverse of ByteArrayToEnumerableInt: each int becomes 4 bytes in machine byte order, so
        /// {1} gives 01 00 00 00 on a little-endian machine. SelectMany is deferred, so the bytes
        /// are produced only as the caller enumerates.
        /// </summary>
        public static IEnumerable<byte> IntArrayToEnumerableByte(int[] src)
        {
            return src.SelectMany(x => BitConverter.GetBytes(x));
        }

        #endregion

        #endregion

        //++++++++++++++++++++++//
        //++ 変換↑           ++//
        //++++++++++++++++++++++//
        //++++++++++++++++++++++++++//
        //++ 安全Split             ++//
        //++++++++++++++++++++++++++//
        #region "安全Split"

        #region "最初だけ取る"

        public static string SafeSplitAndGetFirst(string input, int count, params char[] c)
        {
            // The count is passed to string.Split, which caps the number of pieces so that the
            // last piece keeps the rest: "a,b,c" with ',' and count 2 splits into "a" and "b,c",
            // giving "a". Null input gives null through the null-conditional.
            return SafeSplit(input, count, c)?.FirstOrDefault();
        }

        /// <summary>
        /// Without a count every separator splits; when no separator chars are given at all,
        /// string.Split treats white space as the separator.
        /// </summary>
        public static string SafeSplitAndGetFirst(string input, params char[] c)
        {
            return SafeSplit(input, c)?.FirstOrDefault();
        }

        #endregion

        #region "最初だけ取ってintで返す"

        /// <summary>
        /// Chains the split with SafeToInt, so a missing piece (null input or count 0) and an
        /// unparsable piece both come back as 0. "0x1F,x" split on ',' gives 31, because SafeToInt
        /// recognises the hex prefix.
        /// </summary>
        public static int SafeSplitAndGetFirstAsInt(string input, int count, params char[] c)
        {
            return SafeToInt(CommonUtils.SafeSplitAndGetFirst(input, count, c), 0);
        }

        public static int SafeSplitAndGetFirstAsInt(string input, params char[] c)
        {
            return SafeToInt(CommonUtils.SafeSplitAndGetFirst(input, c), 0);
        }

        #endregion

        #region "最後だけ取る"

        /// <summary>
        /// With a count, the last piece holds everything after the (count-1)th separator: "a,b,c"
        /// with count 2 returns "b,c", not "c".
        /// </summary>
        public static string SafeSplitAndGetLast(string input, int count, params char[] c)
        {
            return SafeSplit(input, count, c)?.LastOrDefault();
        }

        /// <summary>
        /// Returns the text after the final separator, or the whole string when no separator
        /// occurs.
        /// </summary>
        public static string SafeSplitAndGetLast(string input, params char[] c)
        {
            return SafeSplit(input, c)?.LastOrDefault();
        }

        #endregion

        #region "最後だけ取ってintで返す"

        /// <summary>
        /// The last piece may still contain separators when count limits the split: "1,2,3" with
        /// count 2 gives "2,3". int.TryParse rejects that text, so the result is the fallback 0.
        /// </summary>
        public static int SafeSplitAndGetLastAsInt(string input, int count, params char[] c)
        {
            return SafeToInt(CommonUtils.SafeSplitAndGetLast(input, count, c), 0);
        }

        public static int SafeSplitAndGetLastAsInt(string input, params char[] c)
        {
            return SafeToInt(CommonUtils.SafeSplitAndGetLast(input, c), 0);
        }

        #endregion

        #endregion

        //++++++++++++++++++++++++++//
        //++ 安全Split↑          ++//
        //++++++++++++++++++++++++++//
        //++++++++++++++++++++++++//
        //++ 大小比較           ++//
        //++++++++++++++++++++++++//
        #region "大小比較"

        #region "リストかどうかを判定する"

        /// <summary>
        /// objが列挙型かどうかを判定する。ただし、stringはstringAsArrayに従って扱う
        /// </summary>
        /// <param name="obj">列挙型かどうかを判定する対象のオブジェクト</param>
        /// <param name="stringAsArray">文字列を配列とみなすかどうかのフラグ</param>
        /// <returns>objが列挙型かどうか</returns>
        public static bool IsIEnumerable(object obj, bool stringAsArray = false)
        {
            // Strings implement IEnumerable over their chars, so they are separated out and
            // decided by the flag alone. Every other IEnumerable, including arrays, lists and
            // dictionaries, counts as a list.
            if (obj is IEnumerable)
            {
                if (obj is String)
                {
                    if (stringAsArray)
                        return true;
                    else
                        return false;
                }
                else
                {
                    return true;
                }
            }

            // Null and any non-enumerable object, such as a boxed int, end up here.
            return false;
        }

        #endregion

        #region "単体オブジェクトをリストに変換する"

        /// <summary>配列要素をリストに追加する(nullはnullのまま返す)
        /// 入力された値がIEnumerableなオブジェクトならそのジェネリックリストにして返す
        /// 入力された値がnullならnullを返す。
        /// 入力された値がIEnumerableじゃないならそのオブジェクトをジェネリックリストにして返す
        /// 文字列はIEnumerableとして扱わない
        /// </summary>
        /// <param name="input">入力</param>
        /// <returns></returns>
        public static List<object> ObjectToObjectList(object input)
        {
            // inputがnullならnullを返す。
            if (input == null)
                return null;

            // A fresh list is built on each call, so the caller may modify it without touching the
            // input.
            List<object> outputList = new List<object>();

            // 配列なら要素を展開する
            if ((input is String == false) && IsIEnumerable(input))
            {
                // Elements are copied in enumeration order. A dictionary therefore contributes its
                // KeyValuePair entries, and null elements are kept as null entries.
                foreach (var elem in (IEnumerable)input)
                {
                    // 配列の一要素をリストに追加する
                    outputList.Add(elem);
                }
            }
            else
            {
                // inputがIEnumerableでない時は、inputをそのまま追加する
                outputList.Add(input);
            }

            return outputList;
        }

        #endregion

        #region "汎用objectを各データ型に変換する関数群"

        #region "string系列→数値型に変換する"

        /// <summary>
        /// 文字列を小数に変換する
        /// </summary>
        /// <param name="input">文字列</param>
        /// <param name="defaultValue">変換失敗時のデフォルト値</param>
        /// <returns>変換された値</returns>
        public static decimal SafeConvertStringToDecimal(string input, decimal defaultValue = 0)
        {
            // Trimming first lets text like "  0x1F " reach the anchored hex regex; untrimmed, the
            // prefix check would fail.
            input = SafeTrim(input);
            decimal outputValue;

            // Prefixed input takes the hex path, which splits at a dot into whole and fraction
            // parts, so "0x1.8" gives 1.5. Other text goes to decimal.TryParse with the current
            // culture, so the decimal separator depends on the thread's culture.
            if (ContainsHexKeyword(input))
                outputValue = HexToDecimal(input);
            else if (decimal.TryParse(input, out outputValue) == false)
                outputValue = defaultValue;

            return outputValue;
        }

        /// <summary>
        /// 文字列を小数に変換する
        /// </summary>
        /// <param name="input">文字列</param>
        /// <param name="defaultValue">変換失敗時のデフォルト値</param>
        /// <returns>変換された値</returns>
        public static double SafeConvertStringToDouble(string input, double defaultValue = 0)
        {
            input = SafeTrim(input);
            double outputValue;

            // As in the decimal converter, prefixed text is read as whole and fractional hex
            // digits: "&H2.4" gives 2 + 4/16 = 2.25.
            if (ContainsHexKeyword(input))
                outputValue = HexToDouble(input, 0);
            else if (double.TryParse(input, out outputValue) == false)
                outputValue = defaultValue;

            return outputValue;
        }

        /// <summary>
        /// 文字列を小数に変換する
        /// </summary>
        /// <param name="input">文字列</param>
        /// <param name="defaultValue">変換失敗時のデフォルト値</param>
        /// <returns>変換された値</returns>
        public static float SafeConvertStringToFloat(string input, float defaultValue = 0)
        {
            input = SafeTrim(input);
            float outputValue;

            // Same routing as the double converter: "0xA" gives 10.0f, and "3.5" goes through
            // float.TryParse in the current culture.
            if (ContainsHexKeyword(input))
                outputValue = HexToFloat(input, 0);
            else if (float.TryParse(input, out outputValue) == false)
                outputValue = defaultValue;

            return outputValue;
        }

        /// <summary>
        /// 文字列を整数に変換する
        /// </summary>
        /// <param name="input">文字列</param>
        /// <param name="defaultValue">変換失敗時のデフォルト値</param>
        /// <returns>変換された値</returns>
        public static int SafeConvertStringToInt(string input, int defaultValue = 0)
        {
            // Parsing order is hex prefix, then signed int, then unsigned int reinterpreted as
            // int. The uint fallback lets full-range unsigned text through: "4294967295" fails
            // int.TryParse, succeeds as uint and casts, in the default unchecked context, to -1.
            input = SafeTrim(input);
            int outputValue;

            // For hex text the caller's default is passed on, so an out-of-range value such as
            // "0x1FFFFFFFF" returns defaultValue. "0xFFFFFFFF" is accepted by the hex parser as
            // the two's-complement -1.
            if (ContainsHexKeyword(input))
                outputValue = HexToInt(input, defaultValue);
            else if (int.TryParse(input, out outputValue) == false)
            {
                uint tmp;
                if (uint.TryParse(input, out tmp))
                    outputValue = (int)tmp;
                else
                    outputValue = defaultValue;
            }

            return outputValue;
        }

        /// <summary>
        /// 文字列をlongに変換する。
        /// </summary>
        /// <param name="input">文字列</param>
        /// <param name="defaultValue">変換失敗時のデフォルト値</param>
        /// <returns>変換された値</returns>
        public static long SafeConvertStringToInt64(string input, long defaultValue = 0)
        {
            input = SafeTrim(input);
            long outputValue;

            // Mirrors the int converter one size up: "18446744073709551615" fails long.TryParse,
            // parses as ulong and becomes -1 after the cast.
            if (ContainsHexKeyword(input))
                outputValue = HexToInt64(input, defaultValue);
            else if (long.TryParse(input, out outputValue) == false)
            {
                ulong tmp;
                if (ulong.TryParse(input, out tmp))
                    outputValue = (long)tmp;
                else
                    outputValue = defaultValue;
            }

            return outputValue;
        }

        /// <summary>
        /// 文字列をuintに変換する。
        /// </summary>
        /// <param name="input">文字列</param>
        /// <param name="defaultValue">変換失敗時のデフォルト値</param>
        /// <returns>変換された値</returns>
        public static uint SafeConvertStringToUInt(string input, uint defaultValue = 0)
        {
            input = SafeTrim(input);
            uint outputValue;

            // Here the fallback runs the other way, unsigned first and then signed. "-1" therefore
            // becomes 4294967295 after the cast instead of falling to the default.
            if (ContainsHexKeyword(input))
                outputValue = HexToUInt(input, defaultValue);
            else if (uint.TryParse(input, out outputValue) == false)
            {
                int tmp;
                if (int.TryParse(input, out tmp))
                    outputValue = (uint)tmp;
                else
                    outputValue = defaultValue;
            }

            return outputValue;
        }

        /// <summary>
        /// 文字列をulongに変換する。
        /// </summary>
        /// <param name="input">文字列</param>
        /// <param name="defaultValue">変換失敗時のデフォルト値</param>
        /// <returns>変換された値</returns>
        public static ulong SafeConvertStringToUInt64(string input, ulong defaultValue = 0)
        {
            input = SafeTrim(input);
            ulong outputValue;

            // Same pattern as the uint converter: "-2" parses only as long and is reinterpreted as
            // 18446744073709551614.
            if (ContainsHexKeyword(input))
                outputValue = HexToUInt64(input, defaultValue);
            else if (ulong.TryParse(input, out outputValue) == false)
            {
                long tmp;
                if (long.TryParse(input, out tmp))
                    outputValue = (ulong)tmp;
                else
                    outputValue = defaultValue;
            }

            return outputValue;
        }

        /// <summary>
        /// 文字列をShortに変換する
        /// </summary>
        /// <param name="input">文字列</param>
        /// <param name="defaultValue">変換失敗時のデフォルト値</param>
        /// <returns>変換された値</returns>
        public static short SafeConvertStringToShort(string input, short defaultValue = 0)
        {
            input = SafeTrim(input);
            short outputValue;

            // Signed then unsigned: "65535" is out of range for short, parses as ushort and is
            // cast to -1. "70000" fits neither type and yields defaultValue.
            if (ContainsHexKeyword(input))
                outputValue = HexToShort(input, defaultValue);
            else if (short.TryParse(input, out outputValue) == false)
            {
                ushort tmp;
                if (ushort.TryParse(input, out tmp))
                    outputValue = (short)tmp;
                else
                    outputValue = defaultValue;
            }

            return outputValue;
        }

        /// <summary>
        /// 文字列をUShortに変換する
        /// </summary>
        /// <param name="input">文字列</param>
        /// <param name="defaultValue">変換失敗時のデフォルト値</param>
        /// <returns>変換された値</returns>
        public static ushort SafeConvertStringToUShort(string input, ushort defaultValue = 0)
        {
            input = SafeTrim(input);
            ushort outputValue;

            // Unsigned then signed: "-1" parses only as short and becomes 65535.
            if (ContainsHexKeyword(input))
                outputValue = HexToUShort(input, defaultValue);
            else if (ushort.TryParse(input, out outputValue) == false)
            {
                short tmp;
                if (short.TryParse(input, out tmp))
                    outputValue = (ushort)tmp;
                else
                    outputValue = defaultValue;
            }

            return outputValue;
        }

        /// <summary>
        /// 文字列をByteに変換する
        /// </summary>
        /// <param name="input">文字列</param>
        /// <param name="defaultValue">変換失敗時のデフォルト値</param>
        /// <returns>変換された値</returns>
        public static byte SafeConvertStringToByte(string input, byte defaultValue = 0)
        {
            input = SafeTrim(input);
            byte outputValue;

            // Unsigned then signed: "-1" parses as sbyte and becomes 255. "256" fits neither type
            // and yields defaultValue.
            if (ContainsHexKeyword(input))
                outputValue = HexToByte(input, defaultValue);
            else if (byte.TryParse(input, out outputValue) == false)
            {
                sbyte tmp;
                if (sbyte.TryParse(input, out tmp))
                    outputValue = (byte)tmp;
                else
                    outputValue = defaultValue;
            }

            return outputValue;
        }

        /// <summary>
        /// 文字列をSByteに変換する
        /// </summary>
        /// <param name="input">文字列</param>
        /// <param name="defaultValue">変換失敗時のデフォルト値</param>
        /// <returns>変換された値</returns>
        public static sbyte SafeConvertStringToSByte(string input, sbyte defaultValue = 0)
        {
            input = SafeTrim(input);
            sbyte outputValue;

            // Signed then unsigned: "200" parses only as byte and becomes -56.
            if (ContainsHexKeyword(input))
                outputValue = HexToSByte(input, defaultValue);
            else if (sbyte.TryParse(input, out outputValue) == false)
            {
                byte tmp;
                if (byte.TryParse(input, out tmp))
                    outputValue = (sbyte)tmp;
                else
                    outputValue = defaultValue;
            }

            return outputValue;
        }

        /// <summary>
        /// 文字列をDateTimeに変換する
        /// </summary>
        /// <param name="input">文字列</param>
        /// <param name="defaultValue">変換失敗時のデフォルト値</param>
        /// <returns>変換された値</returns>
        public static DateTime SafeConvertStringToDateTime(string input, DateTime defaultValue)
        {
            DateTime outputValue;

            // Unlike the numeric converters the input is not trimmed and there is no hex path.
            // DateTime.TryParse uses the current culture, and null or unparsable text gives
            // defaultValue.
            if (DateTime.TryParse(input, out outputValue) == false)
                outputValue = defaultValue;

            return outputValue;
        }

        #endregion

        #region "汎用objectを文字列に変換する関数群"

        /// <summary>
        /// オブジェクトを文字列に変換する
        /// </summary>
        /// <param name="obj">オブジェクト</param>
        /// <param name="defaultValue">変換失敗時のデフォルト値</param>
        /// <returns>文字列</returns>
        public static string SafeToString(object obj, string defaultValue = null)
        {
            // Starting from defaultValue covers both a null obj and a ToString override that
            // throws. A ToString that returns null comes back as null, not as the default.
            string v = defaultValue;

            if (obj != null)
            {
                try
                {
                    v = obj.ToString();
                }
                catch
                {
                    v = defaultValue;
                }
            }
            return v;
        }

        #endregion

        #region "汎用objectをbool型に変換する関数郡"

        /// <summary>
        /// BoolあるいはIntを、boolに変換する
        /// </summary>
        /// <param name="obj">入力</param>
        /// <returns>boolに変換された値</returns>
        public static bool SafeToBool(object obj)
        {
            // Binds to the object overload of CBool, which accepts bool, int, strings, and
            // anything whose text parses as either; null gives false.
            return CBool(obj);
        }

        #endregion

        #region "汎用objectをint型に変換する関数郡"

        /// <summary>
        /// オブジェクトをintに変換する
        /// </summary>
        /// <param name="obj"></param>
        /// <param name="defaultValue"></param>
        /// <returns></returns>
        public static int SafeToInt(object obj, int defaultValue = 0)
        {
            // Goes through text, so a boxed long 5, a double 7 (text "7") and the string "0x10"
            // all convert. A double 7.5 gives "7.5", which fails both int and uint parsing and
            // returns defaultValue.
            return SafeConvertStringToInt(SafeToString(obj), defaultValue);
        }

        /// <summary>
        /// オブジェクトをint?に変換する
        /// </summary>
        /// <param name="obj">オブジェクト</param>
        /// <returns>変換結果</returns>
        public static int? SafeToIntQ(object obj)
        {
            // Returns null when the object cannot be read as an int.
            return SafeToIntQ(obj, null);
        }

        /// <summary>
        /// オブジェクトをint?に変換する
        /// </summary>
        /// <param name="obj">オブジェクト</param>
        /// <param name="defaultValue">変換失敗時のデフォルト値</param>
        /// <returns>変換結果</returns>
        public static int? SafeToIntQ(object obj, int? defaultValue)
        {
            // オブジェクトを文字列に
            var str = SafeTrim(SafeToString(obj));

            // Hex text is handled first so that "0xFF" yields 255 instead of failing int.TryParse;
            // a hex value that overflows returns defaultValue.
            if (ContainsHexKeyword(str))
                return HexToIntQ(str, defaultValue);

            // 文字をintにキャスト
            int v;
            // Unlike SafeConvertStringToInt there is no unsigned fallback, so "4294967295" yields
            // defaultValue here rather than -1. A null obj gives null text, which TryParse
            // rejects.
            if (int.TryParse(str, out v) == false)
                return defaultValue;

            return v;
        }

        #region "文字列変換関連"

        /// <summary>
        /// 文字列を真偽値に変換する
        /// </summary>
        /// <param name="input">文字列 </param>
        /// <returns>結果</returns>
        public static bool SafeConvertStringToBool(string input, bool defaultValue = false)
        {
            bool result;

            // Boolean.TryParse accepts "True" or "false" in any case, with surrounding white
            // space, but not "1" or "yes"; CBool is the variant that also accepts numeric text.
            if (Boolean.TryParse(input, out result) == false)
                result = defaultValue;

            return result;
        }

        /// <summary>
        /// true/falseを"True"/"False"に変換する
        /// </summary>
        /// <param name="input">入力</param>
        /// <returns>出力</returns>
        public static string BoolToString(bool input)
        {
            // Always the capitalised forms, the same text bool.ToString gives and
            // SafeConvertStringToBool accepts.
            return (input == true) ? "True" : "False";
        }

        #endregion

        #region "Boolとintの変換"

        /// <summary>
        /// IntをBoolに変換する。引数1が与えられなかった時は0でfalse、1をtrueと判定する
        /// </summary>
        /// <param name="input">入力</param>
        /// <returns>変換結果</returns>
        public static bool IntToBool(int input)
        {
            // With the default trueValue of 1 only 1 is true; 2 or -1 give false, unlike
            // CBool(int), which treats every non-zero value as true.
            return IntToBool(input, 1);
        }

        /// <summary>
        /// IntをBoolに変換する。inputがtrueValueと等しければtrueを返す
        /// </summary>
        /// <param name="input">入力</param>
        /// <param name="trueValue">真の時の値</param>
        /// <returns>変換結果</returns>
        public static bool IntToBool(int input, int trueValue)
        {
            return input == trueValue;
        }

        /// <summary>
        /// BoolをIntに変換する
        /// </summary>
        /// <param name="input">入力</param>
        /// <param name="trueValue">trueのときのインテジャー</param>
        /// <param name="falseValue">falseのときのインテジャー</param>
        /// <returns>変換結果</returns>
        public static int BoolToInt(bool input, int trueValue, int falseValue)
        {
            return (input) ? trueValue : falseValue;
        }

        /// <summary>
        /// BoolをIntに変換する
        /// </summary>
        /// <param name="input">入力</param>
        /// <returns>変換結果</returns>
        public static int BoolToInt(bool input)
        {
            // Maps true to 1 and false to 0.
            return BoolToInt(input, 1, 0);
        }

        #endregion

        #region "ObjectをIntとFloatに"

        public static int GetObjectAsInt(object input, int defaultValue = 0)
        {
            // The is-check tests the exact boxed type and does no conversion. So only a boxed int
            // is taken as is, and a boxed long, a boxed short or the string "5" returns
            // defaultValue.
            return (!(input is int)) ? defaultValue : (int)input;
        }

        public static float GetObjectAsFloat(object input, float defaultValue = 0)
        {
            // Same exact-type rule: a boxed double 1.5 is not a float and returns defaultValue.
            return (!(input is float)) ? defaultValue : (float)input;
        }

        #endregion

        #region "If相当関数群"

        #region "値の範囲"

        /// <summary>
        /// 値の範囲が指定したものの間かどうかを取得する
        /// </summary>
        /// <typeparam name="T"></typeparam>
        /// <param name="value">値</param>
        /// <param name="min">最小値</param>
        /// <param name="max">最大値</param>
        /// <returns></returns>
        public static bool Between<T>(T value, T min, T max)
            where T : IComparable
        {
            // For value types such as int these null checks never hold; for reference types any
            // null argument makes the range test false.
            if (value == null || min == null || max == null)
                return false;

            // Both ends are inclusive, so Between(5, 1, 5) is true. If min is greater than max no
            // value satisfies both comparisons and the result is false.
            return (min.CompareTo(value) <= 0) && (value.CompareTo(max) <= 0);
        }

        /// <summary>
        /// 一応動きはするけどpublic static bool Betweenを推奨
        /// </summary>
        /// <param name="value"></param>
        /// <param name="min"></param>
        /// <param name="max"></param>
        /// <returns></returns>
        public static bool BetweenInt(object value, int min, int max)
        {
            if (value == null)
                return false;

            int number;

            // Accepts any object whose text is an integer: a boxed long 3 or the string " 3 "
            // pass, while "3.0" and "0x3" fail and return false. Both ends of the range are
            // inclusive.
            if (int.TryParse(value.ToString(), out number) == false)
                return false;

            return (min.CompareTo(number) <= 0) && (number.CompareTo(max) <= 0);
        }

        /// <summary>
        /// リストの要素番号が有効かどうかを取得する
        /// </summary>
        /// <typeparam name="T"></typeparam>
        /// <param name="list">リスト</param>
        /// <param name="index">インデックス</param>
        /// <returns></returns>
        public static bool IsListIndexValid<T>(IEnumerable<T> list, int index)
        {
            if (list == null)
                return false;

            // Valid indices run from 0 to Count()-1. An empty list gives the range 0..-1, so every
            // index is invalid. Count() may enumerate the whole sequence when the input is not a
            // collection.
            return Between(index, 0, list.Count() - 1);
        }

        #endregion

        #region "部分文字列"

        /// <summary>
        /// 文字列の部分文字列を取得する。マイナスになる等の文字列外にはみ出す取り方の場合は空文字列を返す。
        /// 帰り値の作成処理を簡略化することが目的で、正規の部分文字列を取得することが目的の関数ではない。
        /// </summary>
        /// <param name="val">元になる文字列</param>
        /// <param name="index">部分文字列を取得する開始位置</param>
        /// <returns>valがnullの場合はnull、マイナスになる場合やindex >= 文字列長の場合は""</returns>
        public static string SafeSubstring(string val, int index)
        {
            // valがnullの場合はnullを返す
            if (val == null)
                return null;
            // indexがマイナスの時は空文字列を返す
            if (index < 0)
                return "";
            // indexが文字列数を超えている場合は空文字列を返す
            if (val.Length <= index)
                return "";

            // それ以外の場合は正常な帰り値をかえす
            return val.Substring(index);
        }

        /// <summary>
        /// 文字列の部分文字列を取得する。マイナスになる等の文字列外にはみ出す取り方の場合は空文字列を返す。
        /// ただし、countが余る場合は、余る部分を除いて出力する。
        /// 帰り値の作成処理を簡略化することが目的で、正規の部分文字列を取得することが目的の関数ではない。
        /// </summary>
        /// <param name="val">元になる文字列</param>
        /// <param name="index">部分文字列を取得する開始位置</param>
        /// <param name="count">文字の数</param>
        /// <returns>valがnullの場合はnull、マイナスになる場合やindex >= 文字列長の場合は""</returns>
        public static string SafeSubstring(string val, int index, int count)
        {
            // valがnullの場合はnullを返す
            if (val == null)
                return null;
            // indexかcountがマイナスの時は空文字列を返す
            if (index < 0 || count < 0)
                return "";
            // indexが文字列数を超えている場合は空文字列を返す
            if (val.Length <= index)
                return "";
            // indexとcountの加算が文字列数以上になる場合は余る処理
            if (val.Length <= index + count)
                return val.Substring(index, val.Length - index);

            // それ以外の場合は正常な帰り値をかえす
            return val.Substring(index, count);
        }

        /// <summary>
        /// Takes the last count characters; when count exceeds the length, beginPos is clamped to 0
        /// and the whole string is returned ("abc", 5 gives "abc"). A zero or negative count
        /// returns null, whereas Left with the same count returns an empty string.
        /// </summary>
        public static string Right(string val, int count)
        {
            if (val == null || count <= 0)
                return null;

            int beginPos = val.Length - count;
            if (beginPos < 0)
                beginPos = 0;

            // Here beginPos + count reaches at least the end of the string, so SafeSubstring trims
            // any excess: "abcdef" with 2 gives beginPos 4 and "ef".
            return SafeSubstring(val, beginPos, count);
        }

        public static string Left(string val, int count)
        {
            // Clamped like SafeSubstring: Left("ab", 5) gives "ab", a negative count gives "", and
            // null stays null.
            return SafeSubstring(val, 0, count);
        }

        public static string Mid(string val, int index, int count)
        {
            // Index is zero-based: Mid("abcdef", 1, 2) gives "bc". Out-of-range parts follow the
            // SafeSubstring rules.
            return SafeSubstring(val, index, count);
        }

        #endregion

        #region "強引なbool型キャスト"

        /// <summary>
        /// inputの値を、無理矢理boolに変換する。
        /// 文字列は数値に変換できればintと同じで処理し、それ以外はbool型にキャストしてみる。
        /// </summary>
        /// <param name="input"></param>
        /// <returns></returns>
        public static bool CBool(object input)
        {
            // nullなら、何もせず終了
            if (input == null)
                return false;

            // The as-cast to bool? succeeds only for a boxed bool, so true and false values are
            // caught before any text conversion.
            bool? inputNullableBool = input as bool?;
            if (inputNullableBool.HasValue)
            {
                return inputNullableBool == true;
            }

            // A boxed int is judged by CBool(int), where any non-zero value, including -1, is
            // true.
            int? inputNullableInt = input as int?;
            if (inputNullableInt.HasValue)
            {
                return CBool(inputNullableInt.Value);
            }

            // Strings go to the string overload, which tries an integer first and then "true" or
            // "false".
            string inputString = input as string;
            if (inputString != null)
            {
                return CBool(inputString);
            }

            // Every other type is judged by its text. A boxed long 2 becomes "2" and is true; a
            // double 0.5 becomes "0.5", which is neither int nor bool text, and gives false.
            return CBool(input.ToString());
        }

        /// <summary>
        /// 0ならfalse。それ以外ならtrue
        /// </summary>
        /// <param name="input"></param>
        /// <returns></returns>
        public static bool CBool(int input)
        {
            return input != 0;
        }

        /// <summary>
        /// 文字列をboolに変換する。数値に変換できればintと同じで処理し、それ以外はbool型にキャストする。
        /// </summary>
        /// <param name="input"></param>
        /// <returns></returns>
        public static bool CBool(string input)
        {
            if (input == null)
                return false;

            int inputNum;
            bool inputBool;

            // inputが数字に変換できたら、結果にしたがったboolを返す
            if (int.TryParse(input, out inputNum))
                return CBool(inputNum);
            else if (bool.TryParse(input, out inputBool))
                return inputBool;
            else
                return false;
        }

        #endregion

        #region "In文"

        /// <summary>
        /// inputがCR、LF、CRLFのいずれかならtrue
        /// </summary>
        /// <param name="input"></param>
        /// <returns></returns>
        public static bool IsCrOrLf(string input)
        {
            // Compares the whole string with each candidate, so "\r\n" matches but "a\n" does not;
            // null gives false.
            return In(input, "\r", "\n", "\r\n");
        }

        /// <summary>
        /// inputがCRかLFならtrue
        /// </summary>
        /// <param name="input"></param>
        /// <returns></returns>
        public static bool IsCrOrLf(char input)
        {
            // Checks a single character against CR and LF only.
            return In(input, '\r', '\n');
        }

        /// <summary>
        /// 候補が見つかるかどうか
        /// </summary>
        /// <typeparam name="T">候補の型</typeparam>
        /// <param name="exam">候補が一致したかどうかを確かめる文字列</param>
        /// <param name="candidates">候補配列</param>
        /// <returns>候補の取得</returns>
        public static bool In<T>(T exam, IEnumerable<T> candidates)
        {
            // Materialises the candidates into an array and delegates to the params overload.
            return In(exam, candidates.ToArray());
        }

        /// <summary>
        /// 候補が見つかるかどうか
        /// </summary>
        /// <typeparam name="T">候補の型</typeparam>
        /// <param name="exam">候補が一致したかどうかを確かめる文字列</param>
        /// <param name="candidates">候補配列</param>
        /// <returns>候補の取得</returns>
        public static bool In<T>(T exam, params T[] candidates)
        {
            // candidatesがnullの場合はfalse
            if (candidates == null)
            {
                // ただし、examもnullなら、trueを返す
                if (exam == null)
                    return true;
                else
                    return false;
            }

            // examがnullならfalse 
            if (exam == null)
                return false;

            // Uses the default equality comparer for T: strings compare ordinally and
            // case-sensitively, and reference types without an Equals override compare by
            // reference.
            return candidates.Contains(exam);
        }

        /// <summary>
        /// 候補が見つかるかどうか
        /// </summary>
        /// <typeparam name="T">候補の型</typeparam>
        /// <param name="exam">候補が一致したかどうかを確かめる文字列</param>
        /// <param name="candidates">候補配列</param>
        /// <returns>candidatesのどれかが等しいならtrue</returns>
        public static bool ContainsWithoutCase(string exam, IEnumerable<string> candidates)
        {
            // candidatesがnullの場合はfalse
            if (candidates == null)
                return false;
            // Null candidates give false here even when exam is null, whereas the params overload
            // returns true when both are null.
            return ContainsWithoutCase(exam, candidates.ToArray());
        }

        /// <summary>
        /// Both sides are upper-cased with the current culture, so "abc" matches "ABC". When exam
        /// and candidates are both null the result is true.
        /// </summary>
        public static bool ContainsWithoutCase(string exam, params string[] candidates)
        {
            if (candidates == null)
            {
                // exam,candidatesともにnullならtrueを返す
                if (exam == null)
                    return true;
                else
                    return false;
            }

            // examがnullならfalse
            if (exam == null)
                return false;

            // 大文字小文字を区別せずにリストを検索して、あったらtrue
            return Array.Exists(candidates, x => x.ToUpper() == exam.ToUpper());
        }

        #endregion

        #region "Linq AllAnyExtentions"

        #region "関数に全部の値をあてはめて、最後までずっとtrueかチェック"

        /// <summary>
        /// A null predicate or null array gives false. An empty array gives true, since
        /// Enumerable.All holds vacuously.
        /// </summary>
        public static bool All<T>(Func<T, bool> exam, params T[] values)
        {
            // nullチェック値がnullならfalse
            if (values == null)
                return false;
            if (exam == null)
                return false;

            return values.All(exam);
        }

        /// <summary>
        /// Sequence form with the same null and empty rules; enumeration stops at the first element
        /// that fails the predicate.
        /// </summary>
        public static bool All<T>(Func<T, bool> exam, IEnumerable<T> values)
        {
            // nullチェック値がnullならfalse
            if (values == null)
                return false;
            if (exam == null)
                return false;

            return values.All(exam);
        }

        /// <summary>
        /// True only when every flag is true; All() with no arguments is true, while a null array
        /// is false.
        /// </summary>
        public static bool All(params bool[] values)
        {
            // nullチェック値がnullならfalse
            if (values == null)
                return false;

            return values.All(x => x == true);
        }

        public static bool All(IEnumerable<bool> values)
        {
            // nullチェック値がnullならfalse
            if (values == null)
                return false;

            return values.All(x => x == true);
        }

        /// <summary>
        /// 一つの値をすべての関数の引数にあてはめて、全部トゥルーを返すかどうかチェックするメソッド
        /// </summary>
        /// <typeparam name="T"></typeparam>
        /// <param name="value"></param>
        /// <param name="exams"></param>
        /// <returns></returns>
        public static bool All<T>(T value, params Func<T, bool>[] exams)
        {
            // nullチェック値がnullならfalse
            if (exams == null)
                return false;

            // Stops at the first predicate that returns false, so later predicates may rely on
            // earlier ones having passed, e.g. All(s, x => x != null, x => x.Length > 0).
            return exams.All(x => x.Invoke(value));
        }

        #endregion

        #region "関数のどっかの引数のにあった値がきたらtrueを返す"

        /// <summary>
        /// Matching uses object.Equals, so Any(3, 1, 2, 3) is true. A null exam gives false even if
        /// values holds a null.
        /// </summary>
        public static bool Any<T>(T exam, params T[] values)
        {
            // nullチェック値がnullならfalse
            if (values == null)
                return false;
            if (exam == null)
                return false;

            return values.Any(x => Equals(x, exam));
        }

        /// <summary>
        /// True when any value satisfies the predicate; empty or null values give false.
        /// </summary>
        public static bool Any<T>(Func<T, bool> exam, params T[] values)
        {
            // nullチェック値がnullならfalse
            if (values == null)
                return false;
            if (exam == null)
                return false;

            return values.Any(exam);
        }

        public static bool Any<T>(Func<T, bool> exam, IEnumerable<T> values)
        {
            // nullチェック値がnullならfalse
            if (values == null)
                return false;
            if (exam == null)
                return false;

            return values.Any(exam);
        }

        /// <summary>
        /// Any(true, false) is true; with no arguments the result is false.
        /// </summary>
        public static bool Any(params bool[] values)
        {
            return values.Any(x => x == true);
        }

        /// <summary>
        /// 一つの値を、配列の関数の引数に当てはめて、どっかで結果trueが帰ってきたらtrueを返す
        /// </summary>
        /// <typeparam name="T">返り値の型</typeparam>
        /// <param name="value">判定</param>
        /// <param name="exams">判定を行う関数を持つ配列</param>
        /// <returns>判定結果</returns>
        public static bool Any<T>(T value, params Func<T, bool>[] exams)
        {
            // nullチェック値がnullならfalse
            if (exams == null)
                return false;

            // Short-circuits on the first predicate that returns true, so later predicates may not
            // run at all.
            return exams.Any(x => x.Invoke(value));
        }

        #endregion

        #region "Count"

        /// <summary>
        /// Counts the values for which the predicate holds; a null predicate or null values give 0
        /// rather than throwing.
        /// </summary>
        public static int Count<T>(Func<T, bool> exam, params T[] values)
        {
            // nullチェック値がnullなら0
            if (values == null)
                return 0;
            if (exam == null)
                return 0;

            return values.Count(x => exam.Invoke(x));
        }

        public static int Count<T>(Func<T, bool> exam, IEnumerable<T> values)
        {
            // nullチェック値がnullなら0
            if (values == null)
                return 0;
            if (exam == null)
                return 0;

            return values.Count(x => exam.Invoke(x));
        }

        /// <summary>
        /// Number of true flags: Count(true, false, true) is 2.
        /// </summary>
        public static int Count(params bool[] values)
        {
            // nullチェック値がnullなら0
            if (values == null)
                return 0;

            return values.Count(x => x == true);
        }

        /// <summary>
        /// 値にどれくらいの関数をあてはめたら、trueになる関数の数だけカウントしてくれるメソッド。
        /// </summary>
        /// <typeparam name="T"></typeparam>
        /// <param name="value"></param>
        /// <param name="exams"></param>
        /// <returns></returns>
        public static int Count<T>(T value, params Func<T, bool>[] exams)
        {
            // nullチェック値がnullなら0
            if (exams == null)
                return 0;

            // Every predicate is invoked once with the same value: Count(5, x => x > 0, x => x % 2
            // == 0) is 1.
            return exams.Count(x => x.Invoke(value));
        }

        #endregion

        #endregion


        #endregion

        #endregion

        #endregion

        #endregion

        //++++++++++++++++++++++++//
        //++ 大小比較↑         ++//
        //++++++++++++++++++++++++//

        #region "Trim系統関数"

        /// <summary>
        /// nullを考慮したstring.Trim。
        /// </summary>
        /// <param name="input">入力文字列</param>
        /// <returns>出力</returns>
        public static string SafeTrim(string input)
        {
            // Trim removes Unicode white space from both ends. Null passes through as null, which
            // lets the converters hand null on to TryParse.
            return (input == null) ? null : input.Trim();
        }

        public static string SafeTrimStart(string input)
        {
            return (input == null) ? null : input.TrimStart();
        }

        public static string SafeTrimEnd(string input)
        {
            return (input == null) ? null : input.TrimEnd();
        }
        #endregion

        #region "安全Splitを提供する"

        /// <summary>
        /// Splitの安全版を提供する
        /// </summary>
        /// <param name="input">入力文字列</param>
        /// <param name="c">スプリットのための文字</param>
        /// <returns>処理結果</returns>
        public static string[] SafeSplit(string input, params char[] c)
        {
            return (input == null) ? null : input.Split(c);
        }

        public static string[] SafeSplit(string input, int count, params char[] c)
        {
            // A count of 1 returns the whole string as one element, and a count of 0 returns an
            // empty array.
            return (input == null) ? null : input.Split(c, count);
        }

        #endregion

        #region "Listをキャストする"

        /// <summary>
        /// 入力されたリストを、リストの状態でキャストする
        /// </summary>
        /// <typeparam name="T">出力リスト型</typeparam>
        /// <typeparam name="U">入力リスト型</typeparam>
        /// <param name="inputList">入力リスト</param>
        /// <returns>出力リスト</returns>
        public static List<T> ListCast<T, U>(List<U> inputList)
            where U : T
        {
            if (inputList == null)
                return null;

            // Each element is cast through object to T, and the U : T constraint means the cast
            // cannot fail. A new list is returned, while a null input stays null.
            return inputList.Select(x => (T)(object)x).ToList();
        }

        /// <summary>
        /// 入力されたオブジェクトリストを、リストの状態でキャストする
        /// </summary>
        /// <typeparam name="T">出力リスト型</typeparam>
        /// <param name="inputList">入力リスト</param>
        /// <returns>出力リスト</returns>
        public static List<T> ListCast<T>(List<object> inputList)
        {
            if (inputList == null)
                return null;

            // Each element is cast or unboxed to T, so one element of another type, such as a
            // boxed long when T is int, throws InvalidCastException. Null elements are valid only
            // when T is a reference or nullable type.
            return inputList.Select(x => (T)x).ToList();
        }

        #endregion

        #region "値が数値かチェックする"

        /// <summary>
        /// 引数のStringが数値かどうかを確かめる
        /// </summary>
        /// <param name="exam">チェックする文字列</param>
        /// <returns>結果</returns>
        public static bool IsNumeric(string exam)
        {
            // nullまたは空文字列なら、falseを返す
            if (string.IsNullOrWhiteSpace(exam))
                return false;

            // isFirst lets a minus sign appear only at position 0, and isDecimalPoint allows at
            // most one dot anywhere. "-1.5" and "1." pass, while "1-2", "1.2.3" and exponent forms
            // like "1e3" fail. Char.IsNumber also accepts non-ASCII numeric characters such as
            // full-width digits, unlike IsAllDigit.
            bool isFirst = true;
            bool isDecimalPoint = false;
            // 要素を回す
            foreach (var elem in exam)
            {
                // 小数点がすでに有ったらfalseを返す
                if (elem == '.')
                {
                    if (isDecimalPoint)
                        return false;
                    else
                        isDecimalPoint = true;
                }
                else if (elem == '-')
                {
                    // 先頭以外に(-)が現れたらfalseを返す
                    if (isFirst == false)
                        return false;
                }
                else if (Char.IsNumber(elem) == false)
                    return false;
                isFirst = false;
            }

            // "-"や"."だけの場合は数値としない
            return exam.Any(Char.IsNumber);
        }

        /// <summary>
        /// 全ての文字が数字かどうかチェックする
        /// </summary>
        /// <param name="exam">文字列</param>
        /// <returns>結果</returns>
        public static bool IsAllDigit(string exam)
        {
            // Only ASCII 0-9 are accepted, with no sign, dot or white space. The empty-string
            // guard matters because All over an empty string would be vacuously true.
            if (IsNullOrEmpty(exam))
                return false;

            return exam.All(x => CommonUtils.In(x, '0', '1', '2', '3', '4', '5', '6', '7', '8', '9'));
        }

        /// <summary>
        /// リストがからの状態かどうかのチェックを行う
        /// </summary>
        /// <param name="exam">チェックするリスト</param>
        /// <returns>結果</returns>
        public static bool IsListNullOrEmpty<T>(IEnumerable<T> exam)
        {
            // 空ならtrue
            if (exam == null || exam.Count() == 0)
                return true;

            // それ以外の場合はfalse
            return false;
        }

        #endregion

        #region "ファイル名が入ったフルパスを、ディレクトリ名＋ファイル名にsplitする"

        /// <summary>
        /// ファイル名が入ったフルパスを、ディレクトリ名＋ファイル名にsplitする
        /// </summary>
        /// <param name="path">入力パス</param>
        /// <param name="dirName">ディレクトリ名出力</param>
        /// <param name="fileName">ファイル名出力</param>
        /// <param name="emptyValue">出力できないときに、代わりに出力する値</param>
        public static void SplitDirAndFile(string path, out string dirName, out string fileName, string emptyValue = null)
        {
            try
            {
                if (path != null)
                {
                    // FileInfo resolves relative paths against the current directory, so "a.txt"
                    // yields the full current directory as dirName. Path text the constructor
                    // rejects, such as an empty string, throws and falls back to emptyValue plus
                    // the raw path.
                    FileInfo info = new FileInfo(path);
                    dirName = info.DirectoryName;
                    fileName = info.Name;
                }
                else
                {
                    dirName = emptyValue;
                    // path is null on this branch, so fileName is null as well.
                    fileName = path;
                }
            }
            catch
            {
                dirName = emptyValue;
                fileName = path;
            }
        }

        /// <summary>
        /// ファイル名が入ったフルパスを、ディレクトリ名＋ファイル名にsplitする
        /// </summary>
        /// <param name="path">入力パス</param>
        /// <param name="emptyValue">出力できないときに、代わりに出力する値</param>
        public static Tuple<string, string> SplitDirAndFile(string path, string emptyValue = null)
        {
            // Tuple form with the same rules: Item1 is the directory or emptyValue, Item2 the file
            // name or the unchanged path. On Windows "C:\a\b.txt" gives ("C:\a", "b.txt").
            try
            {
                if (path != null)
                {
                    FileInfo info = new FileInfo(path);
                    return new Tuple<string, string>(info.DirectoryName, info.Name);
                }
                else
                {
                    return new Tuple<string, string>(emptyValue, path);
                }
            }
            catch
            {
                return new Tuple<string, string>(emptyValue, path);
            }
        }

        /// <summary>
        /// ファイル名を、拡張子を除いた部分＋拡張子にsplitする
        /// </summary>
        /// <param name="fileName">入力ファイル名</param>
        public static Tuple<string, string> SplitFileBodyAndExtension(string fileName)
        {
            try
            {
                if (fileName != null)
                {
                    FileInfo info = new FileInfo(fileName);
                    string extension = info.Extension;
                    // FileInfo.Extension is the text from the last dot, including the dot. So
                    // "report.tar.gz" splits into "report.tar" and ".gz", and "README" into
                    // "README" and "". The body is cut from the input string, not from the
                    // resolved full path.
                    return new Tuple<string, string>(Left(fileName, fileName.Length - extension.Length), extension);
                }
                else
                {
                    // A null file name gives (null, null).
                    return new Tuple<string, string>(fileName, null);
                }
            }
            catch
            {
                return new Tuple<string, string>(fileName, null);
            }
        }

        /// <summary>
        /// フルパスを含んだファイル名からファイル名を返す
        /// </summary>
        /// <param name="path">入力値</param>
        /// <returns>ファイル名</returns>
        public static string GetFileName(string path)
        {
            // Null input gives null; relative paths are resolved by FileInfo before the name is
            // taken.
            return CommonUtils.SplitDirAndFile(path).Item2;
        }

        /// <summary>
        /// フルパスを含んだファイル名からディレクトリを返す
        /// </summary>
        /// <param name="path">入力値</param>
        /// <returns>ディレクトリ</returns>
        public static string GetDirName(string path)
        {
            // Returns the resolved directory, so a bare "a.txt" yields the current directory; null
            // input gives null.
            return CommonUtils.SplitDirAndFile(path).Item1;
        }

        #endregion

        #region "文字列のNull or Empty 判定"

        /// <summary>
        /// 引数が空白かどうか
        /// </summary>
        /// <param name="obj">判定</param>
        /// <returns>結果</returns>
        public static bool IsNullOrWhiteSpace(object obj)
        {
            // Goes through SafeToString, so any non-null object is judged by its text. A boxed 0
            // gives "0" and is not blank, while a null object or one whose text is white space is.
            return String.IsNullOrWhiteSpace(SafeToString(obj));
        }

        /// <summary>
        /// 引数が空かどうか
        /// </summary>
        /// <param name="obj">判定</param>
        /// <returns>結果</returns>
        public static bool IsNullOrEmpty(object obj)
        {
            return String.IsNullOrEmpty(SafeToString(obj));
        }

        #endregion

        #region "Nullの文字を空文字列に変換する"

        /// <summary>
        /// Nullの文字列を空文字列に変換する
        /// </summary>
        /// <param name="input"></param>
        /// <returns></returns>
        public static string NullToEmpty(string input)
        {
            return input ?? "";
        }

        #endregion

        #region "セーフデリート"

        /// <summary>
        /// 安全なファイルの消去
        /// </summary>
        /// <param name="fileName">消したいファイル名</param>
        /// <returns>消去の結果</returns>
        public static bool SafeDeleteFile(string fileName)
        {
            try
            {
                // File.Delete does not throw when the file is already absent, so a missing file
                // also returns true. False comes from exceptions such as a locked file, a missing
                // directory, a bad path or denied access.
                File.Delete(fileName);
                return true;
            }
            catch
            {
                return false;
            }
        }

        #endregion

        #region "文字列の特定のものが含まれているかを返す"

        /// <summary>
        /// 引数のstrの中に引数のexamのうち１文字以上含まれているか判定する
        /// </summary>
        /// <param name="str">オリジナルの文字列</param>
        /// <param name="exam">含まれているかどうかを調べる対象</param>
        /// <returns>
        ///     true:examのうちどれか１つでも文字が含まれていた
        ///     false:1文字も含まれない
        /// </returns>
        public static bool ContainsAny(string str, params string[] exam)
        {
            // Substring match, case-sensitive. Null entries are skipped, and an empty-string entry
            // matches any non-null str because every string contains "". A null str or null list
            // gives false.
            return (str != null) && (exam != null) && Array.Exists(exam, x => (str != null) && (x != null) && str.Contains(x));
        }

        public static bool ContainsAny(string str, params char[] exam)
        {
            // Each char is checked with string.Contains; a null str makes every check false.
            return Array.Exists(exam, x => (str != null) && str.Contains(x));
        }

        /// <summary>
        /// Stops at the first char found; null inputs or an empty exam give false.
        /// </summary>
        public static bool ContainsAny(string str, IEnumerable<char> exam)
        {
            if (exam != null && str != null)
            {
                foreach (var input in exam)
                {
                    if (str.Contains(input))
                        return true;
                }
            }
            return false;
        }

        #endregion

        #region "時間系"

        /// <summary>
        /// 時間が範囲内にあるか調べる
        /// </summary>
        /// <param name="exam">指定時刻</param>
        /// <param name="min">範囲の最初</param>
        /// <param name="max">範囲の終わり</param>
        /// <returns>判定結果</returns>
        public static bool TimeBetween(TimeSpan exam, TimeSpan min, TimeSpan max)
        {
            // When min <= max this is an inclusive range. Otherwise the range wraps past midnight:
            // with min 22:00 and max 02:00 the second branch reduces to exam <= max or exam >=
            // min, so 23:00 and 01:00 are inside and 12:00 is not.
            return (min <= max) ? (min <= exam && exam <= max) : ((exam <= min && exam <= max) || (min <= exam && max <= exam));
        }

        /// <summary>
        /// DateTime型をTimeSpan型にキャストする
        /// </summary>
        /// <param name="dt">DateTime型</param>
        /// <returns>TimeSpan結果</returns>
        public static TimeSpan ConvertDateTimeToTimeSpan(DateTime dt)
        {
            // Keeps only the hour, minute and second of the time of day, dropping the date and
            // sub-second part, so 13:45:30.750 becomes 13:45:30.
            return new TimeSpan(dt.Hour, dt.Minute, dt.Second);
        }

        #endregion

        #region "値が指定した範囲以内にあることを保証するメソッド"

        /// <summary>
        /// 値が範囲内にない場合に、範囲内の値を返してくれるメソッド
        /// </summary>
        /// <typeparam name="T"></typeparam>
        /// <param name="exam"></param>
        /// <param name="min"></param>
        /// <param name="max"></param>
        /// <returns></returns>
        public static T FixValueRange<T>(T exam, T min, T max)
            where T : IComparable
        {
            // Expects min <= max. The lower bound is tested first, so with inverted bounds (min
            // 10, max 5) an exam of 7 returns 10. For reference types exam must not be null, since
            // its CompareTo is called.
            return (exam.CompareTo(min) < 0) ? min :
                      (max.CompareTo(exam) < 0) ? max :
                          exam;
        }

        #endregion

        #region "SQLのCoalesceメソッド"

        /// <summary>
        /// 与えられた中で一番最初のNullか空白でないStringを返す。
        /// 返す値がない場合はnullを返す。
        /// </summary>
        public static string Coalesce(params string[] strList)
        {
            if (strList != null)
            {
                foreach (var input in strList)
                {
                    // Skips both null and empty strings but keeps white space: Coalesce(null, "",
                    // " ", "x") returns " ".
                    if (!string.IsNullOrEmpty(input))
                        return input;
                }
            }

            return null;
        }

        /// <summary>
        /// 与えられた中で一番最初のNullでない値を返す
        /// 返す値がない場合はnullを返す。
        /// </summary>
        public static T Coalesce<T>(params T[] objList)
        {
            // For non-nullable value types no element is null, so the first element is returned.
            // For reference and nullable types the first non-null wins, and default(T) is returned
            // when there is none.
            if (objList != null)
            {
                foreach (var input in objList)
                {
                    if (input != null)
                        return input;
                }
            }

            return default(T);
        }

        /// <summary>
        /// 配列の引数のうち、一番最初のNull出ない物を返す。又は、最後まで行ってもNullの場合はNullを返す。
        /// </summary>
        /// <param name="objList">リストに入っていない配列</param>
        /// <returns>返却値</returns>
        public static object Coalesce(params object[] objList)
        {
            // When every argument is a string, the compiler picks the string overload above, which
            // also skips empty strings; this overload skips only null.
            if (objList != null)
            {
                foreach (var input in objList)
                {
                    if (input != null)
                        return input;
                }
            }

            return default(object);
        }

        #endregion

        #region "ObjectをObjectの配列に変換する"

        /// <summary>
        /// 文字列の配列に変換する
        /// </summary>
        /// <param name="input">入力配列</param>
        /// <returns>文字列の配列に変換した結果</returns>
        public static string[] ArrayToStringArray(Array input)
        {
            var strArray = new string[input.Length];
            for (int i = 0; i < input.Length; i++)
            {
                // Array.GetValue(int) works only on one-dimensional arrays. Each element goes
                // through SafeToString, so null elements stay null, and the result keeps the
                // input's length and order.
                strArray[i] = SafeToString(input.GetValue(i));
            }

            return strArray;
        }

        /// <summary>
        /// 文字列の配列に変換する
        /// </summary>
        /// <param name="input">入力配列</param>
        /// <returns>文字列の配列に変換した結果</returns>
        public static string[] ArrayToStringArray(object input)
        {
            // A non-array object, including a List or a string, becomes a single-element array
            // holding its text; null gives a one-element array holding null.
            if (input is Array)
                return ArrayToStringArray((Array)input);
            
            return new string[] {SafeToString(input)};
        }

        /// <summary>
        /// ObjectをIEumerable(object[])にして返却する。
        /// ObjectがIEnumerableならobject[]にキャストした値の配列を返却する
        /// IEnumerableじゃないならそのobjectの配列を返却する</summary>
        /// <param name="obj">入力</param>
        /// <returns>配列</returns>
        public static object[] ObjectToObjectArray(object obj)
        {
            // Uses ObjectToObjectList, so a string is one element, other enumerables are expanded,
            // and null gives null.
            var objList = ObjectToObjectList(obj);
            if (objList != null)
                return objList.ToArray();
            else
                return null;
        }

        /// <summary>
        /// オブジェクトを数えること
        /// </summary>
        /// <returns>count</returns>
        public static int CountAsObjectArray(object obj)
        {
            // Null counts as 0, a string or scalar as 1, and an enumerable as its number of
            // elements, e.g. new[] {1, 2, 3} gives 3.
            var objList = ObjectToObjectList(obj);
            if (objList == null)
                return 0;
            else
                return objList.Count;
        }

        #endregion

        #region "関数型の場合に起こる演算子の優先順位による不具合を抑制するためのFstメソッド"

        /// <summary>
        /// 入力されたobjがobject配列だった場合は、最初の要素を、違う場合はobjをそのまま返す
        /// </summary>
        /// <param name="obj">オブジェクト</param>
        /// <returns>objかその上位要素</returns>
        public static T Fst<T>(object obj)
        {
            // Casting object to T unboxes, so for value types T must be the element's exact
            // runtime type: a boxed int read as Fst<long> throws. A null first element, null input
            // or empty list gives default(T).
            object retVal = Fst(obj);
            if (retVal != null)
                return (T)retVal;
            return default(T);
        }


        /// <summary>
        /// 入力されたobjがobject配列だった場合は、最初の要素を、違う場合はobjをそのまま返す
        /// </summary>
        /// <param name="obj">オブジェクト</param>
        /// <returns>objかその上位要素</returns>
        public static object Fst(object obj)
        {
            var objList = ObjectToObjectArray(obj);
            // Any enumerable counts, not only object[]. Fst(new List<int> {7, 8}) gives 7,
            // Fst("abc") gives "abc" because strings are not expanded, and Fst(5) gives 5.
            return (objList != null && objList.Length > 0) ? objList[0] : null;
        }

        #endregion

        #region "関数型の場合に起こる演算子の優先順位による不具合を抑制するためのSndメソッド"

        /// <summary>
        /// 入力されたobjがobject配列だった場合は、2番目の要素を、違う場合はnullを返す
        /// </summary>
        /// <param name="obj">オブジェクト</param>
        /// <returns>objの2番目の要素</returns>
        public static T Snd<T>(object obj)
        {
            // Same exact-type unboxing rule as Fst<T>; a missing second element gives default(T).
            object retVal = Snd(obj);
            if (retVal != null)
                return (T)retVal;
            return default(T);
        }

        /// <summary>
        /// 入力されたobjがobject配列だった場合は、2番目の要素を、違う場合はnullを返す
        /// </summary>
        /// <param name="obj">オブジェクト</param>
        /// <returns>objの2番目の要素</returns>
        public static object Snd(object obj)
        {
            var objList = ObjectToObjectArray(obj);
            // Needs at least two elements: Snd(new[] {1, 2}) is 2, while a scalar, a string or a
            // one-element list gives null.
            return (objList != null && objList.Length > 1) ? objList[1] : null;
        }

        #endregion

        #region "数値かどうかの判定"

        /// <summary>
        /// 数値型か
        /// </summary>
        /// <param name="obj">判定</param>
        /// <returns>結果</returns>
        public static bool IsNumberType(object obj)
        {
            if (obj == null)
            {
                return false;
            }

            return IsNumberType(obj.GetType());
        }

        /// <summary>
        /// 数値型か
        /// </summary>
        /// <param name="type">判定</param>
        /// <returns>結果</returns>
        public static bool IsNumberType(Type type)
        {
            if (type == null)
            {
                return false;
            }

            // Compares the exact runtime type with the eleven primitive numeric types; char, bool,
            // enums and Nullable<int> as a Type are not included. Through the object overload a
            // boxed int? still counts, since boxing yields a plain int.
            return In(type, typeof(byte), typeof(sbyte), typeof(short), typeof(int), typeof(long),  typeof(ulong), typeof(ushort), typeof(uint), typeof(float), typeof(double), typeof(decimal));
        }

        #endregion

        #region "リストの値を比較する"

        /// <summary>
        /// 2つのリストを比較する
        /// </summary>
        /// <param name="list1">リスト1</param>
        /// <param name="list2">リスト2</param>
        /// <returns>リストが等しいかどうか</returns>
        public static bool ListEquals<T>(List<T> list1, List<T> list2)
        {
            // 両方のリストがnullならtrue
            if (list1 == null && list2 == null)
                return true;

            // どちらか一方しかnullでない場合は、リストに違いが有る。
            if ((list1 == null && list2 != null) || (list1 != null && list2 == null))
                return false;

            // リストのサイズが違う場合はfalseを返す
            if (list1.Count != list2.Count)
                return false;

            // 中身を調べる
            for (int i = 0; i < list1.Count; i++)
            {
                // 一つでも差異があるかどうか
                if (!Equals(list1[i], list2[i]))
                    return false;
            }

            // Reached only when both lists have the same count and object.Equals holds at every
            // index. Order matters, so {1, 2} and {2, 1} differ.
            return true;
        }

        #endregion

        #region "パスの一部としてのフォルダを特定した後に残りの部分をそのパスの一部として利用する"

        /// <summary>
        /// フルパスのファイル名から、そのファイルを含むディレクトリのパスを返却する
        /// </summary>
        /// <param name="fullPath">フルパスのファイル名</param>
        /// <returns>ディレクトリのパス。取得できない場合はnull</returns>
        public static string GetDirFromFullPath(string fullPath)
        {
            try
            {
                // FileInfo.DirectoryName resolves a relative name against the current directory.
                // Null or invalid paths throw in the constructor, are caught, and yield null.
                FileInfo file = new FileInfo(fullPath);
                return file.DirectoryName;
            }
            catch
            {
                return null;
            }
        }

        #endregion

        #region "簡易版Array.Copyメソッド"

        /// <summary>
        /// 配列を部分的にとり出す
        /// </summary>
        /// <param name="objArray">取り出す配列</param>
        /// <param name="startPos">取り出す開始位置</param>
        /// <returns></returns>
        public static object[] SubArray(object[] objArray, int startPos)
        {
            if (objArray == null)
                return null;

            // Copies from startPos to the end. A startPos at or beyond the length gives null
            // rather than an empty array: with 5 elements, startPos 2 gives 3 elements and
            // startPos 5 gives null.
            if (objArray.Length <= startPos)
                return null;

            object[] retVal = new object[objArray.Length - startPos];
            Array.Copy(objArray, startPos, retVal, 0, retVal.Length);

            return retVal;
        }

        /// <summary>
        /// 配列を部分的にとり出す
        /// </summary>
        /// <param name="objArray">取り出す配列</param>
        /// <param name="startPos">取り出す開始位置</param>
        /// <param name="length">取り出す長さ</param>
        /// <returns></returns>
        public static object[] SubArray(object[] objArray, int startPos, int length)
        {
            if (objArray == null)
                return null;

            // A request that runs past the end is shortened: 5 elements, startPos 3 and length 4
            // become length 2.
            if (objArray.Length < startPos + length)
                length = objArray.Length - startPos;

            // Zero or negative lengths, including one made negative by a startPos past the end,
            // give null.
            if (length <= 0)
                return null;

            object[] retVal = new object[length];
            Array.Copy(objArray, startPos, retVal, 0, length);

            return retVal;
        }

        /// <summary>
        /// Typed form of the clipped copy above; the result is always a new array of T.
        /// </summary>
        public static T[] SubArray<T>(T[] srcArray, int startPos, int length)
        {
            if (srcArray == null)
                return null;

            if (srcArray.Length < startPos + length)
                length = srcArray.Length - startPos;

            if (length <= 0)
                return null;

            T[] retVal = new T[length];
            Array.Copy(srcArray, startPos, retVal, 0, length);

            return retVal;
        }

        public static T[] SubArray<T>(object obj, int startPos, int length)
        {
            // The as-cast yields null for anything that is not exactly T[], such as a List<T> or
            // an int[] requested as long[], and the null guard then returns null.
            return SubArray<T>(obj as T[], startPos, length);
        }

        /// <summary>
        /// List form of the clipped range copy; it returns a new list, or null when the clipped
        /// length is not positive.
        /// </summary>
        public static List<T> SubList<T>(List<T> srcList, int startPos, int length)
        {
            if (srcList == null)
                return null;

            if (srcList.Count < startPos + length)
                length = srcList.Count - startPos;

            if (length <= 0)
                return null;

            List<T> retVal = new List<T>();
            for (int i = startPos; i < startPos + length; i++)
            {
                retVal.Add(srcList[i]);
            }

            return retVal;
        }

        public static IEnumerable<T> SubList<T>(IEnumerable<T> srcList, int startPos, int length)
        {
            // Iterator form: nothing is checked until enumeration, and a null source gives an
            // empty sequence instead of null.
            if (srcList == null)
                yield break;

            // Count() and ElementAt each walk the source when it is not a list, so the source is
            // enumerated several times and must produce the same items on each pass.
            if (srcList.Count() < startPos + length)
                length = srcList.Count() - startPos;

            if (length <= 0)
                yield break;

            for (int i = startPos; i < startPos + length; i++)
            {
                yield return srcList.ElementAt(i);
            }
        }

        public static IEnumerable<T> SubList<T>(IEnumerable<T> srcList, int startPos)
        {
            // Takes everything from startPos on. A startPos at or beyond the count gives a length
            // of 0 or less, and thus an empty sequence.
            return SubList(srcList, startPos, (srcList != null) ? srcList.Count() - startPos : 0);
        }

        #endregion

        #region "ファイルを触る"

        /// <summary>
        /// ファイルが存在しなかったら作成する。ディレクトリが無い場合は作成できない。その場合は例外を返却する。
        /// </summary>
        /// <param name="fileName"></param>
        public static void Touch(string fileName)
        {
            // An existing file is left as is, with its content and timestamps unchanged; otherwise
            // an empty file is created. A missing directory makes File.Create throw.
            if (!File.Exists(fileName))
            {
                // Create the file.
                using (FileStream fs = File.Create(fileName))
                {
                    // The using block also disposes the stream, so Close here has the same effect.
                    fs.Close();
                }
            }
        }

        #endregion

        #region "ファイルの拡張子を変更する"

        /// <summary>
        /// ファイルの拡張子を変更する
        /// </summary>
        /// <param name="fileName">変更したいファイル名</param>
        /// <param name="extension">変更したい拡張子</param>
        /// <returns>変更されたファイル名</returns>
        public static string ChangeExtension(string fileName, string extension)
        {
            // nullならnullを返す
            if (fileName == null)
                return fileName;

            // ドット区切り文字の位置
            var lastDotPos = fileName.LastIndexOf(".");

            // ディレクトリ区切り文字の位置
            var lastSlasPos = fileName.LastIndexOf("/");
            // extension must include its dot. The current extension is replaced only when the last
            // dot comes after every separator, and LastIndexOf returns -1 for an absent character.
            // So "a.txt" with ".csv" gives "a.csv", "file" gives "file.csv", and "dir.v1/file"
            // gives "dir.v1/file.csv".
            var lastBackSlasPos = fileName.LastIndexOf("\\");

            // ドットの位置がスラの位置より後にある場合は、今ある拡張子を変更する
            if ((lastSlasPos < lastDotPos) && (lastBackSlasPos < lastDotPos))
            {
                // Everything before the last dot is kept and the new extension appended.
                return SafeSubstring(fileName, 0, lastDotPos) + extension;
            }
            else
            {
                return fileName + extension;
            }
        }

        #endregion


        #region "UIntPtrとIntPtrの変換"

        public static IntPtr UIntPtrToIntPtr(UIntPtr input)
        {
            // Going through ulong and long keeps the bit pattern: on a 64-bit process a UIntPtr
            // holding 2^64-1 becomes an IntPtr of -1.
            return new IntPtr((long)(ulong)input);
        }

        public static UIntPtr IntPtrToUIntPtr(IntPtr input)
        {
            // Reverse reinterpretation: IntPtr -1 becomes UIntPtr.MaxValue on a 64-bit process.
            return new UIntPtr((ulong)(long)input);
        }

        #endregion

        #region "大文字小文字を無視した時にあるキー"

        /// <summary>
        /// 大文字小文字を区別しないでIsContainsする
        /// </summary>
        /// <typeparam name="T">辞書のキーの型</typeparam>
        /// <typeparam name="U">辞書の値の型</typeparam>
        /// <param name="dict">辞書</param>
        /// <param name="key">キー</param>
        /// <returns>対応する値</returns>
        public static U GetValueIgnoreCase<T, U>(Dictionary<T, U> dict, T key)
        {
            // dict must not be null. An exact key hit is answered by the dictionary's own lookup
            // before any linear scan.
            if (dict.ContainsKey(key))
                return dict[key];

            // The scan visits entries in enumeration order and returns the first key that matches
            // case-insensitively. With keys "Abc" and "ABC" and lookup "abc", which value wins
            // depends on that order.
            foreach (var item in dict)
            {
                // キーのタイプがstringだった場合は、大文字小文字を区別しないで、その文字列のキーを処理する
                if (item.Key is String)
                {
                    // When the stored key is a string but the lookup key is not, key as string is
                    // null and the comparison is false.
                    if (EqualsWithoutCase(item.Key as string, key as string))
                        return item.Value;
                }
                // stringじゃなかったら、大文字小文字の処理とか考えなくても、大丈夫そう
                else
                {
                    // For non-string keys this repeats the Equals test the dictionary already
                    // made, so it can only differ when the dictionary uses a custom comparer.
                    if (item.Key.Equals(key))
                        return item.Value;
                }
            }

            // ない場合は、デフォルトを返す
            return default(U);
        }

        /// <summary>
        /// 大文字小文字を区別なしで比較。nullの場合も比較できる
        /// </summary>
        /// <param name="a1">素</param>
        /// <param name="a2">比較対象</param>
        /// <returns>トゥルーフォルス</returns>
        public static bool EqualsWithoutCase(string a1, string a2)
        {
            // Both sides are upper-cased with the current culture and compared with ==, so two
            // nulls are equal and null never equals a string.
            var k = a1 == null ? null : a1.ToUpper();
            var k2 = a2 == null ? null : a2.ToUpper();
            return k == k2;
        }

              #endregion

        #region "結合して共通のものを抜き出す"

        /// <summary>
        /// 2つのコレクションを結合して共通のものを扱う
        /// </summary>
        /// <typeparam name="T">抜き出し対象の型</typeparam>
        /// <param name="collection1">コレクション1(主体)</param>
        /// <param name="collection2">コレクション2(コレクション1の要素吟味の材料)</param>
        /// <returns>抜き出し結果のリスト</returns>
        public static List<T> InnerJoin<T>(ICollection<T> collection1, ICollection<T> collection2)
        {
            List<T> list = new List<T>();

            if (collection1 != null && collection2 != null)
            {
                // Keeps the order and duplicates of collection1: {1, 2, 2, 3} against {2, 3} gives
                // {2, 2, 3}. Each element costs one collection2.Contains call, and a null argument
                // leaves the empty list, never null.
                list = collection1.Where(x => collection2.Contains(x)).ToList();
            }
            return list;
        }

        #endregion

        #region "SafeReplace"

        /// <summary>
        /// nullを避けてReplaceするメソッド
        /// </summary>
        /// <param name="data">データ</param>
        /// <param name="prevValue">前の値</param>
        /// <param name="newValue">次の値</param>
        /// <returns>結果</returns>
        public static string SafeReplace(string data, string prevValue, string newValue)
        {
            // Any null among the three arguments makes the result null instead of throwing.
            if (new string[] { data, prevValue, newValue }.All(x => x != null))
                return data.Replace(prevValue, newValue);

            return null;
        }

        /// <summary>
        /// nullを避けてReplaceするメソッド
        /// </summary>
        /// <param name="data">データ</param>
        /// <param name="prevValue">前の値</param>
        /// <param name="newValue">次の値</param>
        /// <returns>結果</returns>
        public static string SafeReplace(string data, char prevValue, char newValue)
        {
            // The character form needs only data to be non-null.
            if (data != null)
                return data.Replace(prevValue, newValue);

            return null;
        }

        #endregion

        #region "配列の形で与えられたIEnumerable<IEnumerable<T>>を正方形の配列にする"

        /// <summary>
        /// The result is transposed, so each inner sequence becomes a column. {{1, 2, 3}, {4}}
        /// gives a 3x2 array with [0,0]=1, [1,0]=2, [2,0]=3, [0,1]=4, and default 0 in [1,1] and
        /// [2,1].
        /// </summary>
        public static T[,] JaggedArrayToSquaredArray<T>(IEnumerable<IEnumerable<T>> jagArray)
        {
            if (jagArray == null)
                return null;

            int length1 = jagArray.Count();
            // An empty outer sequence gives null rather than a zero-size array.
            if (length1 == 0)
                return null;

            // 一番長い行に合わせ、足りない要素は既定値にする
            int length2 = jagArray.Max(x => x.Count());
            T[,] retVal = new T[length2, length1];
            for (int i = 0; i < length1; i++)
            {
                for (int j = 0; j < length2; j++)
                {
                    // ElementAtOrDefault supplies default(T) for rows shorter than the longest
                    // one.
                    var obj = jagArray.ElementAt(i).ElementAtOrDefault(j);
                    retVal[j, i] = obj;
                }
            }

            return retVal;
        }

        #endregion

        #region "一時的に入れ替わって置換・置き換えとして運用するメソッド"

        /// <summary>
        /// convertListを参考にして、inputとItem1が一致する最初の組のItem2に置き換える
        /// </summary>
        /// <returns></returns>
        public static T ConvertValues<T>(T input, params Tuple<T, T>[] convertList)
        {
            // Returns input unchanged when no pair matches or the list is null or empty. Pairs are
            // checked in order and the first hit wins: ConvertValues(2, (1, 10), (2, 20), (2, 30))
            // returns 20.
            T output = input;

            if (!IsListNullOrEmpty(convertList))
            {
                foreach (var tuple in convertList)
                {
                    // Two nulls match directly. When at least one side is non-null, object.Equals
                    // decides, so a null Item1 maps only a null input.
                    if ((tuple.Item1 != null) || (input != null))
                    {
                        if (!Equals(tuple.Item1, input))
                            continue;
                    }
                    output = tuple.Item2;
                    break;
                }
            }

            return output;
        }

        #endregion

        #region "16進数系"

        /// <summary>
        /// 与えられた文字列がHex形式かどうか
        /// </summary>
        /// <param name="input">入力文字列</param>
        /// <returns>結果</returns>
        public static bool ContainsHexKeyword(string input)
        {
            // The anchored regex requires a 0x, &H or &h prefix, at least one hex digit, an
            // optional dot with fraction digits, and no surrounding white space. "0x1F" and
            // "&h1.8" match, while " 0x1F", "1F" and "0X1F" do not.
            return CommonUtils.IsNullOrWhiteSpace(input) ? false : (m_hexPatternRegex.IsMatch(input));
        }

        /// <summary>
        /// ヘックスの形式を取得する。ただしどの形式にも属さないときは、空文字列を返す
        /// </summary>
        /// <param name="input">入力文字列</param>
        /// <returns>結果</returns>
        public static string GetHexFormat(string input)
        {
            // The empty string marks "no recognised prefix"; RemoveHexKeyword tests for it with
            // IsNullOrWhiteSpace.
            string format = "";

            if (!IsNullOrWhiteSpace(input))
            {
                if (m_hexPatternRegex.IsMatch(input))
                {
                    // 条件が合致するフォーマットの抽出
                    foreach (var elem in m_hexPatterns)
                    {
                        // The regex has already guaranteed one of the three prefixes, so the first
                        // matching entry supplies a format such as "0x{0}".
                        if (elem.Item2(input))
                        {
                            format = elem.Item1;
                            break;
                        }
                    }
                }
            }

            return format;
        }

        /// <summary>
        /// ヘックス引数のHexキーワードを削除する
        /// </summary>
        /// <param name="input">Hex形式文字列データ</param>
        /// <returns>キーワードを削除した文字列データ</returns>
        private static string RemoveHexKeyword(string input)
        {
            var hex = input;

            // Text without a recognised prefix is returned unchanged, so the HexTo methods also
            // accept bare digits: HexToInt("1F") is 31. After a prefix match, removing every "0x",
            // "&", "H" and "h" strips only the prefix, because the rest is hex digits and at most
            // one dot.
            if (!CommonUtils.IsNullOrWhiteSpace(CommonUtils.GetHexFormat(input)))
            {
                hex = input.Replace("0x", "").Replace("&", "").Replace("H", "").Replace("h", "");
            }

            return hex;
        }

        /// <summary>
        /// 16進数表記のStringを10進数表記のsbyte型に変換する
        /// </summary>
        /// <param name="hex">16進数表記のString</param>
        /// <returns>10進数表記のsbyte型変数</returns>
        public static sbyte HexToSByte(string hex, sbyte defaultValue = 0)
        {
            hex = RemoveHexKeyword(hex);

            sbyte ret;
            // With AllowHexSpecifier the digits are read as a raw bit pattern, so "FF" becomes -1
            // for sbyte and "80" becomes -128. More digits than the type holds, as in "1FF", give
            // defaultValue. The invariant culture is used whatever the thread's culture.
            return sbyte.TryParse(hex, System.Globalization.NumberStyles.HexNumber,
                                CultureInfo.InvariantCulture.NumberFormat, out ret) ? ret : defaultValue;
        }

        /// <summary>
        /// 16進数表記のStringを10進数表記のbyte型に変換する
        /// </summary>
        /// <param name="hex">16進数表記のString</param>
        /// <returns>10進数表記のbyte型変数</returns>
        public static byte HexToByte(string hex, byte defaultValue = 0)
        {
            hex = RemoveHexKeyword(hex);

            byte ret;
            // At most two significant hex digits fit: "0xFF" is 255, and "0x100" overflows and
            // yields defaultValue.
            return byte.TryParse(hex, System.Globalization.NumberStyles.HexNumber,
                                CultureInfo.InvariantCulture.NumberFormat, out ret) ? ret : defaultValue;
        }

        /// <summary>
        /// 16進数表記のStringを10進数表記のshort型に変換する
        /// </summary>
        /// <param name="hex">16進数表記のString</param>
        /// <returns>10進数表記のshort型変数</returns>
        public static short HexToShort(string hex, short defaultValue = 0)
        {
            hex = RemoveHexKeyword(hex);

            short ret;
            // Two's-complement reading as for sbyte: "0xFFFF" is -1 and "0x7FFF" is 32767.
            return short.TryParse(hex, System.Globalization.NumberStyles.HexNumber,
                                CultureInfo.InvariantCulture.NumberFormat, out ret) ? ret : defaultValue;
        }

        /// <summary>
        /// 16進数表記のStringを10進数表記のushort型に変換する
        /// </summary>
        /// <param name="hex">16進数表記のString</param>
        /// <returns>10進数表記のushort型変数</returns>
        public static ushort HexToUShort(string hex, ushort defaultValue = 0)
        {
            hex = RemoveHexKeyword(hex);

            ushort ret;
            // "0xFFFF" is 65535; five significant digits overflow to defaultValue.
            return ushort.TryParse(hex, System.Globalization.NumberStyles.HexNumber,
                                CultureInfo.InvariantCulture.NumberFormat, out ret) ? ret : defaultValue;
        }

        /// <summary>
        /// 16進数表記のStringを10進数表記のint型に変換する
        /// </summary>
        /// <param name="hex">16進数表記のString</param>
        /// <returns>10進数表記のint型変数</returns>
        public static int HexToInt(string hex, int defaultValue = 0)
        {
            hex = RemoveHexKeyword(hex);

            int ret;
            // Eight hex digits at most: "0x80000000" becomes int.MinValue and "0xFFFFFFFF" becomes
            // -1.
            return int.TryParse(hex, System.Globalization.NumberStyles.HexNumber,
                                CultureInfo.InvariantCulture.NumberFormat, out ret) ? ret : defaultValue;
        }

        /// <summary>
        /// 16進数表記のStringを10進数表記のint型に変換する
        /// 
        /// CommonUtils.HexToIntQ
        /// </summary>
        /// <param name="hex">16進数表記のString</param>
        /// <returns>10進数表記のint型変数</returns>
        public static int? HexToIntQ(string hex)
        {
            // Returns null instead of 0 when parsing fails, so callers can tell a failure from
            // "0x0".
            return HexToIntQ(hex, null);
        }

        /// <summary>
        /// 16進数表記のStringを10進数表記のint型に変換する
        /// </summary>
        /// <param name="hex">16進数表記のString</param>
        /// <returns>10進数表記のint型変数</returns>
        public static int? HexToIntQ(string hex, int? defaultValue)
        {
            hex = RemoveHexKeyword(hex);

            int ret;
            return int.TryParse(hex, System.Globalization.NumberStyles.HexNumber,
                                CultureInfo.InvariantCulture.NumberFormat, out ret) ? ret : defaultValue;
        }

        /// <summary>
        /// 16進数表記のStringを10進数表記のuint型に変換する
        /// </summary>
        /// <param name="hex">16進数表記のString</param>
        /// <returns>10進数表記のuint型変数</returns>
        public static uint HexToUInt(string hex, uint defaultValue = 0)
        {
            hex = RemoveHexKeyword(hex);

            uint ret;
            // "0xFFFFFFFF" is uint.MaxValue; nine significant digits overflow to defaultValue.
            return uint.TryParse(hex, System.Globalization.NumberStyles.HexNumber,
                                CultureInfo.InvariantCulture.NumberFormat, out ret) ? ret : defaultValue;
        }

        /// <summary>
        /// 16進数表記のStringを10進数表記のlong型に変換する
        /// </summary>
        /// <param name="hex">16進数表記のString</param>
        /// <returns>10進数表記のlong型変数</returns>
        public static long HexToInt64(string hex, long defaultValue = 0)
        {
            hex = RemoveHexKeyword(hex);

            long ret;
            // Also used by the float, double and decimal converters for each side of the dot; at
            // most sixteen digits, read as two's complement.
            return long.TryParse(hex, System.Globalization.NumberStyles.HexNumber,
                                CultureInfo.InvariantCulture.NumberFormat, out ret) ? ret : defaultValue;
        }

        /// <summary>
        /// 16進数表記のStringを10進数表記のulong型に変換する
        /// </summary>
        /// <param name="hex">16進数表記のString</param>
        /// <returns>10進数表記のulong型変数</returns>
        public static ulong HexToUInt64(string hex, ulong defaultValue = 0)
        {
            hex = RemoveHexKeyword(hex);

            ulong ret;
            return ulong.TryParse(hex, System.Globalization.NumberStyles.HexNumber,
                                CultureInfo.InvariantCulture.NumberFormat, out ret) ? ret : defaultValue;
        }

        /// <summary>
        /// 16進数表記のStringを10進数表記のfloat型に変換する
        /// </summary>
        /// <param name="hex">16進数表記のString</param>
        /// <returns>10進数表記のfloat型変数</returns>
        public static float HexToFloat(string hex, float defaultValue = 0)
        {
            hex = RemoveHexKeyword(hex);

            float ret;
            // hex must not be null here, since Split is called on it; it is divided at the dot
            // into whole and fraction digits.
            string[] val = hex.Split(new char[] { '.' });
            // Each side is read as a long, and a part that fails to parse counts as 0. "1.8" gives
            // 1 + 8/16 = 1.5, and "A.08" gives 10 + 8/256 = 10.03125, because each fraction digit
            // is one more power of 16 and Math.Pow(16, length) scales the whole fraction at once.
            ret = HexToInt64(val[0], 0);
            if (val.Length > 1)
            {
                var v = (float)(HexToInt64(val[1], 0) / Math.Pow(16.0, val[1].Length));
                ret += v;
            }

            return ret;
        }

        /// <summary>
        /// 16進数表記のStringを10進数表記のdouble型に変換する
        /// </summary>
        /// <param name="hex">16進数表記のString</param>
        /// <returns>10進数表記のdouble型変数</returns>
        public static double HexToDouble(string hex, double defaultValue = 0)
        {
            hex = RemoveHexKeyword(hex);

            double ret;
            string[] val = hex.Split(new char[] { '.' });
            // Same split-at-dot scheme as HexToFloat, computed in double: "&H2.4" gives 2 + 4/16 =
            // 2.25.
            ret = HexToInt64(val[0], 0);
            if (val.Length > 1)
            {
                var v = (HexToInt64(val[1], 0) / Math.Pow(16.0, val[1].Length));
                ret += v;
            }

            return ret;
        }

        /// <summary>
        /// 16進数表記のStringを10進数表記のdecimal型に変換する
        /// </summary>
        /// <param name="hex">16進数表記のString</param>
        /// <returns>10進数表記のdecimal型変数</returns>
        public static decimal HexToDecimal(string hex, decimal defaultValue = 0)
        {
            hex = RemoveHexKeyword(hex);

            decimal ret;
            string[] val = hex.Split(new char[] { '.' });
            ret = HexToInt64(val[0], 0);
            if (val.Length > 1)
            {
                // The fraction is computed in double and then converted to decimal, so it carries
                // double precision; "0x0.1" gives 0.0625 exactly, since 1/16 is a power of two.
                var v = (decimal)(HexToInt64(val[1], 0) / Math.Pow(16.0, val[1].Length));
                ret += v;
            }

            return ret;
        }

        /// <summary>
        /// 10進数表記のsbyte型を16進数表記のStringに変換する
        /// </summary>
        /// <param name="hex">10進数表記のsbyte</param>
        /// <returns>16進数表記のString</returns>
        public static string SByteToHex(sbyte data)
        {
            // The "X" format prints the two's-complement bits of negatives without prefix or
            // padding, so -1 gives "FF", the same text a byte 255 gives.
            return data.ToString("X");
        }

        /// <summary>
        /// 10進数表記のbyte型を16進数表記のStringに変換する
        /// </summary>
        /// <param name="hex">10進数表記のbyte</param>
        /// <returns>16進数表記のString</returns>
        public static string ByteToHex(byte data)
        {
            return data.ToString("X");
        }

        /// <summary>
        /// 10進数表記のshort型を16進数表記のStringに変換する
        /// </summary>
        /// <param name="hex">10進数表記のshort</param>
        /// <returns>16進数表記のString</returns>
        public static string ShortToHex(short data)
        {
            return data.ToString("X");
        }

        /// <summary>
        /// 10進数表記のushort型を16進数表記のStringに変換する
        /// </summary>
        /// <param name="hex">10進数表記のushort</param>
        /// <returns>16進数表記のString</returns>
        public static string UShortToHex(ushort data)
        {
            return data.ToString("X");
        }

        /// <summary>
        /// 10進数表記のint型を16進数表記のStringに変換する
        /// </summary>
        /// <param name="hex">10進数表記のint</param>
        /// <returns>16進数表記のString</returns>
        public static string IntToHex(int data)
        {
            // -1 gives "FFFFFFFF" and 26 gives "1A". The output has no prefix, so
            // SafeConvertStringToInt would read "1A" as decimal and return its default, while
            // HexToInt reads it directly.
            return data.ToString("X");
        }

        /// <summary>
        /// 10進数表記のuint型を16進数表記のStringに変換する
        /// </summary>
        /// <param name="hex">10進数表記のuint</param>
        /// <returns>16進数表記のString</returns>
        public static string UIntToHex(uint data)
        {
            return data.ToString("X");
        }

        /// <summary>
        /// 10進数表記のlong型を16進数表記のStringに変換する
        /// </summary>
        /// <param name="hex">10進数表記のlong</param>
        /// <returns>16進数表記のString</returns>
        public static string Int64ToHex(long data)
        {
            return data.ToString("X");
        }

        /// <summary>
        /// 10進数表記のulong型を16進数表記のStringに変換する
        /// </summary>
        /// <param name="hex">10進数表記のulong</param>
        /// <returns>16進数表記のString</returns>
        public static string UInt64ToHex(ulong data)
        {
            // No padding: 10 gives "A" and ulong.MaxValue gives sixteen F digits.
            return data.ToString("X");
        }

        /// <summary>
        /// 10進数表記のfloat型を16進数表記のStringに変換する
        /// </summary>
        /// <param name="hex">10進数表記のfloat</param>
        /// <returns>16進数表記のString</returns>
        public static string FloatToHex(float data)
        {
            // The integer part is printed with "X", then each later pass multiplies the fraction
            // by 16 and prints its integer part, so 1.5 gives "1", then 0.5 * 16 = 8, i.e. "1.8".
            // The loop ends when the fraction reaches 0 or after 10 passes, which limits the
            // output to 9 fraction digits.
            try
            {
                // 負の値は、切り捨てた整数部の2の補数と、正の小数部に分けて変換する
                if (data < 0)
                {
                    long floor = (long)Math.Floor(data);
                    // For -1.5 the floor is -2, printed as the 16-digit two's complement
                    // "FFFFFFFFFFFFFFFE". The positive rest 0.5 converts to "0.8", and
                    // Substring(1) cuts its leading "0", giving "FFFFFFFFFFFFFFFE.8".
                    return floor.ToString("X") + FloatToHex(data - floor).Substring(1);
                }

                StringBuilder buffer = new StringBuilder();
                int i = 0;
                do
                {
                    // The value is split on its invariant-culture text so the separator is always
                    // '.'. A text form with an exponent, such as "1E-05", makes long.Parse throw,
                    // and the whole call then returns an empty string.
                    var s = data.ToString(CultureInfo.InvariantCulture).Split(new char[] { '.' });
                    long a = long.Parse(s[0]);
                    // The dot is written just before the first fraction digit, which is on the
                    // second pass.
                    if (i == 1) buffer.Append(".");
                    buffer.Append(a.ToString("X"));
                    if (s.Length > 1)
                    {
                        // The fraction is rebuilt from its printed digits and multiplied by 16,
                        // which moves the next hex digit into the integer part for the following
                        // pass.
                        data = float.Parse("0." + s[1], CultureInfo.InvariantCulture);
                        data *= 16.0f;
                    }
                    else data = 0;
                    i++;
                } while (data > 0 && i < 10);

                return buffer.ToString();
            }
            catch
            {
                // Any exception during the conversion yields an empty string.
                return "";
            }
        }

        /// <summary>
        /// 10進数表記のdouble型を16進数表記のStringに変換する
        /// </summary>
        /// <param name="hex">10進数表記のdouble</param>
        /// <returns>16進数表記のString</returns>
        public static string DoubleToHex(double data)
        {
            // Same digit-by-digit scheme as FloatToHex, in double precision: 10.25 gives "A", then
            // 0.25 * 16 = 4, i.e. "A.4".
            try
            {
                // 負の値は、切り捨てた整数部の2の補数と、正の小数部に分けて変換する
                if (data < 0)
                {
                    long floor = (long)Math.Floor(data);
                    return floor.ToString("X") + DoubleToHex(data - floor).Substring(1);
                }

                StringBuilder buffer = new StringBuilder();
                int i = 0;
                do
                {
                    var s = data.ToString(CultureInfo.InvariantCulture).Split(new char[] { '.' });
                    long a = long.Parse(s[0]);
                    if (i == 1) buffer.Append(".");
                    buffer.Append(a.ToString("X"));
                    if (s.Length > 1)
                    {
                        data = double.Parse("0." + s[1], CultureInfo.InvariantCulture);
                        data *= 16.0;
                    }
                    else data = 0;
                    i++;
                } while (data > 0 && i < 10);

                return buffer.ToString();
            }
            catch
            {
                return "";
            }
        }

        /// <summary>
        /// 10進数表記のdecimal型を16進数表記のStringに変換する
        /// </summary>
        /// <param name="hex">10進数表記のdecimal</param>
        /// <returns>16進数表記のString</returns>
        public static string DecimalToHex(decimal data)
        {
            // Same scheme in decimal arithmetic. Decimal text never uses an exponent, so 0.0625m
            // gives "0", then 0.0625 * 16 = 1, i.e. "0.1".
            try
            {
                // 負の値は、切り捨てた整数部の2の補数と、正の小数部に分けて変換する
                if (data < 0)
                {
                    long floor = (long)Math.Floor(data);
                    return floor.ToString("X") + DecimalToHex(data - floor).Substring(1);
                }

                StringBuilder buffer = new StringBuilder();
                int i = 0;
                do
                {
                    var s = data.ToString(CultureInfo.InvariantCulture).Split(new char[] { '.' });
                    long a = long.Parse(s[0]);
                    if (i == 1) buffer.Append(".");
                    buffer.Append(a.ToString("X"));
                    if (s.Length > 1)
                    {
                        data = decimal.Parse("0." + s[1], CultureInfo.InvariantCulture);
                        data *= 16.0m;
                    }
                    else data = 0;
                    i++;
                } while (data > 0 && i < 10);

                return buffer.ToString();
            }
            catch
            {
                return "";
            }
        }


        #endregion

        #region "HEXをStringに直接変換したり、StringをHexに直接変換したり"

        /// <summary>
        /// 16進数表記のStringを10進数表記のStringに変換する
        /// </summary>
        /// <param name="hex">16進数表記のString</param>
        /// <returns>10進数表記のString</returns>
        public static string HexToSByteString(string data)
        {
            // Decimal text of the parsed value, or "0" when the hex text does not parse: "0xFF"
            // gives "-1".
            return HexToSByte(data).ToString();
        }

        /// <summary>
        /// 16進数表記のStringを10進数表記のStringに変換する
        /// </summary>
        /// <param name="hex">16進数表記のString</param>
        /// <returns>10進数表記のString</returns>
        public static string HexToByteString(string data)
        {
            // "0xFF" gives "255"; an overflowing value such as "0x100" gives "0".
            return HexToByte(data).ToString();
        }

        /// <summary>
        /// 16進数表記のStringを10進数表記のStringに変換する
        /// </summary>
        /// <param name="hex">16進数表記のString</param>
        /// <returns>10進数表記のString</returns>
        public static string HexToShortString(string data)
        {
            return HexToShort(data).ToString();
        }

        /// <summary>
        /// 16進数表記のStringを10進数表記のStringに変換する
        /// </summary>
        /// <param name="hex">16進数表記のString</param>
        /// <returns>10進数表記のString</returns>
        public static string HexToUShortString(string data)
        {
            return HexToUShort(data).ToString();
        }

        /// <summary>
        /// 16進数表記のStringを10進数表記のStringに変換する
        /// </summary>
        /// <param name="hex">16進数表記のString</param>
        /// <returns>10進数表記のString</returns>
        public static string HexToIntString(string data)
        {
            return HexToInt(data).ToString();
        }

        /// <summary>
        /// 16進数表記のStringを10進数表記のStringに変換する
        /// </summary>
        /// <param name="hex">16進数表記のString</param>
        /// <returns>10進数表記のString</returns>
        public static string HexToUIntString(string data)
        {
            return HexToUInt(data).ToString();
        }

        /// <summary>
        /// 16進数表記のStringを10進数表記のStringに変換する
        /// </summary>
        /// <param name="hex">16進数表記のString</param>
        /// <returns>10進数表記のString</returns>
        public static string HexToInt64String(string data)
        {
            return HexToInt64(data).ToString();
        }

        /// <summary>
        /// 16進数表記のStringを10進数表記のStringに変換する
        /// </summary>
        /// <param name="hex">16進数表記のString</param>
        /// <returns>10進数表記のString</returns>
        public static string HexToUInt64String(string data)
        {
            return HexToUInt64(data).ToString();
        }
        
        /// <summary>
        /// 16進数表記のStringを10進数表記のStringに変換する
        /// </summary>
        /// <param name="hex">16進数表記のString</param>
        /// <returns>10進数表記のString</returns>
        public static string HexToFloatString(string data)
        {
            // float.ToString uses the current culture, so the separator may be a comma: "0x1.8"
            // gives "1.5" or "1,5".
            return HexToFloat(data).ToString();
        }

        /// <summary>
        /// 16進数表記のStringを10進数表記のStringに変換する
        /// </summary>
        /// <param name="hex">16進数表記のString</param>
        /// <returns>10進数表記のString</returns>
        public static string HexToDoubleString(string data)
        {
            return HexToDouble(data).ToString();
        }

        /// <summary>
        /// 16進数表記のStringを10進数表記のStringに変換する
        /// </summary>
        /// <param name="hex">16進数表記のString</param>
        /// <returns>10進数表記のString</returns>
        public static string HexToDecimalString(string data)
        {
            return HexToDecimal(data).ToString();
        }
        #endregion

        #region "引数に含まれた拡張子のファイルを読み込む"

        /// <summary>
        /// 指定したファイルのアセンブリから、インターフェイスTを実装する型のインスタンスを作成する
        /// </summary>
        /// <typeparam name="T">インターフェイスの型</typeparam>
        /// <param name="fileName">読み込む対象のファイル</param>
        /// <returns>リストを返す</returns>
        public static List<T> LoadModuleWithInterface<T>(string fileName)
        {
            List<T> ItemList = new List<T>();

            if (fileName != null)
            {
                // Assembly.LoadFrom loads the file into the current process.
                Assembly asm = Assembly.LoadFrom(fileName);

                if (asm != null)
                {
                    // GetInterfaces includes inherited interfaces, so subclasses of an
                    // implementing class also qualify, and the IsAbstract filter drops interfaces
                    // and abstract classes.
                    List<Type> types = asm.GetTypes().Where(y => !y.IsAbstract && y.GetInterfaces().Contains(typeof(T))).ToList();
                    // CreateInstance by full name uses the public parameterless constructor, so
                    // each matching type needs one.
                    ItemList.AddRange(types.Select(z => (T)asm.CreateInstance(z.FullName)).ToList());
                }
            }

            return ItemList;
        }

        /// <summary>
        /// 指定したファイルのアセンブリから、クラスTを継承する型のインスタンスを作成する
        /// </summary>
        /// <typeparam name="T">基底クラスの型</typeparam>
        /// <param name="fileName">読み込む対象のファイル</param>
        /// <returns>リストを返す</returns>
        public static List<T> LoadModuleWithMasterClass<T>(string fileName)
            where T : class
        {
            List<T> ItemList = new List<T>();

            if (fileName != null)
            {
                Assembly asm = Assembly.LoadFrom(fileName);

                if (asm != null)
                {
                    // IsSubclassOf is true only for types derived from T, never for T itself, so a
                    // concrete T defined in the file is not instantiated.
                    List<Type> types = asm.GetTypes().Where(y => !y.IsAbstract && y.IsSubclassOf(typeof(T))).ToList();
                    ItemList.AddRange(types.Select(z => (T)asm.CreateInstance(z.FullName)).ToList());
                }
            }

            return ItemList;
        }

        #endregion

        #region "パスに含まれるディスクのドライブレター部分を取得する"

        /// <summary>
        /// パスに含まれるディスクのドライブレター部分を取得する
        /// </summary>
        /// <param name="path">パス</param>
        /// <returns>処理結果</returns>
        public static string GetDriveLetter(string path)
        {
            // Resolves the path to its full form, takes the root and strips colons and slashes:
            // "C:\data\a.txt" gives "C". A relative path takes the current directory's drive, and
            // a Unix path rooted at "/" gives an empty string.
            return System.IO.Path.GetPathRoot(new FileInfo(path).FullName).Replace(":", "").Replace("/", "").Replace(@"\", "");
        }

        /// <summary>
        /// 安全なInsert
        /// </summary>
        /// <param name="baseString"></param>
        /// <param name="index"></param>
        /// <param name="insertString"></param>
        /// <returns></returns>
        public static string SafeInsert(string baseString, int index, string insertString)
        {
            // nullならnullをかえす
            if (baseString == null)
                return null;
            // insertStringがnullならbaseStringをそのまま返す
            if (insertString == null)
                return baseString;
            // indexがマイナスなら0に
            if (index < 0)
                index = 0;

            // baseStringの長さがindexの長さ以上だった場合は、stringを後ろにつなぐ
            if (baseString.Length <= index)
                return baseString + insertString;

            // 文字列を挿入する
            return baseString.Insert(index, insertString);
        }

        #endregion

        #region "一意なGuidを作成する"

        /// <summary>
        /// Guidを元に、36進数の文字列でIDを作成する関数。
        /// </summary>
        public static string CreateID()
        {
            //一意のGuidを生成する
            var guid = Guid.NewGuid();

            // Guid.ToByteArray gives 16 bytes, read as two 8-byte chunks. Each chunk encodes to
            // ID_LENGTH characters, so the result is 26 characters drawn from 0-9 and A-Z.
            var array = guid.ToByteArray();
            var retVal = new StringBuilder();
            for (int i = 0; i < array.Length; i += 8)
            {
                ulong val = 0;
                // The extra j < array.Length bound matters only for a byte count that is not a
                // multiple of 8.
                for (int j = i; j < i + 8 && j < array.Length; j++)
                {
                    // Multiplying by 256 before adding folds the chunk into one ulong with its
                    // first byte most significant; eight bytes fill a ulong exactly, so nothing
                    // overflows.
                    val *= 256;
                    val += array[j];
                }

                // 36進数の文字列に変換する
                retVal.Append(EncodeToIdString(val));
            }

            return retVal.ToString();
        }

        /// <summary>
        /// ulongの値を、文字列に変換する。文字列はID_LENGTHの固定長になる
        /// </summary>
        /// <param name="val">ulongの値</param>
        /// <returns>エンコードされた文字列</returns>
        private static string EncodeToIdString(ulong val)
        {
            StringBuilder retVal = new StringBuilder();
            var itorVal = val;

            // ID_LENGTH is Ceiling(log base 36 of UInt64.MaxValue) = 13: 36^12 is about 4.7e18 and
            // 36^13 about 1.7e20, so 13 digits hold any ulong. Digits are emitted least
            // significant first and padded with '0' on the right, so 37 becomes "11" followed by
            // eleven '0's.
            for (int i = 0; i < ID_LENGTH; i++)
            {
                retVal.Append(ENCODE_STRING[(int)(itorVal % (ulong)ENCODE_STRING.Length)]);
                itorVal /= (ulong)ENCODE_STRING.Length;
            }

            return retVal.ToString();
        }

        #endregion

        #region "パス・ディレクトリ操作"

        /// <summary>
        /// subDirがbaseDirの配下にあるかどうかを判定する
        /// </summary>
        /// <param name="baseDir">基準のディレクトリ</param>
        /// <param name="subDir">判定するディレクトリ</param>
        /// <returns>結果</returns>
        public static bool IsSubDir(string baseDir, string subDir)
        {
            // Blank arguments are never treated as sub-directories.
            if (IsNullOrWhiteSpace(baseDir) || IsNullOrWhiteSpace(subDir))
                return false;

            // 末尾の区切り文字を統一する
            if (baseDir.EndsWith(Path.AltDirectorySeparatorChar.ToString()) || baseDir.EndsWith(Path.DirectorySeparatorChar.ToString()))
            {
                // A trailing separator of either kind is replaced by the primary one; the final
                // comparison trims it off again in any case.
                baseDir = Left(baseDir, baseDir.Length - 1);
                baseDir = baseDir + Path.DirectorySeparatorChar.ToString();
            }

            if (subDir.EndsWith(baseDir + Path.DirectorySeparatorChar.ToString()) || subDir.EndsWith(baseDir + Path.AltDirectorySeparatorChar.ToString()))
            {
                subDir = Left(subDir, subDir.Length - 1);
                subDir = subDir + Path.DirectorySeparatorChar.ToString();
            }

            // From here both paths use only the platform's primary separator, so "C:/data" and
            // "C:\data" compare alike on Windows. Appending a separator to both sides in the final
            // case-sensitive test makes "C:\data2\x" not count as under "C:\data", makes
            // "C:\data\x" count, and makes a directory count as under itself.
            baseDir = baseDir.Replace(Path.AltDirectorySeparatorChar, Path.DirectorySeparatorChar);
            subDir = subDir.Replace(Path.AltDirectorySeparatorChar, Path.DirectorySeparatorChar);

            // 区切り文字まで比べて、名前の先頭が同じだけの隣のフォルダを配下としない
            return (subDir + Path.DirectorySeparatorChar).StartsWith(baseDir.TrimEnd(Path.DirectorySeparatorChar) + Path.DirectorySeparatorChar);
        }

        /// <summary>
        /// 全ての要素を指定した書式で文字列に変換する
        /// </summary>
        /// <param name="data">要素またはその配列</param>
        /// <param name="format">書式</param>
        /// <returns>変換結果のリスト</returns>
        public static List<string> FormatForAll(object data, string format)
        {
            List<string> retVal = new List<string>();
            // data is expanded like ObjectToObjectList, so a string stays one item and null data
            // gives an empty list.
            var objArray = ObjectToObjectArray(data);

            if (!IsListNullOrEmpty(objArray))
            {
                foreach (var obj in objArray)
                {
                    // A non-blank format goes into a composite format item, so format "X2" turns
                    // 255 into "FF". Null elements become null entries, and without a format each
                    // element's ToString is used.
                    if (obj != null && !string.IsNullOrWhiteSpace(format))
                        retVal.Add(string.Format("{0:" + format + "}", obj));
                    else
                        retVal.Add((obj != null) ? obj.ToString() : null);
                }
            }

            return retVal;
        }

        /// <summary>
        /// ディレクトリをコピーする。コピーできなかったファイルがあれば例外を投げる
        /// </summary>
        /// <param name="sourceDirName">コピー元</param>
        /// <param name="destDirName">コピー先</param>
        /// <param name="copySubDirs">サブディレクトリもコピーするかどうか</param>
        public static void CopyDirectory(string sourceDirName, string destDirName, bool copySubDirs)
        {
            // Files are copied first, overwriting same-named files in the destination; then, when
            // copySubDirs is set, each subdirectory is copied by recursion with the same flag.
            // Destination files the source lacks are kept, and the first failing copy throws and
            // stops, leaving what was copied so far.
            DirectoryInfo dir = new DirectoryInfo(sourceDirName);

            if (!Directory.Exists(destDirName))
            {
                Directory.CreateDirectory(destDirName);
            }

            foreach (FileInfo file in dir.GetFiles())
            {
                string destFileName = Path.Combine(destDirName, file.Name);
                file.CopyTo(destFileName, true);
            }

            if (copySubDirs)
            {
                foreach (DirectoryInfo subDir in dir.GetDirectories())
                {
                    string destSubDirName = Path.Combine(destDirName, subDir.Name);
                    CopyDirectory(subDir.FullName, destSubDirName, copySubDirs);
                }
            }
        }

        /// <summary>
        /// "100KB"のような書式の文字列からバイト数を取得する。解釈できない場合は0を返す
        /// </summary>
        /// <param name="input">入力文字列</param>
        /// <returns>バイト数</returns>
        public static long GetSizeFromSizeFormat(string input)
        {
            long size = 0;

            if (input != null)
            {
                MatchCollection matches = m_fileFormat.Matches(input);
                // The anchored regex can match at most once and always has groups 0 to 2, so these
                // checks only rule out a non-match.
                if (matches != null && matches.Count == 1 && matches[0].Groups.Count == 3)
                {
                    Group numberGroup = matches[0].Groups[1];
                    Group unitGroup = matches[0].Groups[2];

                    // The number is parsed as uint, so a count above 4294967295 fails both uint
                    // and int parsing and leaves size 0. "100KB" gives 102400 and "2GB" gives
                    // 2147483648; the math is done in long, so it does not overflow.
                    size = SafeConvertStringToUInt(numberGroup.Value);

                    // The regex admits only upper-case units, so ToUpper changes nothing; "B"
                    // matches no case and keeps the plain count.
                    switch (unitGroup.Value.ToUpper())
                    {
                        case "KB":
                            size *= 1024;
                            break;
                        case "MB":
                            size = size * 1024 * 1024;
                            break;
                        case "GB":
                            size = size * 1024 * 1024 * 1024;
                            break;
                    }
                }
            }

            return size;
        }

        /// <summary>
        /// パスからルートパスの部分を取り除いたパスを返す
        /// </summary>
        /// <param name="path">パス</param>
        /// <param name="rootPath">ルートパス</param>
        /// <returns>ルートパスからの相対パス</returns>
        public static string GetPathFromRootPath(string path, string rootPath)
        {
            if (path == null)
                return null;

            if (rootPath == null)
                return path;

            // The prefix test is made case-insensitive by upper-casing both sides.
            // "C:\Root\sub\a.txt" with root "c:\root" gives "sub\a.txt" once separators left at
            // either end are trimmed, while a path not under the root comes back unchanged.
            if (path.ToUpper().StartsWith(rootPath.ToUpper()))
            {
                string retVal = SafeSubstring(path, rootPath.Length);
                if (retVal != null)
                    retVal = retVal.Trim(Path.DirectorySeparatorChar, Path.AltDirectorySeparatorChar);

                return retVal;
            }

            return path;
        }

        /// <summary>
        /// 基準のパスからの相対パスを作成する
        /// </summary>
        /// <param name="filePath">対象のパス</param>
        /// <param name="referencePath">基準のパス</param>
        /// <returns>相対パス</returns>
        public static string MakeRelativePath(string filePath, string referencePath)
        {
            // referencePath must be non-empty and both paths absolute, since UriKind.Absolute
            // throws otherwise. The trailing separator is added because Uri treats a last segment
            // without one as a file and resolves relative to its parent.
            if (referencePath.Last() != Path.DirectorySeparatorChar && referencePath.Last() != Path.AltDirectorySeparatorChar)
                referencePath = referencePath + Path.DirectorySeparatorChar.ToString();

            Uri fileUri = new Uri(filePath, UriKind.Absolute);
            Uri referenceUri = new Uri(referencePath, UriKind.Absolute);

            // MakeRelativeUri uses '/' separators and escapes characters such as spaces, and
            // UnescapeDataString restores them: "C:\a\b c\d.txt" relative to "C:\a" gives "b
            // c/d.txt".
            return Uri.UnescapeDataString(referenceUri.MakeRelativeUri(fileUri).ToString());
        }

        /// <summary>
        /// 相対パスならルートパスと結合したパスを返す
        /// </summary>
        /// <param name="path">パス</param>
        /// <param name="rootPath">ルートパス</param>
        /// <returns>フルパス</returns>
        public static string GetFullPath(string path, string rootPath)
        {
            // Rooted paths, including ones like "\data" that have a root but no drive, are
            // returned unchanged; anything else is joined onto rootPath by Path.Combine.
            if (Path.IsPathRooted(path))
                return path;

            return Path.Combine(rootPath, path);
        }

        #endregion

        #region "汎用objectをオブジェクトに変換する関数郡"

        /// <summary>
        /// オブジェクトをbyteに変換する
        /// </summary>
        /// <param name="obj"></param>
        /// <returns></returns>
        public static byte SafeToByte(object obj)
        {
            // The object is turned into text and parsed with a fallback of 0, so a boxed int 300
            // gives 0 (too big for byte or sbyte) and "0xFF" gives 255.
            return SafeConvertStringToByte(SafeToString(obj));
        }

        /// <summary>
        /// オブジェクトをsbyteに変換する
        /// </summary>
        /// <param name="obj"></param>
        /// <returns></returns>
        public static sbyte SafeToSByte(object obj)
        {
            // "200" parses only as byte and becomes -56; text that fits neither type gives 0.
            return SafeConvertStringToSByte(SafeToString(obj));
        }

        /// <summary>
        /// オブジェクトをshortに変換する
        /// </summary>
        /// <param name="obj"></param>
        /// <returns></returns>
        public static short SafeToShort(object obj)
        {
            return SafeConvertStringToShort(SafeToString(obj));
        }

        /// <summary>
        /// オブジェクトをushortに変換する
        /// </summary>
        /// <param name="obj"></param>
        /// <returns></returns>
        public static ushort SafeToUShort(object obj)
        {
            return SafeConvertStringToUShort(SafeToString(obj));
        }

        /// <summary>
        /// オブジェクトをuintに変換する
        /// </summary>
        /// <param name="obj"></param>
        /// <returns></returns>
        public static uint SafeToUInt(object obj)
        {
            return SafeConvertStringToUInt(SafeToString(obj));
        }

        /// <summary>
        /// オブジェクトをlongに変換する
        /// </summary>
        /// <param name="obj"></param>
        /// <param name="defaultValue"></param>
        /// <returns></returns>
        public static long SafeToInt64(object obj, long defaultValue = 0)
        {
            // Text that parses as ulong but not long is reinterpreted, so "18446744073709551615"
            // gives -1.
            return SafeConvertStringToInt64(SafeToString(obj), defaultValue);
        }

        /// <summary>
        /// A call with one argument binds here, because C# prefers a candidate that needs no
        /// optional parameter filled in.
        /// </summary>
        public static ulong SafeToUInt64(object obj)
        {
            return SafeConvertStringToUInt64(SafeToString(obj));
        }

        public static ulong SafeToUInt64(object obj, ulong defaultValue = 0)
        {
            return SafeConvertStringToUInt64(SafeToString(obj), defaultValue);
        }

        /// <summary>
        /// オブジェクトをfloatに変換する
        /// </summary>
        /// <param name="obj"></param>
        /// <returns></returns>
        public static float SafeToFloat(object obj)
        {
            // Text goes through float.TryParse in the current culture unless it carries a hex
            // prefix; failure gives 0.
            return SafeConvertStringToFloat(SafeToString(obj));
        }

        public static float SafeToFloat(object obj, float defaultValue)
        {
            return SafeConvertStringToFloat(SafeToString(obj), defaultValue);
        }

        /// <summary>
        /// オブジェクトをdoubleに変換する
        /// </summary>
        /// <param name="obj"></param>
        /// <returns></returns>
        public static double SafeToDouble(object obj)
        {
            return SafeConvertStringToDouble(SafeToString(obj));
        }

        public static double SafeToDouble(object obj, double defaultValue)
        {
            return SafeConvertStringToDouble(SafeToString(obj), defaultValue);
        }

        /// <summary>
        /// オブジェクトをdecimalに変換する
        /// </summary>
        /// <param name="obj"></param>
        /// <returns></returns>
        public static decimal SafeToDecimal(object obj)
        {
            return SafeConvertStringToDecimal(SafeToString(obj));
        }

        #endregion

        #region "List系操作"

        /// <summary>
        /// nullかどうかを確認してから、``IEnumerableの持つ要素``をリストで追加する。(Nullだった時は新規作成する)
        /// </summary>
        public static void SafeAddList<T>(ref List<T> dst, IEnumerable<T> src)
        {
            if (dst == null)
                dst = new List<T>();

            // dst is passed by ref so that a list created here replaces the caller's null
            // variable. src must not be null, since AddRange rejects a null collection.
            dst.AddRange(src);
        }

        public static void SafeAddList<T>(ref List<T> dst, T src)
        {
            if (dst == null)
                dst = new List<T>();

            // Appends a single item, creating the list first when needed.
            dst.Add(src);
        }

        #endregion

        #region "Linqの式木からメンバ情報を抽出する"

        /// <summary>
        /// 匿名関数よりメンバ名を取得する
        /// </summary>
        /// <typeparam name="T"></typeparam>
        /// <param name="name">匿名型</param>
        /// <returns>取得メンバ名</returns>
        public static string GetMemberName<T>(Expression<Func<T>> name)
        {
            // The body must be a member access such as () => settings.Timeout, which gives
            // "Timeout"; a method call or a constant in the lambda makes the cast throw
            // InvalidCastException.
            return ((MemberExpression)name.Body).Member.Name;
        }

        /// <summary>
        /// 匿名関数よりメンバ情報を取得する
        /// </summary>
        /// <typeparam name="T"></typeparam>
        /// <param name="name">匿名型</param>
        /// <returns>メンバ情報</returns>
        public static MemberInfo GetMemberInfo<T>(Expression<Func<T>> name)
        {
            // Returns the FieldInfo or PropertyInfo behind the accessed member, the kinds that
            // SetValue and GetValue accept.
            return ((MemberExpression)name.Body).Member;
        }

        /// <summary>
        /// MemberInfoに情報を設定する
        /// </summary>
        /// <param name="forObject">オブジェクト</param>
        /// <param name="memberInfo">メンバ情報</param>
        /// <param name="value">値</param>
        /// <exception cref="NotImplementedException">不正なメンバ型がきた場合</exception>
        public static void SetValue(object forObject, MemberInfo memberInfo, object value)
        {
            // Only fields and properties can be written, and the null index argument targets a
            // non-indexed property. Other member kinds throw NotImplementedException, and for a
            // static member forObject may be null.
            switch (memberInfo.MemberType)
            {
                case MemberTypes.Field:
                    ((FieldInfo)memberInfo).SetValue(forObject, value);
                    break;
                case MemberTypes.Property:
                    ((PropertyInfo)memberInfo).SetValue(forObject, value, null);
                    break;
                default:
                    throw new NotImplementedException();
            }
        }

        /// <summary>
        /// MemberInfoに情報を取得する
        /// </summary>
        /// <typeparam name="T">戻り値型</typeparam>
        /// <param name="forObject">オブジェクト</param>
        /// <param name="memberInfo">メンバ情報</param>
        /// <returns>値</returns>
        /// <exception cref="NotImplementedException">不正なメンバ型がきた場合</exception>
        public static T GetValue<T>(object forObject, MemberInfo memberInfo)
        {
            // The result is cast from object to T, so for value types T must match the member's
            // exact type: an int property read as long throws.
            switch (memberInfo.MemberType)
            {
                case MemberTypes.Field:
                    return (T)((FieldInfo)memberInfo).GetValue(forObject);
                case MemberTypes.Property:
                    return (T)((PropertyInfo)memberInfo).GetValue(forObject, null);
                default:
                    throw new NotImplementedException();
            }
        }

        #endregion

        #region "FileInfoに対して文字列比較する"

        public static bool EqualsFilePath(FileInfo path1, string path2)
        {
            if (path1 == null && path2 == null)
                return true;

            if ((path1 == null && path2 != null) || (path1 != null && path2 == null))
                return false;

            // path2 is compared as given, not normalised, so only a full path spelled like
            // path1.FullName, case aside, matches; a relative "a.txt" never does. Two nulls are
            // equal.
            return String.Equals(path1.FullName, path2, StringComparison.InvariantCultureIgnoreCase);
        }

        public static bool EqualsFilePath(FileInfo path1, FileInfo path2)
        {
            if (path1 == null && path2 == null)
                return true;

            if ((path1 == null && path2 != null) || (path1 != null && path2 == null))
                return false;

            // Both FullName values are already resolved against the current directory, so relative
            // and absolute spellings of the same file compare equal, ignoring case.
            return String.Equals(path1.FullName, path2.FullName, StringComparison.InvariantCultureIgnoreCase);
        }

        #endregion

        #region "リソースが持っている値をDictionary<object, object>型で受け取る"

        /// <summary>
        /// リソースが持っている値をDictionary<object, object>型で受け取る
        /// </summary>
        /// <param name="resourceType">リソースを持った、Designerで作られるクラス</param>
        /// <returns>リソースの内容のDictionary</returns>
        public static IDictionary<object, object> GetResourceDataAsDictionary(Type resourceType, CultureInfo culture)
        {
            Dictionary<object, object> retVal = new Dictionary<object, object>();

            // Both flags are true, so the set is loaded on demand and missing entries fall back to
            // parent cultures. A null set yields an empty dictionary.
            ResourceSet set = new ResourceManager(resourceType).GetResourceSet(culture, true, true);
            if (set != null)
            {
                foreach (DictionaryEntry resource in set)
                {
                    // Resource names within one set are unique, so Add meets no duplicate keys.
                    retVal.Add(resource.Key, resource.Value);
                }
            }

            return retVal;
        }

        public static IDictionary<object, object> GetResourceDataAsDictionary(Type resourceType)
        {
            // The invariant culture selects the neutral resources.
            return GetResourceDataAsDictionary(resourceType, CultureInfo.InvariantCulture);
        }
        #endregion

        #region "文字列が一定の長さを超えたら...をつける"

        /// <summary>
        /// 文字列に...をつける
        /// </summary>
        /// <param name="text">入力文字列</param>
        /// <param name="length">最大長</param>
        /// <returns>出力文字列</returns>
        public static string GetShortText(string text, int length)
        {
            // The result can be up to length + 3 characters: "abcdef" with 3 gives "abc...". Text
            // of exactly length characters is returned as is, and a negative length makes
            // SafeSubstring return "", so the result is "...".
            if (text == null)
                return null;
            else if (text.Length > length)
                return SafeSubstring(text, 0, length) + "...";
            return text;
        }

        #endregion

        #region "ディレクトリサイズとEnum変換"
        /// <summary>ディレクトリのサイズを返却する。サブディレクトリがあった場合は再帰的に返却する
        /// サイズが取得できなかった場合は、-1を返却する
        /// </summary>
        /// <param name="dirName">ディレクトリのフルパス</param>
        /// <returns>ディレクトリのサイズ</returns>
        public static long GetDirSize(string dirName)
        {
            try
            {
                // Any failure, such as a missing directory or a subfolder that cannot be read,
                // yields -1 instead of a partial size.
                return GetDirSize(new DirectoryInfo(dirName));
            }
            catch
            {
                return -1;
            }
        }

        /// <summary>ディレクトリのサイズを返却する。サブディレクトリがあった場合は再帰的に返却する</summary>
        /// <param name="dirInfo">ディレクトリ</param>
        /// <returns>ディレクトリのサイズ</returns>
        private static long GetDirSize(DirectoryInfo dirInfo)
        {
            // Sums the lengths of every file in the tree in one pass over
            // SearchOption.AllDirectories; a tree without files gives 0.
            return dirInfo.EnumerateFiles("*", SearchOption.AllDirectories).Sum(x => x.Length);
        }


        public static T ParseEnum<T>(string value)
        {
            // Matching ignores case, and Enum.Parse also accepts numeric text and comma-separated
            // names, so "5" gives (T)5 even when 5 is not a defined member. Null, empty or unknown
            // names throw.
            return (T)Enum.Parse(typeof(T), value, true);
        }

        public static T ParseEnum<T>(string value, T defaultValue)
        {
            try
            {
                if (value == null)
                    return defaultValue;

                // Same parsing as above, but every failure, including a T that is not an enum
                // type, returns defaultValue.
                return (T)Enum.Parse(typeof(T), value, true);
            }
            catch
            {
                return defaultValue;
            }
        }

        #endregion

        #region "大文字小文字変換系"

        /// <summary>
        /// ToUpperの安全版
        /// </summary>
        /// <param name="input"></param>
        /// <returns></returns>
        public static string SafeToUpper(string input)
        {
            // Uses the current culture; null passes through unchanged.
            return (input == null) ? input : input.ToUpper();
        }

        public static string SafeToLower(string input)
        {
            return (input == null) ? input : input.ToLower();
        }

        #endregion

        #region "XMLシリアライズ系"

        /// <summary>
        /// XMLシリアライズしたときの文字列を比較する
        /// </summary>
        public static int CompareAfterXmlSerialized<T>(T a1, T a2)
        {
            XmlSerializer xmlS = new XmlSerializer(typeof(T));

            using (MemoryStream mems1 = new MemoryStream())
            {
                using (MemoryStream mems2 = new MemoryStream())
                {
                    using (StreamReader reader = new StreamReader(mems1))
                    {
                        using (StreamReader reader2 = new StreamReader(mems2))
                        {
                            // Both values are serialized into memory streams and read back as
                            // text. The Seek calls rewind each stream, because Serialize leaves it
                            // positioned at the end, where ReadToEnd would return an empty string.
                            xmlS.Serialize(mems1, a1);
                            xmlS.Serialize(mems2, a2);

                            mems1.Seek(0, SeekOrigin.Begin);
                            mems2.Seek(0, SeekOrigin.Begin);

                            var str1 = reader.ReadToEnd();
                            var str2 = reader2.ReadToEnd();

                            // A culture-sensitive string comparison, so 0 means the two XML texts
                            // compare equal, which is not the same as every field of the objects
                            // being equal.
                            return str1.CompareTo(str2);
                        }
                    }
                }
            }
        }

        /// <summary>
        /// XMLのシリアライズ
        /// </summary>
        public static string SerializeXmlString<T>(T input)
        {
            using (MemoryStream mems = new MemoryStream())
            {
                using (StreamReader reader = new StreamReader(mems))
                {
                    XmlSerializer xmlS = new XmlSerializer(typeof(T));
                    xmlS.Serialize(mems, input);
                    // The reader was created before writing but reads only after this rewind.
                    mems.Seek(0, SeekOrigin.Begin);
                    return reader.ReadToEnd();
                }
            }
        }

        public static T DeserializeXmlString<T>(string input)
        {
            // Encodes the text as UTF-8 and deserializes the bytes with the same reader settings.
            return DeserializeXmlByteArray<T>(System.Text.UTF8Encoding.UTF8.GetBytes(input));
        }

        /// <summary>
        /// XMLのデシリアライズ
        /// </summary>
        public static T DeserializeXmlByteArray<T>(byte[] input)
        {
            using (MemoryStream mems = new MemoryStream(input))
            {
                // DtdProcessing.Prohibit makes the reader throw on any DOCTYPE declaration, and
                // the null XmlResolver keeps it from fetching external resources. A document that
                // does not fit T's XML shape makes Deserialize throw InvalidOperationException.
                XmlReaderSettings settings = new XmlReaderSettings { DtdProcessing = DtdProcessing.Prohibit, XmlResolver = null };
                using (XmlReader reader = XmlReader.Create(mems, settings))
                {
                    XmlSerializer xmlS = new XmlSerializer(typeof(T));
                    return (T)xmlS.Deserialize(reader);
                }
            }
        }

        #endregion

        #region 名前を変更する
        public static void RenameFile(string oldName, string newName)
        {
            // original keeps the starting path so the catch block can move the file back before
            // rethrowing.
            var original = oldName;

            // 大文字小文字を変更しただけの要件の場合は、一時フォルダから移動する必要がある
            if (oldName.ToUpper() == newName.ToUpper())
            {
                // On a case-insensitive file system "a.txt" and "A.txt" name the same entry, so
                // the file first moves to a temporary name in the same folder and oldName now
                // points there.
                oldName = MoveFileToTemporary(oldName);
            }

            try
            {
                File.Move(oldName, newName);
            }
            catch
            {
                File.Move(oldName, original);
                throw;
            }
        }

        /// <summary>
        /// ディレクトリの名前を変更する。
        /// </summary>
        /// <param name="oldName">古いフォルダ</param>
        /// <param name="newName">新しいフォルダ</param>
        public static void RenameFolder(string oldName, string newName)
        {
            // Unlike RenameFile, the folder is copied to the new name and then the source is
            // deleted, so disk space for a second copy is needed during the operation.
            var original = oldName;

            // 大文字小文字を変更しただけの要件の場合は、一時フォルダから移動する必要がある
            if (oldName.ToUpper() == newName.ToUpper())
            {
                oldName = MoveFolderToTemporary(oldName);
            }

            try
            {
                // コピーしてから、古いものを削除する。
                CommonUtils.CopyDirectory(oldName, newName, true);
                // The source is deleted only after the whole copy has succeeded.
                Directory.Delete(oldName, true);
            }
            catch
            {
                // 一時フォルダに移動した場合だけ元に戻す（同じ場所への移動はファイルを削除してしまう）
                if (oldName != original)
                    MoveDirectory(oldName, original);
                throw;
            }
        }

        /// <summary>
        /// ユーザ指定のディレクトリに対してMoveするメソッド
        /// </summary>
        public static void MoveDirectory(string source, string target)
        {
            // Trailing backslashes and spaces are removed so the prefix replacement below maps
            // paths consistently; a trailing '/' is not removed.
            var sourcePath = source.TrimEnd('\\', ' ');
            var targetPath = target.TrimEnd('\\', ' ');

            if (!Directory.Exists(targetPath))
            {
                Directory.CreateDirectory(targetPath);
            }

            // Every subdirectory is recreated first by replacing the source prefix with the
            // target, which also recreates empty folders that the file loop would never reach.
            foreach (var dir in Directory.EnumerateDirectories(sourcePath, "*", SearchOption.AllDirectories))
            {
                var dirToCreate = dir.Replace(sourcePath, targetPath);
                if (!Directory.Exists(dirToCreate))
                {
                    Directory.CreateDirectory(dirToCreate);
                }
            }

            // Files are grouped by folder and moved one by one; a file already at the destination
            // is deleted first, because File.Move does not overwrite an existing file.
            foreach (var group in Directory
                .EnumerateFiles(sourcePath, "*", SearchOption.AllDirectories)
                .GroupBy(s => Path.GetDirectoryName(s)))
            {
                var dirToMove = group.Key.Replace(sourcePath, targetPath);
                foreach (var file in group)
                {
                    var dest = Path.Combine(dirToMove, Path.GetFileName(file));
                    if (File.Exists(dest))
                    {
                        File.Delete(dest);
                    }
                    File.Move(file, dest);
                }
            }

            // The source tree, now holding only empty folders, is deleted using the untrimmed
            // path.
            Directory.Delete(source, true);
        }

        private static string MoveFileToTemporary(string name)
        {
            // The temporary name is placed in the file's own folder, so the move stays on the same
            // volume.
            var pInfo = SplitDirAndFile(name);

            while (true)
            {
                var tmpGuid = CreateID();
                var tmpFileName = Path.Combine(pInfo.Item1, tmpGuid);

                if (!File.Exists(tmpFileName))
                {
                    File.Move(name, tmpFileName);
                    return tmpFileName;
                }

                // On a name clash it pauses 1 ms and draws a new 26-character ID.
                Thread.Sleep(1);
            }
        }

        /// <summary>
        /// フォルダ名で一時フォルダに移動する
        /// </summary>
        /// <param name="name"></param>
        /// <returns></returns>
        private static string MoveFolderToTemporary(string name)
        {
            var info = new DirectoryInfo(name);
            var pInfo = info.Parent;

            if (pInfo == null)
            {
                // A root directory has no parent to hold a temporary sibling, so
                // DirectoryNotFoundException is thrown.
                throw new DirectoryNotFoundException();
            }

            while (true)
            {
                var tmpGuid = CreateID();
                var tmpDirName = Path.Combine(pInfo.FullName, tmpGuid);

                if (!Directory.Exists(tmpDirName))
                {
                    // Moving within the same parent renames the folder in place under the
                    // temporary ID.
                    Directory.Move(name, tmpDirName);
                    return tmpDirName;
                }

                Thread.Sleep(1);
            }
        }

        #endregion

        #region 一部の例外からエラーコードを抽出するモジュール

        /// <summary>
        /// 一部の例外からエラーコードを取得する
        /// </summary>
        /// <param name="ex">例外</param>
        /// <returns></returns>
        public static int GetErrorCode(Exception ex)
        {
            // Looks only one level deep: a Win32Exception passed directly or as the immediate
            // inner exception. Deeper nesting, or any other exception type, gives the fixed
            // fallback code.
            var exWin = ex as System.ComponentModel.Win32Exception ?? ex.InnerException as System.ComponentModel.Win32Exception;

            return (exWin != null) ? exWin.NativeErrorCode : -2138566655;
        }

        /// <summary>
        /// 16進数でエラーコードを受け取る
        /// </summary>
        /// <param name="ex">例外</param>
        /// <returns>16進数エラーコード</returns>
        public static string GetErrorCodeHex(Exception ex)
        {
            // X8 prints the 32-bit two's complement, so -1 becomes "FFFFFFFF" and 5 becomes
            // "00000005".
            return GetErrorCode(ex).ToString("X8");
        }

        /// <summary>
        /// 16進数でエラーコードを受け取る
        /// </summary>
        /// <param name="code">エラーコード</param>
        /// <returns>16進数エラーコード</returns>
        public static string GetErrorCodeHex(uint code)
        {
            // Eight digits with leading zeros: 255 becomes "000000FF".
            return code.ToString("X8");
        }

        #endregion

        #region 16進数の文字列かどうかチェックする
        /// <summary>
        /// 16進数の文字のみで構成されているかどうか
        /// </summary>
        /// <param name="input"></param>
        /// <returns></returns>
        public static bool IsHexString(string input)
        {
            if (CommonUtils.IsNullOrWhiteSpace(input))
                return false;

            // Upper-casing lets lower-case digits pass: "1f" is true, while "0x1F" and "1F " are
            // false, because prefixes, signs, dots and white space are not hex digits.
            input = input.ToUpper();

            foreach (var item in input)
            {
                if (!"0123456789ABCDEF".Contains(item))
                    return false;
            }

            return true;
        }
        #endregion

        #region 符号付きと符号なしをキャストする
        public static long UInt64ToInt64(ulong src)
        {
            // Reinterprets the bits in the default unchecked context: ulong.MaxValue becomes -1,
            // and values up to long.MaxValue keep their value.
            return (long)src;
        }

        public static ulong Int64ToUInt64(long src)
        {
            // Reinterprets the bits: -1 becomes 18446744073709551615.
            return (ulong)src;
        }
        #endregion

        #region UIを統一化するテクニック

        /// <summary>
        /// Textlabelのテキストの語尾の:または：を無くす
        /// </summary>
        /// <param name="input"></param>
        /// <returns></returns>
        public static string TrimEndLabelText(string input)
        {
            var output = input;

            if (!string.IsNullOrEmpty(output))
            {
                // Colons are trimmed before white space, so only colons at the very end go: "Name
                // :" gives "Name", while "Name: " keeps its colon and gives "Name:". Both the
                // ASCII and the full-width colon are removed, and null or empty input passes
                // through.
                output = output.TrimEnd(':', '：');
                output = output.Trim();
            }
            return output;
        }

        #endregion
    }
}
