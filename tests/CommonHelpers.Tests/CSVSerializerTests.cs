/*
 * Round-trips item lists, string grids and single CSV fields through CSVSerializer, writing files
 * under TempDir and reading them back. The CSVColumn attributes on Item set header names,
 * selection-list visibility and option filtering. Both the column-name test and the typed
 * serialize and deserialize tests depend on those attributes. The string helper test needs no
 * files and checks quoting rules field by field.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text;
using Xunit;

namespace CommonHelpers.Tests
{
    public class CSVSerializerTests : TempFolderTestBase
    {
        /// <summary>
        /// Test record whose attributes drive the expectations. Name is a plain column, and Note
        /// drops out when the selection-list flag is requested. Kind is listed only under options
        /// S1 and S3. NotAColumn has no attribute and appears in none of the expected column lists.
        /// </summary>
        public class Item
        {
            [CSVColumn("名前")]
            public string Name { get; set; }

            [CSVColumn("メモ", ShowSelectionList = false)]
            public string Note { get; set; }

            /// <summary>
            /// Two attributes share one header name but carry different options. The expectations
            /// show that Kind appears once in the unfiltered list and disappears when option S2 is
            /// asked for.
            /// </summary>
            [CSVColumn("区分", Option = "S1")]
            [CSVColumn("区分", Option = "S3")]
            public string Kind { get; set; }

            public string NotAColumn { get; set; }
        }

        /// <summary>
        /// Column order passed to the typed Serialize overload in the round-trip test.
        /// </summary>
        private static readonly string[] Header = { "名前", "メモ", "区分" };
        /// <summary>
        /// Separator array handed to every Deserialize call in this class.
        /// </summary>
        private static readonly string[] Comma = { "," };

        /// <summary>
        /// The first item packs a comma, embedded double quotes and a newline into its three
        /// fields, so the round trip only passes if quoting and unquoting both work. The second
        /// item is plain and acts as a control.
        /// </summary>
        private static List<Item> CreateItems()
        {
            return new List<Item>
            {
                new Item { Name = "a,b", Note = "say \"hi\"", Kind = "line1\nline2" },
                new Item { Name = "plain", Note = "x", Kind = "y" },
            };
        }

        [Fact]
        public void SerializedObjectsDeserializeBack()
        {
            string file = Path.Combine(TempDir, "items.csv");

            CSVSerializer.Serialize(file, Encoding.UTF8, CreateItems(), Header);
            // The false argument leaves values untrimmed. WhitespaceTrimmingOnAndOff shows what
            // true does.
            List<Item> read = CSVSerializer.Deserialize(file, Encoding.UTF8, Comma, false, typeof(Item)).Cast<Item>().ToList();

            Assert.Equal(2, read.Count);
            Assert.Equal(new[] { "a,b", "say \"hi\"", "line1\nline2" }, new[] { read[0].Name, read[0].Note, read[0].Kind });
            Assert.Equal(new[] { "plain", "x", "y" }, new[] { read[1].Name, read[1].Note, read[1].Kind });
        }

        [Fact]
        public void ColumnNamesForDisplayAndOptions()
        {
            Assert.Equal(new List<string> { "名前", "メモ", "区分" }, CSVSerializer.GetCSVColumnNameList(typeof(Item)));
            // Passing true drops Note, whose attribute sets ShowSelectionList to false.
            Assert.Equal(new List<string> { "名前", "区分" }, CSVSerializer.GetCSVColumnNameList(typeof(Item), true));
            // Option S2 matches neither Kind attribute, so Kind is excluded while the option-less
            // Name and Note stay.
            Assert.Equal(new List<string> { "名前", "メモ" }, CSVSerializer.GetCSVColumnNameList(typeof(Item), false, "S2"));
            Assert.Equal(new List<string> { "名前", "区分" }, CSVSerializer.GetCSVColumnNameList(typeof(Item), true, "S1"));
            Assert.Equal(new List<string> { "名前", "区分" }, CSVSerializer.GetCSVColumnNameList(typeof(Item), true, "S3"));
        }

        [Fact]
        public void ObjectListWithATypeAndChosenColumns()
        {
            string file = Path.Combine(TempDir, "objects.csv");

            // The items are passed as object, so the Type argument supplies the attribute lookup.
            // The column array sets both the order and the subset, which gives the header 区分,名前
            // with Kind first.
            CSVSerializer.Serialize(file, Encoding.UTF8, CreateItems().Cast<object>(), new[] { "区分", "名前" }, typeof(Item));
            Assert.Equal("区分,名前", File.ReadLines(file).First());

            // Reading back with only 名前 selected leaves Kind null even though the file holds that
            // column.
            List<Item> read = CSVSerializer.Deserialize(file, Encoding.UTF8, Comma, false, typeof(Item), new[] { "名前" }).Cast<Item>().ToList();
            Assert.Equal(new[] { "a,b", "plain" }, read.Select(x => x.Name));
            Assert.All(read, x => Assert.Null(x.Kind));
        }

        [Fact]
        public void GridAndRowsOfStringsAndCountRows()
        {
            string gridFile = Path.Combine(TempDir, "grid.csv");
            string rowsFile = Path.Combine(TempDir, "rows.csv");
            // The cell at [0,1] holds a CRLF and the cell at [1,0] a double quote. A row count of
            // 2 therefore shows that the line break inside a field is not counted as a row.
            var grid = new string[2, 2] { { "a", "c\r\nd" }, { "b\"", "e" } };

            CSVSerializer.Serialize(gridFile, Encoding.UTF8, grid);
            Assert.Equal(grid, CSVSerializer.Deserialize(gridFile, Encoding.UTF8, Comma));
            Assert.Equal(2, CSVSerializer.CountRows(gridFile, Encoding.UTF8, ","));

            // Jagged rows of different lengths. The expected text shows that only the field
            // containing a comma is quoted and that every row, the last included, ends with
            // Environment.NewLine.
            CSVSerializer.Serialize(rowsFile, Encoding.UTF8, new[] { new[] { "x", "y,z" }, new[] { "1" } });
            Assert.Equal("x,\"y,z\"" + Environment.NewLine + "1" + Environment.NewLine, File.ReadAllText(rowsFile));
        }

        [Fact]
        public void ColumnsMissingFromARowStayUnset()
        {
            string file = Path.Combine(TempDir, "short.csv");
            // The data line has a single field, so only Name can be filled and the other mapped
            // properties keep their defaults.
            File.WriteAllText(file, "名前,メモ,区分\nonly\n");

            List<object> read = CSVSerializer.Deserialize(file, Encoding.UTF8, Comma, true, typeof(Item));

            Item item = Assert.IsType<Item>(Assert.Single(read));
            Assert.Equal("only", item.Name);
            Assert.Null(item.Note);
            Assert.Null(item.Kind);
        }

        [Fact]
        public void WhitespaceTrimmingOnAndOff()
        {
            string file = Path.Combine(TempDir, "spaces.csv");
            // The second field keeps its spaces inside the quotes. With trimming on it still comes
            // back as b, so trimming also applies to a quoted value.
            File.WriteAllText(file, "名前,メモ\n  a  ,\" b \"\n");

            var trimmed = (Item)CSVSerializer.Deserialize(file, Encoding.UTF8, Comma, true, typeof(Item))[0];
            var kept = (Item)CSVSerializer.Deserialize(file, Encoding.UTF8, Comma, false, typeof(Item))[0];

            Assert.Equal(new[] { "a", "b" }, new[] { trimmed.Name, trimmed.Note });
            Assert.Equal(new[] { "  a  ", " b " }, new[] { kept.Name, kept.Note });
        }

        [Fact]
        public void CsvStringsQuoteAndReadBack()
        {
            // The empty last value shows up as a trailing comma in the expected string, and the
            // field with a double quote has it doubled.
            var values = new[] { "a", "b,c", "d\"e", "" };

            string csv = CSVSerializer.StringListToCSVString(values);
            Assert.Equal("a,\"b,c\",\"d\"\"e\",", csv);
            Assert.Equal(values, CSVSerializer.CSVStringToStringArray(csv));
            // Null input returns null, not an empty array.
            Assert.Null(CSVSerializer.CSVStringToStringArray(null));

            // The three-argument overload quotes according to the separator it is given: a
            // semicolon triggers quoting, a comma does not, and true forces quotes.
            Assert.Equal("\"a;b\"", CSVSerializer.StringToCSVString("a;b", ";", false));
            Assert.Equal("a,b", CSVSerializer.StringToCSVString("a,b", ";", false));
            Assert.Equal("\"x\"", CSVSerializer.StringToCSVString("x", ";", true));
            // The two-argument overload also quotes a value that contains a newline.
            Assert.Equal("\"l1\nl2\"", CSVSerializer.StringToCSVString("l1\nl2", false));
            Assert.Equal("x", CSVSerializer.StringToCSVString("x", false));
            Assert.Equal("\"x\"", CSVSerializer.StringToCSVStringBuilder("x", true).ToString());
            // Null input gives an empty string even when quoting is forced.
            Assert.Equal("", CSVSerializer.StringToCSVStringBuilder(null, true).ToString());
        }
    }
}
