using System;
using System.Runtime.InteropServices;

namespace CommonHelpers
{
    using System.Collections;
    using System.Collections.Generic;
    using System.Text;

    /// <summary>
    /// Parser for Connection-String.
    /// If you appoint several the same keys(e.g. "AAA=BBB;AAA=CCC"),
    /// valid value is last appointed value.
    /// If you appoint key-name that contains space(e.g. "   aa    =BBB"),
    /// treated as a key-name("aa")
    /// <para>---- Supported value-escape-type(e.g."Hoge=val") ----</para>
    /// <para>"Hoge={val}"</para>
    /// <para>"Hoge='val'"</para>
    /// <para>"Hoge="val""</para>
    /// <para>"Hoge=val"(without escape)</para>
    /// <para>Hoge=val(without escape)</para>
    /// <para>--------</para>
    /// </summary>
    [ComVisible(false)]
    public class ConnStringParser
    {
        /// <summary>
        /// key-info.
        /// </summary>
        private class OptionKey
        {
            /// <summary>
            /// key.
            /// </summary>
            public string Key { get; private set; }

            /// <summary>
            /// DisplyName
            /// </summary>
            public string DisplayName { get; private set; }

            /// <summary>
            /// 
            /// </summary>
            /// <param name="key"></param>
            public OptionKey(string key)
            {
                if (key == null)
                {
                    throw new ArgumentException();
                }
                // Surrounding spaces are dropped and a blank key is rejected, so ContainsKey,
                // GetOption and Remove throw ArgumentException for a null or blank key.
                string tmp = key.Trim();
                if (string.IsNullOrEmpty(tmp))
                {
                    throw new ArgumentException();
                }
                // Key is the upper-cased comparison form, and DisplayName keeps the spelling used
                // for output. Equality and hashing use only Key, so "aaa" and "AAA" are one
                // option.
                this.Key = tmp.ToUpper();
                this.DisplayName = tmp;
            }

            /// <summary>
            /// 
            /// </summary>
            public override int GetHashCode()
            {
                return this.Key.GetHashCode();
            }

            /// <summary>
            /// 
            /// </summary>
            public override bool Equals(object obj)
            {
                return (obj is OptionKey && this.Key == ((OptionKey)obj).Key);
            }
        }

        /// <summary>
        /// KeyInfo
        /// </summary>
        private class KeyInfo
        {
            /// <summary>
            /// Key
            /// </summary>
            public string Key
            {
                get;
                set;
            }
            /// <summary>
            /// HasValue
            /// </summary>
            public bool HasValue
            {
                get;
                set;
            }
        }

        /// <summary>
        /// OptionMap
        /// </summary>
        private Dictionary<OptionKey, string> _optionMap = new Dictionary<OptionKey, string>();

        // -- PUBLIC METHODS --
        /// <summary>
        /// Constructor
        /// initialize empty.
        /// </summary>
        public ConnStringParser()
        {
            Initialize(string.Empty);
        }

        /// <summary>
        /// Constructor
        /// </summary>
        /// <param name="optionString">connection-string</param>
        public ConnStringParser(string optionString)
        {
            // set option info.
            Initialize(optionString ?? string.Empty);
        }



        /// <summary>
        /// Contents
        /// </summary>
        public string Contents
        {
            get { return this.ToString(); }
            // The new text is parsed into a fresh map. A malformed string throws and leaves the
            // map empty. Null also throws, because the constructor's null guard is not applied
            // here.
            set { Initialize(value); }
        }

        /// <summary>
        /// <para>Apply checking that containing option-item.</para> 
        /// </summary>
        /// <returns>return only when the value of "bool" type exists.</returns>
        public bool ContainsKey(string key)
        {
            return this._optionMap.ContainsKey(new OptionKey(key));
        }

