/*
 * Reads semicolon-separated key=value connection strings in two ways. GetAdoOptionValue scans
 * characters by hand to pull out one key's value, while GetAdoOtherParameter rebuilds the string
 * through ConnStringParser with chosen keys removed.
 */
using System;
using System.Collections.Generic;

namespace CommonHelpers
{
    /// <summary>
    /// 各種DBの接続文字列を扱う際に使用するユーティリティクラス
    /// </summary>
    public static class DatabaseConnectionUtils
    {
        /// <summary>
        /// Keys match case-insensitively after trimming, but values come back untrimmed and keep
        /// any double quotes. Inside double quotes, ';' and '=' are literal, and any '=' after the
        /// first in a pair belongs to the value. For src A=1;B="x;y" and name B, pair A is reset at
        /// the first ';', the quoted ';' is kept, and "x;y" is returned with its quotes. A missing
        /// key gives an empty string; null or empty src gives null.
        /// </summary>
        public static string GetAdoOptionValue(string src, string name)
        {
            bool quotFlag = false;
            bool equalFlag = false;
            string key = "";
            string value = "";

            if (String.IsNullOrEmpty(src))
            {
                return null;
            }

            for (int i = 0; i < src.Length; ++i)
            {
                char c = src[i];
                if (c == '"')
                {
                    quotFlag = !quotFlag;
                }

                // 値の中の'='は値の一部として扱う
                if (c == '=' && !quotFlag && !equalFlag)
                {
                    equalFlag = true;
                }
                else if (c == ';' && !quotFlag)
                {
                    key = key.Trim();
                    if (0 == String.Compare(key, name, StringComparison.OrdinalIgnoreCase))
                    {
                        // A matched key with a blank value returns an empty string; otherwise the
                        // loop stops and the collected value is returned.
                        if (!String.IsNullOrWhiteSpace(value))
                        {
                            break;
                        }
                        else
                        {
                            // 空白
                            return String.Empty;
                        }
                    }
                    else
                    {
                        value = "";
                        key = "";
                        equalFlag = false;
                    }
                }
                else
                {
                    if (equalFlag)
                    {
                        value += c;
                    }
                    else
                    {
                        key += c;
                    }

                    // The last character closes the final pair, which has no trailing ';'.
                    if (i == src.Length - 1)
                    {
                        key = key.Trim();
                        if (0 == String.Compare(key, name, StringComparison.OrdinalIgnoreCase))
                        {
                            if (!String.IsNullOrWhiteSpace(value))
                            {
                                break;
                            }
                            else
                            {
                                // 空白
                                value = "";
                                break;
                            }
                        }
                        else if (String.IsNullOrWhiteSpace(name) && !equalFlag)
                        {
                            value = key;
                            break;
                        }
                        else
                        {
                            value = "";
                            break;
                        }
                    }
                }
            }

            return value;
        }

        /// <summary>
        /// Parsing goes through ConnStringParser, so malformed input raises its ArgumentException,
        /// and removal matches keys case-insensitively. A null or blank target also throws, because
        /// the parser rejects empty keys, and a key that is absent is ignored. The result is
        /// rebuilt by ConnStringParser.ToString, which adds quotes or braces where needed, so it
        /// can differ from the original text.
        /// </summary>
        public static string GetAdoOtherParameter(string src, IList<string> targets)
        {
            if (String.IsNullOrEmpty(src))
            {
                return null;
            }

            var c = new ConnStringParser(src);
            foreach (var target in targets)
            {
                c.Remove(target);
            }
            return c.ToString();

        }
    }
}
