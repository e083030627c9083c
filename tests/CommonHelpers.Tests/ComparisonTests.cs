/*
 * Pins down the CommonUtils comparison helpers. They cover range checks and membership,
 * case-insensitive matching, and All, Any and Count in params, enumerable and predicate-list
 * forms. They also cover coalescing, time windows that wrap past midnight, list equality and value
 * mapping. NullCandidates fixes the null rules: a null value matches a null candidate array, but
 * either side being null alone gives false. None of the tests touch files or shared state.
 */
using System;
using System.Collections.Generic;
using Xunit;

namespace CommonHelpers.Tests
{
    public class ComparisonTests
    {
        [Fact]
        public void RangesAndMembership()
        {
            // Between is generic over comparable values. A null value against string bounds gives
            // false instead of throwing.
            Assert.True(CommonUtils.Between(5, 1, 10));
            Assert.False(CommonUtils.Between(11, 1, 10));
            Assert.False(CommonUtils.Between(null, "a", "z"));
            // BetweenInt parses its text first, and unparsable or null text gives false.
            Assert.True(CommonUtils.BetweenInt("5", 1, 10));
            Assert.False(CommonUtils.BetweenInt("x", 1, 10));
            Assert.False(CommonUtils.BetweenInt(null, 1, 10));

            var list = new List<int> { 1, 2 };
            // For a two-element list the valid indexes are 0 and 1. Index 2, index -1 and a null
            // list all give false.
            Assert.True(CommonUtils.IsListIndexValid(list, 1));
            Assert.False(CommonUtils.IsListIndexValid(list, 2));
            Assert.False(CommonUtils.IsListIndexValid(list, -1));
            Assert.False(CommonUtils.IsListIndexValid<int>(null, 0));

            Assert.True(CommonUtils.In(3, 1, 2, 3));
            Assert.False(CommonUtils.In(4, new List<int> { 1, 2, 3 }));
            // FixValueRange clamps into the bounds: 15 becomes 10, -1 becomes 0, and 5 is returned
            // unchanged.
            Assert.Equal(10, CommonUtils.FixValueRange(15, 0, 10));
            Assert.Equal(0, CommonUtils.FixValueRange(-1, 0, 10));
            Assert.Equal(5, CommonUtils.FixValueRange(5, 0, 10));
        }

        [Fact]
        public void NullCandidates()
        {
            // The casts select the params array overloads, so a null array is what gets passed.
            Assert.True(CommonUtils.In<string>(null, (string[])null));
            Assert.False(CommonUtils.In("a", (string[])null));
            Assert.False(CommonUtils.In(null, "a"));
            // The two overloads differ on null: with a null array a null value is a match, but
            // with a null IEnumerable it is not.
            Assert.True(CommonUtils.ContainsWithoutCase(null, (string[])null));
            Assert.False(CommonUtils.ContainsWithoutCase("a", (string[])null));
            Assert.False(CommonUtils.ContainsWithoutCase(null, "a"));
            Assert.False(CommonUtils.ContainsWithoutCase(null, (IEnumerable<string>)null));
            // This overload skips empty strings as well as nulls, so input holding only null and
            // empty gives null.
            Assert.Null(CommonUtils.Coalesce(null, "", null));
            Assert.Null(CommonUtils.Coalesce((object)null, null));
            Assert.Null(CommonUtils.Coalesce<int?>(null, null));
            // A null among the candidates does not stop the later a from matching.
            Assert.True(CommonUtils.Any("a", null, "a"));
            Assert.True(CommonUtils.ListEquals(new List<string> { null }, new List<string> { null }));
            // A pair whose key is null is skipped over when matching b.
            Assert.Equal("y", CommonUtils.ConvertValues("b", Tuple.Create((string)null, "x"), Tuple.Create("b", "y")));
        }

        [Fact]
        public void CaseInsensitiveMatches()
        {
            Assert.True(CommonUtils.ContainsWithoutCase("abc", "x", "ABC"));
            Assert.True(CommonUtils.ContainsWithoutCase("abc", new List<string> { "Abc" }));
            Assert.True(CommonUtils.EqualsWithoutCase("abc", "ABC"));
            // Two nulls count as equal, while a value against null does not.
            Assert.True(CommonUtils.EqualsWithoutCase(null, null));
            Assert.False(CommonUtils.EqualsWithoutCase("abc", null));

            var dict = new Dictionary<string, int> { { "Key", 1 } };
            // The key Key is found through KEY. A missing key yields default(int), which is 0, and
            // non-string keys are looked up as usual.
            Assert.Equal(1, CommonUtils.GetValueIgnoreCase(dict, "KEY"));
            Assert.Equal(0, CommonUtils.GetValueIgnoreCase(dict, "other"));
            Assert.Equal("b", CommonUtils.GetValueIgnoreCase(new Dictionary<int, string> { { 1, "b" } }, 1));
        }

