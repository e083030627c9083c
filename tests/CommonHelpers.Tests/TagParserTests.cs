/*
 * Checks that TagParser replaces {SYSDATE} tags with the time given to its constructor, using an
 * optional format after the colon, and replaces numbered tags with its arguments. It also checks
 * that null input gives null.
 */
using System;
using Xunit;

namespace CommonHelpers.Tests
{
    public class TagParserTests
    {
        /// <summary>
        /// A fixed time is used so the expected text can be built from the same value.
        /// </summary>
        private static readonly DateTime Date = new DateTime(2026, 3, 4, 5, 6, 7);

        [Fact]
        public void ReplacesSysDateTagsAndArguments()
        {
            var parser = new TagParser(Date, new object[] { "東京", 12 });

            // {SYSDATE:format} uses that format, and {0} and {1} take the constructor arguments in
            // order.
            Assert.Equal(Date.ToString("yyyyMMdd") + "-東京-12", parser.ReplaceTags("{SYSDATE:yyyyMMdd}-{0}-{1}"));
            // Without a format the default DateTime text is used.
            Assert.Equal("[" + Date.ToString() + "]", parser.ReplaceTags("[{SYSDATE}]"));
        }

        [Fact]
        public void NullInputGivesNull()
        {
            Assert.Null(new TagParser(Date, null).ReplaceTags(null));
        }
    }
}
