using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text;
using Xunit;

namespace CommonHelpers.Tests
{
    public class CSVSerializerTests : TempFolderTestBase
    {
        public class Item
        {
            [CSVColumn("名前")]
            public string Name { get; set; }

            [CSVColumn("メモ", ShowSelectionList = false)]
            public string Note { get; set; }

            [CSVColumn("区分", Option = "S1")]
            public string Kind { get; set; }

            public string NotAColumn { get; set; }
        }

        private static readonly string[] Header = { "名前", "メモ", "区分" };
        private static readonly string[] Comma = { "," };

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
            List<Item> read = CSVSerializer.Deserialize(file, Encoding.UTF8, Comma, false, typeof(Item)).Cast<Item>().ToList();

            Assert.Equal(2, read.Count);
            Assert.Equal(new[] { "a,b", "say \"hi\"", "line1\nline2" }, new[] { read[0].Name, read[0].Note, read[0].Kind });
            Assert.Equal(new[] { "plain", "x", "y" }, new[] { read[1].Name, read[1].Note, read[1].Kind });
        }
    }
}
