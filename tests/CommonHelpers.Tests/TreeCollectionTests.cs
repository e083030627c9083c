/*
 * These tests check TreeCollection<string>, a tree of keyed nodes addressed by paths split on a
 * separator, which is '.' by default. Adding creates missing levels and keeps duplicate keys as
 * siblings, and reads return the first match. The tests cover each Add overload, indexer set and
 * GetFirstOrCreate, a custom separator passed down to children, and deletion by path, value, node
 * and index. They also check Contains, SortAll, depth-first visiting with ActAll, deep Clone, and
 * XML output and round trip.
 */
using System.Collections.Generic;
using Xunit;

namespace CommonHelpers.Tests
{
    public class TreeCollectionTests
    {
        [Fact]
        public void DottedPathsCreateMissingLevelsAndReadBack()
        {
            var tree = new TreeCollection<string>();
            // Adding the same path twice keeps both nodes as siblings under "db", and the missing
            // "db" level is created by the first Add.
            tree.Add("db.server", "srv1");
            tree.Add("db.server", "srv2");
            tree.Add("db.user", "admin");

            // The indexer reads the first match's value.
            Assert.Equal("srv1", tree["db.server"]);
            Assert.Equal(new List<string> { "srv1", "srv2" }, tree.GetCollection("db.server"));
            Assert.Equal(new List<string> { "server", "server" }, tree.GetKeyCollection("db.server"));
            Assert.Equal(2, tree.Get("db.server").Count);
            Assert.Equal(2, tree.Count("db.server"));
            // Count() with no path counts only direct children, so the result is 1, the single
            // "db" node.
            Assert.Equal(1, tree.Count());
            Assert.True(tree.Exists("db.user"));
            Assert.False(tree.Exists("db.password"));
            // A missing path gives null from GetCollection.
            Assert.Null(tree.GetCollection("db.password"));
            // SubKeys lists children in insertion order, duplicates included.
            Assert.Equal(new List<string> { "server", "server", "user" }, tree.GetFirst("db").SubKeys);
            Assert.True(tree.HasChild);
            Assert.False(tree.GetFirst("db.user").HasChild);
        }

        [Fact]
        public void EachAddFormPlacesItsNodes()
        {
            var tree = new TreeCollection<string>();
            tree.Add("a.p", new KeyValuePair<string, string>("k", "1"));
            tree.Add("b", new KeyValuePair<string, string>("k1", "2"), new KeyValuePair<string, string>("k2", "3"));
            // A string array adds keys with no values, so reading "c.q.x" gives null.
            tree.Add("c.q", new[] { "x", "y" });
            tree.Add("d", new TreeCollection<string>("k", "4"), new TreeCollection<string>("l", "5"));
            tree.Add(new TreeCollection<string>("e", "6"));
            tree.Add(new List<TreeCollection<string>> { new TreeCollection<string>("f", "7") });
            // Add with only a path returns the node it created, which is the same one GetFirst
            // finds.
            TreeCollection<string> added = tree.Add("g.h");

            Assert.Equal("1", tree["a.p.k"]);
            Assert.Equal(new[] { "2", "3" }, new[] { tree["b.k1"], tree["b.k2"] });
            Assert.Equal(new List<string> { "x", "y" }, tree.GetFirst("c.q").SubKeys);
            Assert.Null(tree["c.q.x"]);
            Assert.Equal(new[] { "4", "5" }, new[] { tree["d.k"], tree["d.l"] });
            Assert.Equal(new[] { "6", "7" }, new[] { tree["e"], tree["f"] });
            Assert.Same(added, tree.GetFirst("g.h"));
        }

        [Fact]
        public void IndexerSetAddsOrReplacesAndGetFirstOrCreateCreatesOnce()
        {
            var tree = new TreeCollection<string>();
            // Setting through the indexer replaces the value of an existing node rather than
            // adding a sibling, so the count stays 1.
            tree["a.b"] = "1";
            tree["a.b"] = "2";

            Assert.Equal(1, tree.Count("a.b"));
            Assert.Equal("2", tree["a.b"]);
            Assert.Null(tree["a.missing"]);

            // The second call finds the node made by the first, so "a" ends with two children, b
            // and c.
            TreeCollection<string> created = tree.GetFirstOrCreate("a.c");
            Assert.Same(created, tree.GetFirstOrCreate("a.c"));
            Assert.Equal(2, tree.GetFirst("a").Count());
        }

        [Fact]
        public void OwnSeparatorIsUsedAndHandedOn()
        {
            // The separator set here is used by nodes created under this one, so Add on the child
            // "x" also splits on '/', and "x.y" no longer resolves.
            var tree = new TreeCollection<string>("root", '/');
            tree.Add("x/y", "v");
            tree.GetFirst("x").Add("p/q", "w");

            Assert.Equal("v", tree["x/y"]);
            Assert.Equal("w", tree["x/p/q"]);
            Assert.Null(tree["x.y"]);

            // A key containing the separator is split, giving key "a" with a child "b".
            var nested = new TreeCollection<string>("a/b", '/');
            Assert.Equal("a", nested.Key);
            Assert.True(nested.Exists("b"));
        }

