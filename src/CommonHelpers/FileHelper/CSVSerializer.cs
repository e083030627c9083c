/*
 * Writes objects, string tables and string lists to comma-separated files, and reads delimited
 * files back through the Visual Basic TextFieldParser. Reflection ties the two sides together.
 * CreatePropertyNamePairs maps each readable, writable public property that carries
 * CSVColumnAttribute to the column names on its attributes. The object Serialize overloads match
 * those names against a header list, and the typed Deserialize overloads match them against the
 * file's first record. Every data field written by Serialize is quoted through
 * StringToCSVStringBuilder, and every Serialize overload opens its file with FileMode.Create.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Text;

using Microsoft.VisualBasic.FileIO;

namespace CommonHelpers
{
    public static class CSVSerializer
    {
        /// <summary>
        /// Links one property to one column name. A property with several CSVColumnAttribute
        /// entries appears in several pairs, one per attribute name.
        /// </summary>
        private class PropertyNamePair
        {
            public PropertyInfo Property { get; private set; }
            public string ColName { get; private set; }
            public PropertyNamePair(PropertyInfo property, string colName) { this.Property = property; this.ColName = colName; }
        }

        /// <summary>
        /// Collects pairs in the order returned by Type.GetProperties, which the runtime does not
        /// guarantee. Properties without both a getter and a setter are left out even when they
        /// carry the attribute.
        /// </summary>
        private static List<PropertyNamePair> CreatePropertyNamePairs(Type type)
        {
            var ret = new List<PropertyNamePair>();

            type.GetProperties().Where(x => x.CanWrite && x.CanRead && Attribute.IsDefined(x, typeof(CSVColumnAttribute))).ToList().ForEach(x =>
            {
                foreach (CSVColumnAttribute attribute in Attribute.GetCustomAttributes(x, typeof(CSVColumnAttribute)))
                {
                    ret.Add(new PropertyNamePair(x, attribute.Name));
                }
            });

            return ret;
        }

        /// <summary>
        /// typeのプロパティの内CSVColumnAttributeが指定してあるプロパティのCSVColName値のStringListを返す
        /// onlyForDisplay=trueの場合CSVColumnAttribute.ShowSelectionList=trueの物だけ
        /// </summary>
        public static List<String> GetCSVColumnNameList(Type type, bool onlyForDisplay = false)
        {
            var ret = new List<String>();

            type.GetProperties().Where(x => x.CanWrite && x.CanRead && Attribute.IsDefined(x, typeof(CSVColumnAttribute))).ToList().ForEach(x =>
            {
                // Only the first attribute returned is used, so a property with several
                // CSVColumnAttribute entries contributes a single name here and Option is not
                // consulted. The overload below reads every attribute.
                var attribute = Attribute.GetCustomAttributes(x, typeof(CSVColumnAttribute)).FirstOrDefault() as CSVColumnAttribute;
                if (attribute != null)
                {
                    // With onlyForDisplay false every attributed property is listed; with true,
                    // attributes whose ShowSelectionList is false are skipped.
                    if (!onlyForDisplay || attribute.ShowSelectionList)
                    {
                        ret.Add(attribute.Name);
                    }
                }
            });

            return ret;
        }

        /// <summary>
        /// typeのプロパティの内CSVColumnAttributeが指定してあるプロパティのCSVColName値で
        /// CSVColumnAttribute.OptionがnullまたはrequiredOptionsの値の物のStringListを返す
        /// onlyForDisplay=trueの場合CSVColumnAttribute.ShowSelectionList=trueの物だけ
        /// </summary>
        public static List<String> GetCSVColumnNameList(Type type, bool onlyForDisplay, params string[] requiredOptions)
        {
            var ret = new List<String>();

            type.GetProperties().Where(x => x.CanWrite && x.CanRead && Attribute.IsDefined(x, typeof(CSVColumnAttribute))).ToList().ForEach(x =>
            {
                foreach (CSVColumnAttribute attribute in Attribute.GetCustomAttributes(x, typeof(CSVColumnAttribute)))
                {
                    if (!onlyForDisplay || attribute.ShowSelectionList)
                    {
                        // An attribute whose Option passes CommonUtils.IsNullOrEmpty is shared by
                        // every option set; otherwise its Option must be in requiredOptions. Using
                        // the S1/S2 layout documented on the attribute, requiredOptions {"S1"}
                        // yields AAA and BBB. Passing both S1 and S2 yields AAA twice along with
                        // BBB and CCC, since names are not de-duplicated.
                        if (CommonUtils.IsNullOrEmpty(attribute.Option) || (requiredOptions != null && requiredOptions.Contains(attribute.Option)))
                        {
                            ret.Add(attribute.Name);
                        }
                    }
                }
            });

            return ret;
        }

        /// <summary>
        /// 指定したオブジェクトのリストのCSVColumnAttributeで指定した内容を取得してcsvSerializeを行う
        /// </summary>
        public static void Serialize<T>(string fileName, Encoding enc, IEnumerable<T> obj, IEnumerable<string> header)
        {
            // Every attribute name of every qualifying property becomes a candidate column to
            // match against header.
            var tmpList = CreatePropertyNamePairs(typeof(T));

            var propertyNamePairs = new List<PropertyNamePair>();
            // Column order and content follow header. For each header name, the first candidate
            // with an equal ColName is taken, and the return ends only this lambda call before
            // moving to the next name. Names with no matching property are dropped from both the
            // header line and the rows. A name listed twice produces two identical columns.
            header.ToList().ForEach(colHead =>
            {
                foreach (var prop in tmpList)
                {
                    if (prop.ColName == colHead)
                    {
                        propertyNamePairs.Add(prop);
                        return;
                    }
                }
            });

            // FileMode.Create truncates an existing file before anything is written.
            using (var fileStream = File.Open(fileName, FileMode.Create))
            {
                using (var writer = new StreamWriter(fileStream, enc))
                {
                    // ヘッダ
                    {
                        StringBuilder sb = new StringBuilder();
                        propertyNamePairs.ForEach(x =>
                        {
                            sb.Append(x.ColName).Append(",");
                        });

                        // Drops the trailing comma. With no matched columns the builder stays
                        // empty and a blank header line is still written.
                        if (sb.Length > 0) { sb.Remove(sb.Length - 1, 1); }
                        writer.WriteLine(sb.ToString());
                    }

                    // Writes one line per element in enumeration order. An empty sequence leaves
                    // only the header line in the file.
                    foreach (var src in obj)
                    {
                        StringBuilder sb = new StringBuilder();
                        propertyNamePairs.ForEach(prop =>
                        {
                            // Values are read by reflection, turned into text by
                            // CommonUtils.SafeToString, and quoted only if they contain a double
                            // quote, comma, CR or LF. For example, a,"b" is written as "a,""b""".
                            var val = prop.Property.GetValue(src, null);
                            sb.Append(StringToCSVStringBuilder(CommonUtils.SafeToString(val), false));
                            sb.Append(",");
                        });

                        if (sb.Length > 0) { sb.Remove(sb.Length - 1, 1); }
                        writer.WriteLine(sb.ToString());
                    }
                }
            }
        }

        /// <summary>
        /// 指定したオブジェクトのリストのCSVColumnAttributeで指定した内容を取得してcsvSerializeを行う
        /// </summary>
        public static void Serialize(string fileName, Encoding enc, IEnumerable<object> obj, IEnumerable<string> header, Type type)
        {
            // Follows the same flow as the generic overload, but the properties come from type
            // instead of T. Each element must therefore be an instance of type for
            // PropertyInfo.GetValue to succeed.
            var tmpList = CreatePropertyNamePairs(type);

            var propertyNamePairs = new List<PropertyNamePair>();
            header.ToList().ForEach(colHead =>
            {
                foreach (var prop in tmpList)
                {
                    if (prop.ColName == colHead)
                    {
                        propertyNamePairs.Add(prop);
                        return;
                    }
                }
            });

            using (var fileStream = File.Open(fileName, FileMode.Create))
            {
                using (var writer = new StreamWriter(fileStream, enc))
                {
                    // ヘッダ
                    {
                        StringBuilder sb = new StringBuilder();
                        propertyNamePairs.ForEach(x =>
                        {
                            sb.Append(x.ColName).Append(",");
                        });

                        if (sb.Length > 0) { sb.Remove(sb.Length - 1, 1); }
                        writer.WriteLine(sb.ToString());
                    }

                    foreach (var src in obj)
                    {
                        StringBuilder sb = new StringBuilder();
                        propertyNamePairs.ForEach(prop =>
                        {
                            var val = prop.Property.GetValue(src, null);
                            sb.Append(StringToCSVStringBuilder(CommonUtils.SafeToString(val), false));
                            sb.Append(",");
                        });

                        if (sb.Length > 0) { sb.Remove(sb.Length - 1, 1); }
                        writer.WriteLine(sb.ToString());
                    }
                }
            }
        }

        /// <summary>
        /// 指定した二次元配列の内容でcsvSerializeを行う
        /// </summary>
        public static void Serialize(string fileName, Encoding enc, string[,] data)
        {
            using (var fileStream = File.Open(fileName, FileMode.Create))
            {
                using (var writer = new StreamWriter(fileStream, enc))
                {
                    // Lines run along the second dimension and fields along the first, so data[x,
                    // y] is field x of line y. A [3, 2] array produces two lines of three fields
                    // each.
                    for (int y = 0; y < data.GetLength(1); y++)
                    {
                        StringBuilder sb = new StringBuilder();
                        for (int x = 0; x < data.GetLength(0); x++)
                        {
                            var val = data[x, y];
                            // A null cell becomes an empty field, because StringToCSVStringBuilder
                            // returns an empty builder for null.
                            sb.Append(StringToCSVStringBuilder(val, false));
                            sb.Append(",");
                        }

                        if (sb.Length > 0) { sb.Remove(sb.Length - 1, 1); }
                        writer.WriteLine(sb.ToString());
                    }
                }
            }
        }

        public static void Serialize(string fileName, Encoding enc, IEnumerable<IEnumerable<string>> data)
        {
            using (var fileStream = File.Open(fileName, FileMode.Create))
            {
                using (var writer = new StreamWriter(fileStream, enc))
                {
                    // Count and ElementAt are called per index. When data is not an IList, each
                    // call walks the sequence from its start, so a lazily built source is
                    // evaluated again for every row and field.
                    for (int y = 0; y < data.Count(); y++)
                    {
                        var line = data.ElementAt(y);

                        StringBuilder sb = new StringBuilder();
                        // Rows may differ in length: each line gets as many fields as its own row
                        // holds, and an empty row writes an empty line.
                        for (int x = 0; x < line.Count(); x++)
                        {
                            var val = line.ElementAt(x);
                            sb.Append(StringToCSVStringBuilder(val, false));
                            sb.Append(",");
                        }

                        if (sb.Length > 0) { sb.Remove(sb.Length - 1, 1); }
                        writer.WriteLine(sb.ToString());
                    }
                }
            }
        }

        /// <summary>
        /// 指定したファイルを二次元配列にcsvDeserializeする
        /// </summary>
        public static string[,] Deserialize(string fileName, Encoding enc, string[] delimiters)
        {
            // TextFieldParser handles quoted fields, so a quoted value may contain the delimiter
            // or line breaks. Leading and trailing whitespace of every field is trimmed here.
            var ret = new List<string[]>();

            using (TextFieldParser parser = new TextFieldParser(fileName, enc))
            {
                parser.Delimiters = delimiters;
                parser.TrimWhiteSpace = true;

                while (!parser.EndOfData)
                {
                    string[] line = parser.ReadFields();
                    ret.Add(line);
                }
            }

            // Records can have different field counts; CommonUtils.JaggedArrayToSquaredArray turns
            // the list of records into the returned two-dimensional array.
            return CommonUtils.JaggedArrayToSquaredArray<string>(ret);
        }

        /// <summary>
        /// 指定したファイルを指定ヘッダに対応するカラムのプロパティがある指定したオブジェクトのリストにcsvDeserializeする
        /// </summary>
        public static List<object> Deserialize(string fileName, Encoding enc, string[] delimiters, bool trimWhiteSpace, Type type)
        {
            var ret = new List<object>();

            var tmpList = CreatePropertyNamePairs(type);

            using (TextFieldParser parser = new TextFieldParser(fileName, enc))
            {
                parser.Delimiters = delimiters;
                parser.TrimWhiteSpace = trimWhiteSpace;

                string[] header = null;
                bool isFirstRecord = true;

                while (!parser.EndOfData)
                {
                    string[] record = parser.ReadFields();

                    // The first record is taken as the header and produces no object, so a file
                    // holding only a header yields an empty list.
                    if (isFirstRecord)
                    {
                        header = record;
                        isFirstRecord = false;
                    }
                    else
                    {
                        // Instances are created through the assembly's CreateInstance by full type
                        // name, which needs a public parameterless constructor.
                        var target = type.Assembly.CreateInstance(type.FullName);

                        tmpList.ForEach(prop =>
                        {
                            // Each candidate name is looked up in the header, taking the first
                            // match or -1 if absent, and the raw string field is assigned. The
                            // mapped properties must therefore accept a string. Properties whose
                            // index CommonUtils.IsListIndexValid rejects keep their default
                            // values. When one property has several attribute names present in the
                            // header, the one latest in candidate order wins.
                            var index = Array.IndexOf(header, prop.ColName);
                            if (CommonUtils.IsListIndexValid<string>(record, index))
                            {
                                prop.Property.SetValue(target, record[index], null);
                            }
                        });

                        ret.Add(target);
                    }
                }
            }

            return ret;
        }

        /// <summary>
        /// 指定したファイルを指定ヘッダに対応するカラムのプロパティがある指定したオブジェクトのリストにcsvDeserializeする
        /// </summary>
        public static List<object> Deserialize(string fileName, Encoding enc, string[] delimiters, bool trimWhiteSpace, Type type, IEnumerable<string> targetCols)
        {
            var ret = new List<object>();

            var tmpList = CreatePropertyNamePairs(type);

            using (TextFieldParser parser = new TextFieldParser(fileName, enc))
            {
                parser.Delimiters = delimiters;
                parser.TrimWhiteSpace = trimWhiteSpace;

                string[] header = null;
                bool isFirstRecord = true;

                while (!parser.EndOfData)
                {
                    string[] record = parser.ReadFields();

                    if (isFirstRecord)
                    {
                        header = record;
                        isFirstRecord = false;
                    }
                    else
                    {
                        var target = type.Assembly.CreateInstance(type.FullName);

                        tmpList.ForEach(prop =>
                        {
                            var index = Array.IndexOf(header, prop.ColName);
                            // Uses the same mapping as the previous overload, with the index
                            // checked inline plus one more filter: only columns named in
                            // targetCols are assigned. Other columns keep their defaults even when
                            // present in the file, and targetCols is searched once per property
                            // per record.
                            if (index >= 0 && record != null && index < record.Length && targetCols.Contains(prop.ColName))
                            {
                                prop.Property.SetValue(target, record[index], null);
                            }
                        });

                        ret.Add(target);
                    }
                }
            }

            return ret;
        }

        /// <summary>
        /// CSV文字列を文字列配列に変換する
        /// </summary>
        public static string[] CSVStringToStringArray(string csvString)
        {
            // A null input returns null, not an empty array.
            if (csvString == null)
            {
                return null;
            }

            string[] ret = null;
            // The string is encoded as UTF-8 and parsed from memory with a comma delimiter. Only
            // the first record is read, so text after a line break outside quotes is ignored. For
            // example, a,"b,c" gives two fields, a and b,c.
            using (MemoryStream memS = new MemoryStream(Encoding.UTF8.GetBytes(csvString)))
            {
                var tfp = new Microsoft.VisualBasic.FileIO.TextFieldParser(memS, Encoding.UTF8);
                tfp.Delimiters = new string[] { "," };
                ret = tfp.ReadFields();
            }

            return ret;
        }

        /// <summary>
        /// 文字列の配列の要素をCSV文字列に変換する
        /// </summary>
        public static string StringListToCSVString(IEnumerable<string> dataList)
        {
            // Fields are quoted by StringToCSVStringBuilder and joined by commas. Null elements
            // become empty fields, and an empty sequence returns an empty string.
            StringBuilder sb = new StringBuilder();
            foreach (var data in dataList)
            {
                sb.Append(StringToCSVStringBuilder(data, false));
                sb.Append(",");
            }
            if (sb.Length > 0) { sb.Remove(sb.Length - 1, 1); }

            return sb.ToString();
        }

        /// <summary>
        /// 文字列をCSV文字列に変換する
        /// </summary>
        public static string StringToCSVString(string data, string separator, bool forceQuote)
        {
            // Quotes when forced, or when data contains a double quote, the given separator, CR or
            // LF, and doubles any inner quotes. For example, a;b with separator ; becomes "a;b".
            // With forceQuote and null data the result is two quote characters, since
            // concatenating null adds nothing.
            if (forceQuote || CommonUtils.ContainsAny(data, new string[] { "\"", separator, "\r", "\n" }))
            {
                return "\"" + (data == null ? null : data.Replace("\"", "\"\"")) + "\"";
            }
            else
            {
                return data;
            }
        }

        /// <summary>
        /// 文字列をCSV文字列に変換する
        /// </summary>
        private static string StringToCSVString(string data, string separator, int quotePattern)
        {
            // quotePattern 2 never quotes and 1 always quotes. Any other value quotes only when
            // the text contains a double quote, the separator, CR or LF.
            if (quotePattern == 2)
            {
                return data;
            }
            else if (quotePattern == 1 || CommonUtils.ContainsAny(data, new string[] { "\"", separator, "\r", "\n" }))
            {
                return "\"" + (data == null ? null : data.Replace("\"", "\"\"")) + "\"";
            }
            else
            {
                return data;
            }
        }

        /// <summary>
        /// 文字列をCSV文字列に変換する
        /// </summary>
        public static string StringToCSVString(string data, bool forceQuote)
        {
            // Applies the same rules as the separator overload, with the separator fixed to a
            // comma.
            if (forceQuote || CommonUtils.ContainsAny(data, new string[] { "\"", ",", "\r", "\n" }))
            {
                return "\"" + (data == null ? null : data.Replace("\"", "\"\"")) + "\"";
            }
            else
            {
                return data;
            }
        }

        /// <summary>
        /// 文字列をCSV文字列に変換する
        /// </summary>
        public static StringBuilder StringToCSVStringBuilder(string data, bool forceQuote)
        {
            // Null returns an empty builder even when forceQuote is true, so Serialize writes null
            // as an empty unquoted field. StringToCSVString, by contrast, returns a pair of quotes
            // for null with forceQuote.
            if (data == null)
            {
                return new StringBuilder();
            }

            StringBuilder sb = new StringBuilder();
            if (forceQuote || CommonUtils.ContainsAny(data, new string[] { "\"", ",", "\r", "\n" }))
            {
                sb.Append('\"').Append(data.Replace("\"", "\"\"")).Append('\"');
            }
            else
            {
                sb.Append(data);
            }
            return sb;
        }

        /// <summary>
        /// CSVファイルの行数をカウント
        /// ファイルが大きい場合は非常に時間がかかるのとメモリ使用量が増えるので
        /// なるべく使用しないように＆どうしても使用する場合は使用するタイミングに注意してくだされ
        /// </summary>
        public static long CountRows(string fileName, Encoding enc, params string[] delimiters)
        {
            // Counts parsed records rather than physical lines, so a quoted field spanning several
            // lines counts once. If parsing throws for any reason, the count is replaced by the
            // number of physical lines read by File.ReadLines, which ignores enc and delimiters.
            var lineCount = 0L;
            try
            {
                using (TextFieldParser parser = new TextFieldParser(fileName, enc))
                {
                    parser.Delimiters = delimiters;
                    while (!parser.EndOfData)
                    {
                        parser.ReadFields();
                        lineCount++;
                    }
                }
            }
            catch
            {
                lineCount = File.ReadLines(fileName).Count();
            }

            return lineCount;
        }
    }
}
