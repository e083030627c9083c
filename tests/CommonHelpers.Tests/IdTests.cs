/*
 * Checks that CreateID returns 26 digits or uppercase letters and gives a different value on each
 * call.
 */
using Xunit;

namespace CommonHelpers.Tests
{
    public class IdTests
    {
        [Fact]
        public void CreateIDGivesDifferent26CharacterIds()
        {
            string id = CommonUtils.CreateID();

            Assert.Matches("^[0-9A-Z]{26}$", id);
            Assert.NotEqual(id, CommonUtils.CreateID());
        }
    }
}