        /// <summary>
        /// <para>Apply to get/set option-item. </para>
        /// <para>Set and remove option-item when "set" value is null.</para>
        /// If you appoint key that isn't supported, you'll get exception.
        /// Checked as an item to the one that exists when using indexer, 
        /// so note on using it.
        /// </summary>
        /// <param name="key">Key</param>
        public string this[string key]
        {
            get
            {
                return this.GetOption(key);
            }
            set
            {
                // A blank key is rejected here, before a null value could route it to Remove.
                string tmp = key == null ? string.Empty : key.Trim();
                if (string.IsNullOrEmpty(tmp))
                {
                    throw new ArgumentException();
                }
                // Null removes the option instead of storing it, so the map never holds null
                // values.
                if (value == null)
                {
                    this.Remove(tmp);
                    return;
                }
                // Assigning to an existing entry replaces only the value. The key object, and with
                // it DisplayName, stays from the first spelling.
                this._optionMap[new OptionKey(tmp)] = value;
            }
        }

        /// <summary>
        /// Get option.
        /// If option do not exist, return null.
        /// </summary>
        /// <param name="key">key</param>
        /// <returns>option value</returns>
        public string GetOption(string key)
        {
            return !ContainsKey(key) ? null : _optionMap[new OptionKey(key)];
        }

        /// <summary>
        /// Initialize option-info.
        /// </summary>
        /// <param name="optionString">Connection-string.</param>
        private void Initialize(string optionString)
        {
            try
            {
                // Clearing first makes a repeated Initialize replace the options rather than merge
                // them.
                this._optionMap.Clear();

                // set-option info.
                Queue<char> queue = new Queue<char>(optionString);
                // Each pass consumes one key and, if '=' followed, its value up to and including
                // the ';'. Later duplicates overwrite earlier values, so "A=1;A=2" keeps 2.
                while (queue.Count > 0)
                {
                    // Read Key-Info.
                    KeyInfo keyInfo = this.ReadKey(queue);

                    // Read Value.
                    string value = keyInfo.HasValue ? this.ReadValue(queue) : string.Empty;

                    // set option
                    this._optionMap[new OptionKey(keyInfo.Key)] = value;

                }
            }
            catch
            {
                // Clearing before rethrowing means a parse failure never leaves a partly filled
                // map.
                this._optionMap.Clear();
                throw;
            }
        }

        /// <summary>
        /// Remove the left-whitespace in Queue
        /// </summary>
        private void RemoveLeftWhitespace(Queue<char> queue)
        {
            while (queue.Count > 0)
            {
                // Only the space character is skipped. Tabs and line breaks stay part of the key
                // or value.
                if (queue.Peek() != ' ')
                {
                    break;
                }
                queue.Dequeue();
            }
        }

        /// <summary>
        /// It's in charge of reading key.
        /// Inspect the last character(=)
        /// </summary>
        /// <param name="queue">read-queue.</param>
        /// <returns>KeyInfo</returns>
        private KeyInfo ReadKey(Queue<char> queue)
        {
            // remove left-whitespace.
            this.RemoveLeftWhitespace(queue);

            // A key ends at the first '=' or ';', so "A;B=1" gives A with an empty value. An empty
            // key, as from ";;" or "=x", makes OptionKey throw.
            StringBuilder keySb = new StringBuilder();
            while (queue.Count > 0)
            {
                var ch = queue.Dequeue();
                if (ch == '=')
                {
                    // read to '='
                    return new KeyInfo() { Key = keySb.ToString().TrimEnd(new char[] { ' ' }), HasValue = true };
                }
                else if (ch == ';')
                {
                    // In case of that there is no '=' and read to ';'
                    return new KeyInfo() { Key = keySb.ToString().TrimEnd(new char[] { ' ' }), HasValue = false };
                }
                keySb.Append(ch);
            }
            // In case of that there is no '=' and read to string-end.
            return new KeyInfo() { Key = keySb.ToString().TrimEnd(new char[] { ' ' }), HasValue = false };
        }

        /// <summary>
        /// Value escape type.
        /// </summary>
        private enum EscapeType
        {
            None,           // without escape
            Parentheses,    // items(..)
            Brackets,       // items[..]
            Braces,         // items{..}
            AngleBrackets,  // items<..>
            DoubleQuate,    // items".."
            SingleQuate     // item'..'
        }

        /// <summary>
        /// Escape-symbol
        /// </summary>
        private static readonly Dictionary<char, char> ESCAPE_PAIR =
            new Dictionary<char, char>() { { '{', '}' }, { '\'', '\'' }, { '"', '"' } };

