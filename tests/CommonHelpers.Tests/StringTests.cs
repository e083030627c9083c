/*
 * These tests check the null-tolerant string helpers in CommonUtils. They cover splitting on
 * several separators or into a limited number of pieces, and picking the first or last piece as
 * text or int. They check substring, left, right, mid and insert with out-of-range indexes
 * clamped, along with trim, replace, case changes, shortening, label trimming and extension
 * changes. Content checks cover ContainsAny, numeric and digit tests, null-or-empty tests and
 * line-break tests. Most helpers must return null, false or 0 when given null instead of throwing.
 */
using System.Collections.Generic;
using Xunit;

namespace CommonHelpers.Tests
{
    public class StringTests
    {
        [Fact]
        public void SafeSplitAndPicks()
        {
            // Every character passed in acts as a separator.
            Assert.Equal(new[] { "a", "b", "c" }, CommonUtils.SafeSplit("a,b;c", ',', ';'));
            // The number limits the pieces, and the last piece keeps the remaining separators
            // unsplit.
            Assert.Equal(new[] { "a", "b,c" }, CommonUtils.SafeSplit("a,b,c", 2, ','));
            Assert.Equal("a", CommonUtils.SafeSplitAndGetFirst("a,b,c", ','));
            // With a limit of 2 the last piece is "b,c"; without a limit it is "c".
            Assert.Equal("b,c", CommonUtils.SafeSplitAndGetLast("a,b,c", 2, ','));
            Assert.Equal("c", CommonUtils.SafeSplitAndGetLast("a,b,c", ','));
            Assert.Equal("a", CommonUtils.SafeSplitAndGetFirst("a,b,c", 2, ','));
            // The picked piece is parsed as an int.
            Assert.Equal(12, CommonUtils.SafeSplitAndGetFirstAsInt("12-34", '-'));
            Assert.Equal(34, CommonUtils.SafeSplitAndGetLastAsInt("12-34", '-'));
            Assert.Equal(12, CommonUtils.SafeSplitAndGetFirstAsInt("12-34-56", 2, '-'));
            // With a limit of 2 the last piece is "34-56", which is not a number, so the result is
            // 0.
            Assert.Equal(0, CommonUtils.SafeSplitAndGetLastAsInt("12-34-56", 2, '-'));
        }

        [Fact]
        public void NullInGivesNullOrTheDocumentedValue()
        {
            Assert.Null(CommonUtils.SafeSplit(null, ','));
            Assert.Null(CommonUtils.SafeSplit(null, 2, ','));
            Assert.Null(CommonUtils.SafeSplitAndGetFirst(null, ','));
            Assert.Null(CommonUtils.SafeSplitAndGetFirst(null, 2, ','));
            Assert.Null(CommonUtils.SafeSplitAndGetLast(null, ','));
            Assert.Null(CommonUtils.SafeSplitAndGetLast(null, 2, ','));
            Assert.Equal(0, CommonUtils.SafeSplitAndGetFirstAsInt(null, ','));
            Assert.Equal(0, CommonUtils.SafeSplitAndGetLastAsInt(null, 2, ','));
            Assert.Null(CommonUtils.SafeSubstring(null, 0));
            Assert.Null(CommonUtils.SafeSubstring(null, 0, 1));
            Assert.Null(CommonUtils.Left(null, 1));
            Assert.Null(CommonUtils.Right(null, 1));
            Assert.Null(CommonUtils.Mid(null, 0, 1));
            Assert.Null(CommonUtils.SafeTrim(null));
            Assert.Null(CommonUtils.SafeTrimStart(null));
            Assert.Null(CommonUtils.SafeTrimEnd(null));
            Assert.Null(CommonUtils.SafeReplace(null, "a", "b"));
            // A null search string gives null rather than the original text.
            Assert.Null(CommonUtils.SafeReplace("abc", null, "b"));
            Assert.Null(CommonUtils.SafeReplace(null, 'a', 'b'));
            Assert.Null(CommonUtils.SafeInsert(null, 0, "x"));
            // A null insert text returns the input unchanged.
            Assert.Equal("abc", CommonUtils.SafeInsert("abc", 1, null));
            Assert.Null(CommonUtils.SafeToUpper(null));
            Assert.Null(CommonUtils.SafeToLower(null));
            Assert.Equal("", CommonUtils.NullToEmpty(null));
            Assert.Null(CommonUtils.GetShortText(null, 3));
            Assert.Null(CommonUtils.TrimEndLabelText(null));
            Assert.Null(CommonUtils.ChangeExtension(null, ".txt"));
            Assert.False(CommonUtils.ContainsAny(null, "a"));
            Assert.False(CommonUtils.ContainsAny(null, 'a'));
            Assert.False(CommonUtils.ContainsAny(null, new List<char> { 'a' }));
            Assert.False(CommonUtils.IsNumeric(null));
            Assert.False(CommonUtils.IsAllDigit(null));
            Assert.True(CommonUtils.IsNullOrEmpty(null));
            Assert.True(CommonUtils.IsNullOrWhiteSpace(null));
            Assert.False(CommonUtils.IsCrOrLf(null));
        }