        [Fact]
        public void DeleteByKeyValueNodeAndIndex()
        {
            var tree = new TreeCollection<string>();
            tree.Add("a.x", "1");
            tree.Add("a.x", "2");
            tree.Add("a.y", "3");
            tree.Add("b", "4");
            tree.Add("c", "5");

            // Delete with a value removes only the node holding that value.
            tree.Delete("a.x", "2");
            Assert.Equal(new List<string> { "1" }, tree.GetCollection("a.x"));
            tree.Delete("a.y");
            Assert.False(tree.Exists("a.y"));
            tree.Delete(tree.GetFirst("b"));
            // Deleting "b" leaves a and c. Index 0 then removes "a", and index 5 is out of range
            // and leaves the tree unchanged.
            tree.Delete(0);
            tree.Delete(5);
            Assert.Equal(new List<string> { "c" }, tree.SubKeys);

            tree.Add("d", new[] { "k" });
            // A value that does not match deletes nothing, while null matches the node that has no
            // value.
            tree.Delete("d.k", "v");
            Assert.True(tree.Exists("d.k"));
            tree.Delete("d.k", null);
            Assert.False(tree.Exists("d.k"));
        }

        [Fact]
        public void ContainsComparesTheGivenSubValues()
        {
            var tree = new TreeCollection<string>();
            tree.Add("user", new KeyValuePair<string, string>("name", "taro"), new KeyValuePair<string, string>("age", "20"));

            // Contains requires a child with the probe's key whose sub-values equal the probe's. A
            // differing value, an unknown key, null, or a stored node with no value all give
            // false.
            var probe = new TreeCollection<string>("user");
            probe["name"] = "taro";
            Assert.True(tree.Contains(probe));
            probe["name"] = "jiro";
            Assert.False(tree.Contains(probe));
            Assert.False(tree.Contains(new TreeCollection<string>("other")));
            Assert.False(tree.Contains(null));

            var noValue = new TreeCollection<string>();
            noValue.Add("user", new[] { "name" });
            Assert.False(noValue.Contains(probe));
        }

        [Fact]
        public void SortAllActAllAndCloneIsDeep()
        {
            var tree = new TreeCollection<string>();
            tree.Add("b.z", "1");
            tree.Add("b.y", "2");
            tree.Add("a", "3");
            // The clone is taken before sorting and keeps the old order afterwards, which shows it
            // does not share child lists.
            TreeCollection<string> clone = tree.Clone();

            // SortAll sorts keys at every level, not just the top one.
            tree.SortAll();
            Assert.Equal(new List<string> { "a", "b" }, tree.SubKeys);
            Assert.Equal(new List<string> { "y", "z" }, tree.GetFirst("b").SubKeys);
            Assert.Equal(new List<string> { "b", "a" }, clone.SubKeys);
            Assert.Equal(new List<string> { "z", "y" }, clone.GetFirst("b").SubKeys);

            var visited = new List<string>();
            // The visit is pre-order depth-first. The root comes first with an empty key and value
            // at depth 0, and index is the position among siblings.
            tree.ActAll((key, value, depth, index) => visited.Add(key + ":" + value + ":" + depth + ":" + index));
            Assert.Equal(new[] { "::0:0", "a:3:1:0", "b::1:1", "y:2:2:0", "z:1:2:1" }, visited);

            int count = 0;
            // The one-argument form also visits every node, including the root, giving 5.
            tree.ActAll(node => count++);
            Assert.Equal(5, count);
        }

        [Fact]
        public void ToXmlEscapesValuesAndClearEmptiesTheTree()
        {
            var tree = new TreeCollection<string>();
            tree.Add("a.b", "x<y&z");

            // Each node becomes a Data element with Key and Value children, and values are
            // XML-escaped. The root has no Key. DataToXml leaves out the root's own Data wrapper,
            // and after Clear only an empty root element remains.
            Assert.Equal("<Data><Data><Key>a</Key><Data><Key>b</Key><Value>x&lt;y&amp;z</Value></Data></Data></Data>", tree.ToXml());
            Assert.Equal("<Data><Key>a</Key><Data><Key>b</Key><Value>x&lt;y&amp;z</Value></Data></Data>", tree.DataToXml());

            tree.Clear();
            Assert.False(tree.HasChild);
            Assert.Equal("<Data></Data>", tree.ToXml());
        }

        [Fact]
        public void XmlRoundTripKeepsTheTree()
        {
            var tree = new TreeCollection<string>();
            tree.Add("a.b", "1");
            tree.Add("a.c", "<2>");

            // The trees are compared through ToXml, and the value with angle brackets must survive
            // the serialize and deserialize round trip unchanged.
            string xml = CommonUtils.SerializeXmlString(tree);
            var back = CommonUtils.DeserializeXmlString<TreeCollection<string>>(xml);

            Assert.Equal(tree.ToXml(), back.ToXml());
            Assert.Equal("<2>", back["a.c"]);
        }
    }
}
