/*
 * Expands placeholders in a template string. {SYSDATE} and {SYSDATE:format} tags become a
 * timestamp fixed when the parser was built, and numbered placeholders such as {0} are then filled
 * from the constructor's arguments through string.Format. A null argument list is stored as an
 * empty list, so a template that uses {0} then makes string.Format throw.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text.RegularExpressions;

/// <summary>
/// タグパーサ
/// </summary>
namespace CommonHelpers
{
    public class TagParser
    {
        protected DateTime _sysDate;
        protected List<object> _args;

        /// <summary>
        /// コンストラクタ
        /// </summary>
        /// <param name="args"></param>
        public TagParser(IEnumerable<object> args)
        {
            if (args != null)
            {
                _args = args.ToList();
            }
            else
            {
                _args = new List<object>();
            }
            // Captured once, so every tag this instance expands, across all calls, shows the same
            // time.
            _sysDate = DateTime.Now;
        }

        /// <summary>
        /// コンストラクタ
        /// </summary>
        /// <param name="dt"></param>
        /// <param name="args"></param>
        public TagParser(DateTime dt, IEnumerable<object> args)
        {
            if (args != null)
            {
                _args = args.ToList();
            }
            else
            {
                _args = new List<object>();
            }
            _sysDate = dt;
        }

        /// <summary>
        /// テキスト中のタグを変換する
        /// http://iebeta.uservoice.com/forums/12471-internet-explorer-8beta-feedback/suggestions/288079-support-string-format-json-style-expandos
        /// を参考
        /// </summary>
        /// <param name="input"></param>
        /// <returns></returns>
        public virtual string ReplaceTags(string input)
        {
            if (input == null)
            {
                return null;
            }
            // Dates must be substituted first, because string.Format throws FormatException on the
            // non-numeric {SYSDATE} placeholder. At 9:05, "{SYSDATE:HH} {0}" with args ["a"] gives
            // "09 a".
            input = ReplaceSysDateTag(input);
            return string.Format(input, _args.ToArray());
        }


        /// <summary>
        /// {SYSDATE:format}タグを変換する
        /// </summary>
        /// <param name="input"></param>
        /// <returns></returns>
        protected string ReplaceSysDateTag(string input)
        {
            if (input == null)
            {
                return null;
            }

            input = _sysDateReg.Replace(input, match =>
            {
                // Group 2 is the text after the colon, and the pattern stops it at the first '}'.
                // {SYSDATE} and {SYSDATE:} both leave it empty and use DateTime's default
                // ToString, while {SYSDATE:HHmm} passes HHmm as the format.
                string f = match.Groups[2].Value;
                if (f.Length == 0)
                {
                    return _sysDate.ToString();
                }
                else
                {
                    return _sysDate.ToString(f);
                }
            });

            return input;
        }

        //インスタンスを再利用するため、staticにして使い回す
        //{SYSDATE:format}タグの正規表現
        static Regex _sysDateReg = new Regex(@"\{SYSDATE(:([^\}]*)?|)\}");

    }
}