        [Fact]
        public void OutOfRangeIndexesAreCut()
        {
            // SafeSubstring clamps its arguments. A negative start or a start at the end gives "",
            // a negative length gives "", and a length past the end is cut: start 1 with length 10
            // on "abc" gives "bc".
            Assert.Equal("cdef", CommonUtils.SafeSubstring("abcdef", 2));
            Assert.Equal("", CommonUtils.SafeSubstring("abc", -1));
            Assert.Equal("", CommonUtils.SafeSubstring("abc", 3));
            Assert.Equal("cd", CommonUtils.SafeSubstring("abcdef", 2, 2));
            Assert.Equal("", CommonUtils.SafeSubstring("abc", 0, -1));
            Assert.Equal("", CommonUtils.SafeSubstring("abc", 5, 1));
            Assert.Equal("bc", CommonUtils.SafeSubstring("abc", 1, 10));
            Assert.Equal("ab", CommonUtils.Left("abc", 2));
            Assert.Equal("ef", CommonUtils.Right("abcdef", 2));
            Assert.Equal("abc", CommonUtils.Right("abc", 5));
            // Right with a count of 0 gives null, not "".
            Assert.Null(CommonUtils.Right("abc", 0));
            Assert.Equal("cde", CommonUtils.Mid("abcdef", 2, 3));
            // The insert index is clamped: a negative index inserts at the front and one past the
            // end appends.
            Assert.Equal("xabc", CommonUtils.SafeInsert("abc", -2, "x"));
            Assert.Equal("abcx", CommonUtils.SafeInsert("abc", 9, "x"));
            Assert.Equal("axbc", CommonUtils.SafeInsert("abc", 1, "x"));
        }

        [Fact]
        public void TrimReplaceCaseAndShortText()
        {
            Assert.Equal("a b", CommonUtils.SafeTrim("  a b "));
            Assert.Equal("a ", CommonUtils.SafeTrimStart("  a "));
            Assert.Equal("  a", CommonUtils.SafeTrimEnd("  a "));
            Assert.Equal("a-b", CommonUtils.SafeReplace("a+b", "+", "-"));
            Assert.Equal("a-b", CommonUtils.SafeReplace("a+b", '+', '-'));
            Assert.Equal("ABC", CommonUtils.SafeToUpper("abc"));
            Assert.Equal("abc", CommonUtils.SafeToLower("ABC"));
            Assert.Equal("x", CommonUtils.NullToEmpty("x"));
            // Only the first n characters are kept, and "..." is added only when something was
            // cut.
            Assert.Equal("abc...", CommonUtils.GetShortText("abcdef", 3));
            Assert.Equal("abc", CommonUtils.GetShortText("abc", 3));
            // A trailing full-width or ASCII colon is removed, together with surrounding spaces.
            Assert.Equal("名前", CommonUtils.TrimEndLabelText("名前："));
            Assert.Equal("Name", CommonUtils.TrimEndLabelText(" Name:"));
        }

        [Fact]
        public void ChangeExtensionKeepsDotsInFolderNames()
        {
            // Only the last path segment's extension changes. A dot in a folder name is not taken
            // as an extension with either / or \ separators, so ".txt" is appended to the file.
            Assert.Equal("dir/b.txt", CommonUtils.ChangeExtension("dir/b.csv", ".txt"));
            Assert.Equal("dir.v1/file.txt", CommonUtils.ChangeExtension("dir.v1/file", ".txt"));
            Assert.Equal(@"dir.v1\file.txt", CommonUtils.ChangeExtension(@"dir.v1\file", ".txt"));
        }

        [Fact]
        public void ContentChecks()
        {
            // A null candidate is skipped and does not match.
            Assert.True(CommonUtils.ContainsAny("abc", "x", "bc"));
            Assert.False(CommonUtils.ContainsAny("abc", "x", null));
            Assert.True(CommonUtils.ContainsAny("abc", 'x', 'c'));
            Assert.True(CommonUtils.ContainsAny("abc", new List<char> { 'x', 'a' }));
            Assert.False(CommonUtils.ContainsAny("abc", new List<char> { 'x' }));

            // An optional leading minus and a single decimal point are allowed. A minus elsewhere,
            // a second point, letters or whitespace fail.
            Assert.True(CommonUtils.IsNumeric("-1.5"));
            Assert.False(CommonUtils.IsNumeric("1-2"));
            Assert.False(CommonUtils.IsNumeric("1.2.3"));
            Assert.False(CommonUtils.IsNumeric("1a"));
            Assert.False(CommonUtils.IsNumeric(" "));
            // IsAllDigit allows digits only, so a sign fails.
            Assert.True(CommonUtils.IsAllDigit("0123"));
            Assert.False(CommonUtils.IsAllDigit("-1"));

            Assert.True(CommonUtils.IsNullOrEmpty(""));
            Assert.False(CommonUtils.IsNullOrEmpty(" "));
            Assert.True(CommonUtils.IsNullOrWhiteSpace(" "));
            // IsNullOrWhiteSpace also takes non-string objects, and 0 does not count as
            // whitespace.
            Assert.False(CommonUtils.IsNullOrWhiteSpace(0));

            // A single CR LF pair counts as a line break, but two LFs in a row do not. The char
            // overload accepts '\n' and rejects a space.
            Assert.True(CommonUtils.IsCrOrLf("\r\n"));
            Assert.False(CommonUtils.IsCrOrLf("\n\n"));
            Assert.True(CommonUtils.IsCrOrLf('\n'));
            Assert.False(CommonUtils.IsCrOrLf(' '));
        }
    }
}