        [Fact]
        public void AllAnyAndCountInEachForm()
        {
            Func<int, bool> positive = x => x > 0;
            Func<int, bool> even = x => x % 2 == 0;

            Assert.True(CommonUtils.All(positive, 1, 2));
            Assert.False(CommonUtils.All(positive, new List<int> { 1, -2 }));
            // A null array gives false rather than the vacuous true.
            Assert.False(CommonUtils.All(positive, (int[])null));
            Assert.True(CommonUtils.All(true, true));
            Assert.False(CommonUtils.All((IEnumerable<bool>)new List<bool> { true, false }));
            // In this form one value is checked against every predicate: 2 is both positive and
            // even.
            Assert.True(CommonUtils.All(2, positive, even));

            Assert.True(CommonUtils.Any("b", "a", "b"));
            Assert.False(CommonUtils.Any((string)null, "a"));
            Assert.True(CommonUtils.Any(positive, -1, 1));
            Assert.False(CommonUtils.Any(positive, new List<int> { -1 }));
            Assert.True(CommonUtils.Any(false, true));
            // 3 is positive though odd, so one matching predicate is enough.
            Assert.True(CommonUtils.Any(3, positive, even));

            Assert.Equal(2, CommonUtils.Count(positive, 1, 2, -3));
            Assert.Equal(1, CommonUtils.Count(even, new List<int> { 1, 2 }));
            Assert.Equal(0, CommonUtils.Count(positive, (int[])null));
            Assert.Equal(2, CommonUtils.Count(true, false, true));
            // Of the two predicates only positive holds for 3, giving a count of 1.
            Assert.Equal(1, CommonUtils.Count(3, positive, even));

            Assert.True(new List<int> { 1, 2 }.AllAndNotEmpty(positive));
            // An empty list gives false, unlike LINQ All, which is true on an empty sequence.
            Assert.False(new List<int>().AllAndNotEmpty(positive));
        }

        [Fact]
        public void CoalescePicksTheFirstValue()
        {
            Assert.Equal("a", CommonUtils.Coalesce(null, "", "a", "b"));
            Assert.Equal(2, CommonUtils.Coalesce<int?>(null, 2, 3));
            // The generic overload skips only null, so the empty string is returned first.
            Assert.Equal("", CommonUtils.Coalesce<string>(null, "", "a"));
            Assert.Equal(5, CommonUtils.Coalesce((object)null, 5));
        }

        [Fact]
        public void TimeRangeAcrossMidnight()
        {
            // The window from 22:00 to 02:00 wraps past midnight, so 23:00 and 01:00 fall inside
            // and 12:00 falls outside. Swapping the bounds gives the ordinary daytime window.
            TimeSpan night = new TimeSpan(22, 0, 0);
            TimeSpan morning = new TimeSpan(2, 0, 0);

            Assert.True(CommonUtils.TimeBetween(new TimeSpan(23, 0, 0), night, morning));
            Assert.True(CommonUtils.TimeBetween(new TimeSpan(1, 0, 0), night, morning));
            Assert.False(CommonUtils.TimeBetween(new TimeSpan(12, 0, 0), night, morning));
            Assert.True(CommonUtils.TimeBetween(new TimeSpan(12, 0, 0), morning, night));
            Assert.False(CommonUtils.TimeBetween(new TimeSpan(23, 0, 0), morning, night));
            // Only hours, minutes and seconds are kept. The date part and the 6 milliseconds are
            // dropped.
            Assert.Equal(new TimeSpan(3, 4, 5), CommonUtils.ConvertDateTimeToTimeSpan(new DateTime(2026, 1, 2, 3, 4, 5, 6)));
        }

        [Fact]
        public void ListsJoinsValueMapsAndNumberTypes()
        {
            Assert.True(CommonUtils.ListEquals(new List<int> { 1, 2 }, new List<int> { 1, 2 }));
            // Element order counts, and lists of different length or a single null list are
            // unequal.
            Assert.False(CommonUtils.ListEquals(new List<int> { 1, 2 }, new List<int> { 2, 1 }));
            Assert.False(CommonUtils.ListEquals(new List<int> { 1 }, new List<int> { 1, 2 }));
            Assert.False(CommonUtils.ListEquals(null, new List<int>()));
            Assert.True(CommonUtils.ListEquals<int>(null, null));

            // The result keeps the first list's order: {1,2,3} joined with {3,2,4} gives {2,3}. A
            // null second list gives an empty result.
            Assert.Equal(new List<int> { 2, 3 }, CommonUtils.InnerJoin(new List<int> { 1, 2, 3 }, new List<int> { 3, 2, 4 }));
            Assert.Empty(CommonUtils.InnerJoin(new List<int> { 1 }, null));

            Assert.Equal("y", CommonUtils.ConvertValues("b", Tuple.Create("a", "x"), Tuple.Create("b", "y")));
            Assert.Equal("c", CommonUtils.ConvertValues("c", Tuple.Create("a", "x")));
            // A null input matches the pair whose key is null.
            Assert.Equal("z", CommonUtils.ConvertValues(null, Tuple.Create("a", "x"), Tuple.Create((string)null, "z")));

            Assert.True(CommonUtils.IsNumberType(1.5m));
            Assert.False(CommonUtils.IsNumberType("1"));
            // A null object is not a number. The Type overload recognizes ushort.
            Assert.False(CommonUtils.IsNumberType((object)null));
            Assert.True(CommonUtils.IsNumberType(typeof(ushort)));
        }
    }
}