        /// <summary>
        /// read value.
        /// judge escape-type of value
        /// </summary>
        /// <param name="queue">read-queue</param>
        /// <returns>read value</returns>
        private string ReadValue(Queue<char> queue)
        {
            // remove left-whitespace.
            this.RemoveLeftWhitespace(queue);

            // If there is not queue to be read, return empty-sting.
            if (queue.Count == 0)
            {
                return string.Empty;
            }

            // With no opening delimiter both stay '\0', so the escape branches below do not match
            // ordinary text.
            char escapeStart = '\0';
            char escapeEnd = '\0';
            // Only '{', '\'' or '"' as the value's first non-space character starts an escaped
            // value. The same character later in the value is plain text.
            if (ESCAPE_PAIR.ContainsKey(queue.Peek()))
            {
                escapeStart = queue.Peek();
                escapeEnd = ESCAPE_PAIR[escapeStart];
            }

            int escapeCount = 0;
            StringBuilder valueSb = new StringBuilder();
            while (queue.Count > 0)
            {
                char ch = queue.Dequeue();

                // read opening-bracket.
                if (ch == escapeStart)
                {
                    // With braces every '{' nests one level deeper, so "{a{b}c}" yields a{b}c.
                    // With quotes, where start equals end, only the first one opens and later ones
                    // are handled as closing.
                    if ((escapeCount == 0) || (escapeStart != escapeEnd))
                    {
                        valueSb.Append(ch);
                        escapeCount++;
                        continue;
                    }
                }

                // read closing-bracket.
                if (ch == escapeEnd)
                {
                    // Inside double quotes a doubled quote stands for one quote, so "a""b" yields
                    // a"b. Single quotes have no such doubling, and the first inner quote closes
                    // the value.
                    if ((escapeEnd == '"') && (queue.Count > 0) && (queue.Peek() == '"'))
                    {
                        //  Processing of that double-double-quates mean double-quates. 
                        valueSb.Append('"');
                        queue.Dequeue();
                    }
                    else
                    {
                        valueSb.Append(ch);
                        escapeCount--;

                        // value end analyze.
                        if (escapeCount == 0)
                        {
                            // remove left-whitespace.
                            this.RemoveLeftWhitespace(queue);

                            // If there is not queue to be read, return empty-sting.
                            ch = '\0';
                            if (queue.Count > 0)
                            {
                                ch = queue.Dequeue();
                            }

                            switch (ch)
                            {
                                case '\0':  // read to string-end.
                                case ';':   // read to ';'
                                    this.RemoveLeftWhitespace(queue);
                                    // This strips the outer delimiters kept in valueSb, so "{a;b}"
                                    // yields a;b. Spaces inside the delimiters are kept.
                                    return valueSb.ToString().Substring(1, valueSb.Length - 2);
                                default:    // In case of that end escape-bracket dose not appear.
                                    // Anything other than spaces between the closing delimiter and
                                    // the next ';' is rejected, as in 'a'b.
                                    throw new ArgumentException("There is no ending-bracket corresponding to the opening-bracket.");
                            }
                        }
                    }
                }
                else
                {
                    // normal reading end.
                    if ((ch == ';') && (escapeCount == 0))
                    {
                        // The ';' is consumed here, so the next ReadKey starts at the following
                        // key.
                        break;
                    }
                    // redundant value.
                    if ((ch == '=') && (escapeCount == 0))
                    {
                        // An unescaped '=' in a value is rejected, so A=b=c must be written as
                        // A="b=c".
                        throw new ArgumentException("A redundant value is appointed.");
                    }
                    valueSb.Append(ch);
                }
            }

            // If the read value has the escape value, 
            // final consistency reading judge.
            if (escapeCount > 0)
            {
                // This is reached when the input ends before the closing delimiter, as in A={abc.
                throw new ArgumentException("There is no ending-bracket corresponding to the opening-bracket.");
            }

            // remove left-whitespace.
            this.RemoveLeftWhitespace(queue);

            // return value.
            return valueSb.ToString().TrimEnd(new char[] { ' ' });
        }

        /// <summary>
        /// Remove item, if the key isn't supported, nothing happens.
        /// </summary>
        /// <param name="key">key</param>
        public void Remove(string key)
        {
            // This throws ArgumentException for a null or blank key, like ContainsKey.
            this._optionMap.Remove(new OptionKey(key));
        }

