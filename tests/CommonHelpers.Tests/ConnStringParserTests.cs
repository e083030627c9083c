/*
 * Exercises ConnStringParser, which splits a semicolon-separated key=value string into
 * case-insensitive keys and rebuilds it through ToString or Contents. The tests cover values that
 * are single-quoted, double-quoted with doubled quotes, or wrapped in braces. They also cover
 * repeated keys, setting and removing entries, escaping that must parse back, and the inputs that
 * raise ArgumentException.
 */
using System;
using Xunit;

namespace CommonHelpers.Tests
{
    public class ConnStringParserTests
    {
        [Fact]
        public void ParsesKeysAndValues()
        {
            // Each value form appears once: bare, single-quoted with a space, a doubled quote
            // inside double quotes, braces holding ; and =, a key with no equals sign, and a key
            // with an empty value.
            var parser = new ConnStringParser("Server=db1;Database='my db';Password=\"p\"\"w\";Options={a;b=c}; Flag ;Blank=");

            Assert.Equal(new[] { "Server", "Database", "Password", "Options", "Flag", "Blank" }, parser.Keys);
            Assert.Equal("db1", parser["Server"]);
            Assert.Equal("my db", parser["Database"]);
            Assert.Equal("p\"w", parser["Password"]);
            Assert.Equal("a;b=c", parser.GetOption("Options"));
            Assert.Equal("", parser["Flag"]);
            Assert.Equal("", parser["Blank"]);
            Assert.Null(parser["Missing"]);
        }

        [Fact]
        public void KeysIgnoreCaseAndTheLastRepeatedKeyWins()
        {
            var parser = new ConnStringParser("Key=1;KEY=2");

            // Keys keeps the first spelling of the key, while the later value replaces the earlier
            // one.
            Assert.Equal(new[] { "Key" }, parser.Keys);
            Assert.Equal("2", parser["key"]);
            // The key is matched after its surrounding spaces are ignored.
            Assert.True(parser.ContainsKey(" kEy "));

            parser["key"] = "3";
            parser["New"] = "4";
            parser.Remove("NEW");
            Assert.Equal("Key=3", parser.ToString());
            // A key made only of whitespace is rejected.
            Assert.Throws<ArgumentException>(() => parser[" "] = "x");
        }

        [Fact]
        public void ToStringEscapesSoThatItParsesBack()
        {
            var parser = new ConnStringParser();
            parser["Semicolon"] = "a;b";
            parser["Quote"] = "it's";
            parser["Brace"] = "{x";
            parser["All"] = "{'\"";
            parser["Plain"] = "v";
            parser["Empty"] = "";

            // The values mix ;, ', { and ", so ToString has to choose quoting that the parser
            // reads back unchanged.
            var back = new ConnStringParser(parser.ToString());

            Assert.Equal(parser.Keys, back.Keys);
            Assert.Equal(new[] { "a;b", "it's", "{x", "{'\"", "v", "" }, new[] { back["Semicolon"], back["Quote"], back["Brace"], back["All"], back["Plain"], back["Empty"] });
            // The spaces around the key and value are gone when Contents is read back.
            Assert.Equal("Plain=v", new ConnStringParser { Contents = "Plain = v " }.Contents);
        }

        [Fact]
        public void MissingClosingBracketAndRedundantEqualsThrow()
        {
            Assert.Throws<ArgumentException>(() => new ConnStringParser("A={abc"));
            Assert.Throws<ArgumentException>(() => new ConnStringParser("A='abc"));
            Assert.Throws<ArgumentException>(() => new ConnStringParser("A='abc'x;B=1"));
            Assert.Throws<ArgumentException>(() => new ConnStringParser("A=b=c"));

            var parser = new ConnStringParser("A=1");
            Assert.Throws<ArgumentException>(() => parser.Contents = "A=b=c");
            // After a failed Contents assignment Keys is empty, so the earlier A=1 is not kept.
            Assert.Empty(parser.Keys);
        }
    }
}
