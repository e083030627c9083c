// スタンドイン: Microsoft.VisualBasic.dll の Microsoft.VisualBasic.FileIO.TextFieldParser の代わり。
// Debian の Mono には Microsoft.VisualBasic.dll が無いため、CSVSerializer が使うメンバだけを
// ここに書き、ライブラリに組み込む。区切り文字・ダブルクォート・空行の扱いは実際に解析する。
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text;

namespace Microsoft.VisualBasic.FileIO
{
    /// <summary>
    /// 区切り文字で区切られたテキストを読み込むパーサ
    /// </summary>
    internal class TextFieldParser : IDisposable
    {
        /// <summary>
        /// 読み込んだテキスト全体
        /// </summary>
        private readonly string m_text;

        /// <summary>
        /// 次に読む位置
        /// </summary>
        private int m_pos = 0;

        public TextFieldParser(string path, Encoding defaultEncoding)
            : this(new StreamReader(path, defaultEncoding))
        {
        }

        public TextFieldParser(Stream stream, Encoding defaultEncoding)
            : this(new StreamReader(stream, defaultEncoding))
        {
        }

        private TextFieldParser(TextReader reader)
        {
            using (reader)
            {
                m_text = reader.ReadToEnd();
            }
            TrimWhiteSpace = true;
        }

        /// <summary>
        /// フィールドの区切り文字
        /// </summary>
        public string[] Delimiters { get; set; }

        /// <summary>
        /// フィールドの前後の空白を取り除くかどうか
        /// </summary>
        public bool TrimWhiteSpace { get; set; }

        /// <summary>
        /// 空行を除いて、読むデータが残っていなければtrue
        /// </summary>
        public bool EndOfData
        {
            get
            {
                SkipBlankLines();
                return m_pos >= m_text.Length;
            }
        }

        /// <summary>
        /// 1レコード分のフィールドを読み込む。ダブルクォートで始まるフィールドは閉じるクォートまで読み、
        /// その中の区切り文字や改行はフィールドの一部、""は"1つとする
        /// </summary>
        /// <returns>フィールドの配列。データが残っていなければnull</returns>
        public string[] ReadFields()
        {
            if (EndOfData)
                return null;

            List<string> fields = new List<string>();
            StringBuilder field = new StringBuilder();
            bool quoted = false;

            while (m_pos < m_text.Length)
            {
                char c = m_text[m_pos++];

                // Here a closing quote only ends quoting, so text after it joins the same field,
                // as "ab"x giving abx, and an unclosed quote reads on to the end of the text; the
                // library TextFieldParser throws MalformedLineException in both cases.
                if (quoted)
                {
                    if (c != '"')
                        field.Append(c);
                    else if (m_pos < m_text.Length && m_text[m_pos] == '"')
                        field.Append(m_text[m_pos++]);
                    else
                        quoted = false;
                    continue;
                }

                // 行末でレコードが終わる
                if (c == '\r' || c == '\n')
                {
                    if (c == '\r' && m_pos < m_text.Length && m_text[m_pos] == '\n')
                        m_pos++;
                    break;
                }

                string delimiter = Delimiters.FirstOrDefault(x => !string.IsNullOrEmpty(x) && string.CompareOrdinal(m_text, m_pos - 1, x, 0, x.Length) == 0);
                if (delimiter != null)
                {
                    fields.Add(EndField(field));
                    m_pos += delimiter.Length - 1;
                }
                else if (c == '"' && field.ToString().Trim().Length == 0)
                {
                    quoted = true;
                    field.Clear();
                }
                else
                {
                    field.Append(c);
                }
            }
            fields.Add(EndField(field));

            return fields.ToArray();
        }

        public void Dispose()
        {
            // テキストは構築時に読み終えているので、解放するものは無い
        }

        /// <summary>
        /// 空白だけの行を読み飛ばす
        /// </summary>
        private void SkipBlankLines()
        {
            while (m_pos < m_text.Length)
            {
                int end = m_text.IndexOf('\n', m_pos);
                int next = (end < 0) ? m_text.Length : end + 1;
                if (m_text.Substring(m_pos, next - m_pos).Trim().Length > 0)
                    return;
                m_pos = next;
            }
        }

        /// <summary>
        /// 読み込んだフィールドを取り出して、次のフィールドに備える
        /// </summary>
        private string EndField(StringBuilder field)
        {
            string value = field.ToString();
            field.Clear();
            return TrimWhiteSpace ? value.Trim() : value;
        }
    }
}