        /// <summary>
        /// 指定した値での Escape Type を取得
        /// </summary>
        private EscapeType GetEscapeType(string val)
        {
            // 最初と最後の空白をトリム
            string tmp = val.Trim();

            // 空文字の場合
            if (string.IsNullOrEmpty(tmp))
            {
                return EscapeType.None;
            }

            // エスケープ済みか調べる
            if (ESCAPE_PAIR.ContainsKey(tmp[0]) && tmp[tmp.Length - 1] == ESCAPE_PAIR[tmp[0]])
            {
                // エスケープされている場合は何もしない
                return EscapeType.None;
            }

            // A value already wrapped in a matching pair, such as {x} or 'x', is written as it is.
            // Otherwise match records whether delimiters are needed: the value holds ';', '=', a
            // space or a delimiter character.
            bool match = false;
            // The candidates are listed in order of preference. Each delimiter character found
            // removes itself, and '}' also rules out braces. For example, "a b" gives Braces,
            // "it's x" gives Braces, and "a}b;" gives DoubleQuate.
            List<char> escapeChar = new List<char> { '{', '"', '\'' };
            foreach (var ch in tmp)
            {
                // '}'を含む値は{..}で囲めない
                if (ch == '}')
                {
                    escapeChar.Remove('{');
                }
                if (escapeChar.IndexOf(ch) >= 0)
                {
                    escapeChar.Remove(ch);
                    match = true;
                    continue;
                }
                else if (ch == ';' || ch == '=' || ch == ' ')
                {
                    match = true;
                }
            }
            if (escapeChar.Count == 0)
            {
                // With all three characters present, only double quotes can still wrap the value,
                // because inner quotes are doubled below.
                return EscapeType.DoubleQuate;
            }
            else if (match && escapeChar.Count != 0)
            {
                switch (escapeChar[0])
                {
                    case '"':
                        return EscapeType.DoubleQuate;
                    case '\'':
                        return EscapeType.SingleQuate;
                    case '{':
                        return EscapeType.Braces;
                    default:
                        return EscapeType.None;
                }

            }

            return EscapeType.None;
        }

        /// <summary>
        /// 接続文字列
        /// </summary>
        public override string ToString()
        {
            // エスケープ文字を組んだCollectionを作成(キー同志のため、セミコロンは常に必要)
            List<string> tmpList = new List<string>();
            // Emitted values are trimmed, so leading or trailing spaces in a value do not survive
            // a round trip.
            foreach (KeyValuePair<OptionKey, string> option in this._optionMap)
            {
                // 空文字や存在しない場合
                string tmp = option.Value == null ? string.Empty : option.Value.Trim();
                if (string.IsNullOrEmpty(tmp))
                {
                    // An empty value is written as the bare key, which Initialize reads back as
                    // that key with an empty value.
                    tmpList.Add(option.Key.DisplayName);
                    continue;
                }

                // The untrimmed value is passed, but GetEscapeType trims it itself, so both see
                // the same text.
                EscapeType escapeType = this.GetEscapeType(option.Value);
                string start = string.Empty;
                string end = string.Empty;
                switch (escapeType)
                {
                    case EscapeType.Braces:
                        start = "{";
                        end = "}";
                        break;
                    case EscapeType.DoubleQuate:
                        start = "\"";
                        end = "\"";
                        // Only double-quote escaping doubles inner quotes, which matches how
                        // ReadValue undoes it.
                        tmp = tmp.Replace("\"", "\"\"");
                        break;
                    case EscapeType.SingleQuate:
                        start = "'";
                        end = "'";
                        break;
                }

                tmpList.Add(string.Format("{0}={1}{2}{3}", option.Key.DisplayName, start, tmp, end));
            }

            // 列挙処理
            return string.Join(";", tmpList.ToArray());
        }

        /// <summary>
        /// Keys
        /// </summary>
        public string[] Keys
        {
            get
            {
                List<string> retVal = new List<string>();
                foreach (var option in this._optionMap.Keys)
                {
                    retVal.Add(option.DisplayName);
                }

                return retVal.ToArray();
            }
        }
    }
}
