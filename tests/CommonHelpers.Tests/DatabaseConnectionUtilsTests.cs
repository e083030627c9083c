/*
 * Checks GetAdoOptionValue and GetAdoOtherParameter against one connection string. Key lookup
 * ignores case, quoted values come back with their quotes, and missing keys, blank values and
 * empty or null sources give empty or null results.
 */
using System.Collections.Generic;
using Xunit;

namespace CommonHelpers.Tests
{
    public class DatabaseConnectionUtilsTests
    {
        /// <summary>
        /// The Password value is quoted and holds a semicolon, and Empty holds only a space.
        /// </summary>
        private const string Source = "Provider=SQLOLEDB;Data Source=srv;Password=\"a;b\";Empty= ;Last=9";

        [Fact]
        public void GetsOptionValuesAndOtherParameters()
        {
            Assert.Equal("srv", DatabaseConnectionUtils.GetAdoOptionValue(Source, "data source"));
            // The quotes are kept, and the semicolon inside them does not end the value.
            Assert.Equal("\"a;b\"", DatabaseConnectionUtils.GetAdoOptionValue(Source, "PASSWORD"));
            Assert.Equal("9", DatabaseConnectionUtils.GetAdoOptionValue(Source, "last"));
            // An equals sign inside the value is kept.
            Assert.Equal("ab==", DatabaseConnectionUtils.GetAdoOptionValue("Key=ab==;Last=9", "key"));
            // The listed keys are dropped and the rest are rejoined with semicolons, with no
            // trailing separator.
            Assert.Equal("Provider=SQLOLEDB;Last=9", DatabaseConnectionUtils.GetAdoOtherParameter(Source, new List<string> { "data source", "Password", "empty" }));
        }

        [Fact]
        public void MissingKeyBlankValueAndEmptySource()
        {
            Assert.Equal("", DatabaseConnectionUtils.GetAdoOptionValue(Source, "missing"));
            Assert.Equal("", DatabaseConnectionUtils.GetAdoOptionValue("A=1;", "missing"));
            // A value consisting of a single space reads as an empty string.
            Assert.Equal("", DatabaseConnectionUtils.GetAdoOptionValue(Source, "empty"));
            Assert.Equal("", DatabaseConnectionUtils.GetAdoOptionValue("A=1;B= ", "b"));
            // A null source gives null, and so does an empty source passed to
            // GetAdoOtherParameter.
            Assert.Null(DatabaseConnectionUtils.GetAdoOptionValue(null, "a"));
            Assert.Null(DatabaseConnectionUtils.GetAdoOtherParameter("", new List<string>()));
        }
    }
}
