/*
 * These tests check the CommonUtils collection helpers. They cover wrapping any object into an
 * object list or array, where a string is treated as a single value, and reading the first or
 * second element. They check sub-arrays and sub-lists whose ranges are clamped to the source, list
 * casts and per-element formatting. They also cover turning jagged rows into a two-dimensional
 * array, packing ints to bytes and back, and appending to a list that may be null. Each test
 * builds its own data, and most helpers must return null or an empty result for null input.
 */
using System.Collections.Generic;
using System.Linq;
using Xunit;

namespace CommonHelpers.Tests
{
    public class ListTests
    {
        [Fact]
        public void ObjectsBecomeListsAndAStringIsNotAList()
        {
            // Elements of an int array are boxed into a List<object>.
            Assert.Equal(new List<object> { 1, 2 }, CommonUtils.ObjectToObjectList(new[] { 1, 2 }));
            // A string is wrapped whole and is not split into characters.
            Assert.Equal(new List<object> { "abc" }, CommonUtils.ObjectToObjectList("abc"));
            // Null gives null for the list and array forms, but CountAsObjectArray(null) gives 0.
            Assert.Null(CommonUtils.ObjectToObjectList(null));
            Assert.Equal(new object[] { 5 }, CommonUtils.ObjectToObjectArray(5));
            Assert.Null(CommonUtils.ObjectToObjectArray(null));
            Assert.Equal(3, CommonUtils.CountAsObjectArray(new List<int> { 1, 2, 3 }));
            Assert.Equal(0, CommonUtils.CountAsObjectArray(null));

            // Strings are excluded from IsIEnumerable unless the second argument is true.
            Assert.False(CommonUtils.IsIEnumerable("abc"));
            Assert.True(CommonUtils.IsIEnumerable("abc", true));
            Assert.True(CommonUtils.IsIEnumerable(new List<int>()));
            Assert.False(CommonUtils.IsIEnumerable(5));
        }

        [Fact]
        public void FirstAndSecondElements()
        {
            // Fst returns a non-collection object itself and returns null for an empty array.
            Assert.Equal(1, CommonUtils.Fst(new object[] { 1, 2 }));
            Assert.Equal("x", CommonUtils.Fst("x"));
            Assert.Null(CommonUtils.Fst(new object[0]));
            // Snd returns the element at index 1; a scalar has no second element, so it gives
            // null.
            Assert.Equal(2, CommonUtils.Snd<int>(new[] { 1, 2 }));
            Assert.Null(CommonUtils.Snd(5));
            // The generic form returns default(T) for null, here 0.
            Assert.Equal(0, CommonUtils.Fst<int>(null));
        }

        [Fact]
        public void LengthsPastTheEndAreCut()
        {
            object[] objects = { 1, 2, 3 };
            // A start index at or past the length gives null rather than an empty array. A length
            // past the end is cut: start 1 with length 10 on three items gives two.
            Assert.Equal(new object[] { 2, 3 }, CommonUtils.SubArray(objects, 1));
            Assert.Null(CommonUtils.SubArray(objects, 3));
            Assert.Equal(new object[] { 2, 3 }, CommonUtils.SubArray(objects, 1, 10));
            Assert.Null(CommonUtils.SubArray(objects, 3, 1));

            int[] numbers = { 1, 2, 3 };
            Assert.Equal(new[] { 2 }, CommonUtils.SubArray(numbers, 1, 1));
            // The object overload handles a T[] passed as object and gives null when the object is
            // not such an array.
            Assert.Equal(new[] { 3 }, CommonUtils.SubArray<int>((object)numbers, 2, 5));
            Assert.Null(CommonUtils.SubArray<int>((object)"x", 0, 1));

            var list = new List<int> { 1, 2, 3 };
            // List sub-ranges clamp the same way, and a start at the end also gives null.
            Assert.Equal(new List<int> { 2, 3 }, CommonUtils.SubList(list, 1, 10));
            Assert.Null(CommonUtils.SubList(list, 3, 1));
            // Select yields a deferred sequence, so these checks use the IEnumerable overload.
            // Skip 1 and take 1 gives 20, and with no length the rest is returned.
            IEnumerable<int> sequence = list.Select(x => x * 10);
            Assert.Equal(new[] { 20 }, CommonUtils.SubList(sequence, 1, 1));
            Assert.Equal(new[] { 20, 30 }, CommonUtils.SubList(sequence, 1));
            // For a null sequence the IEnumerable overload returns an empty result rather than
            // null.
            Assert.Empty(CommonUtils.SubList((IEnumerable<int>)null, 0));
        }

        [Fact]
        public void CastsFormatsAndStringArrays()
        {
            // With two type parameters the cast goes from string to object; with one it casts each
            // object element down to string.
            Assert.Equal(new List<object> { "a" }, CommonUtils.ListCast<object, string>(new List<string> { "a" }));
            Assert.Equal(new List<string> { "a" }, CommonUtils.ListCast<string>(new List<object> { "a" }));
            Assert.Null(CommonUtils.ListCast<string>(null));

            // Null elements stay null instead of becoming "".
            Assert.Equal(new[] { "1", null }, CommonUtils.ArrayToStringArray(new object[] { 1, null }));
            // A scalar becomes a one-element string array.
            Assert.Equal(new[] { "5" }, CommonUtils.ArrayToStringArray((object)5));

            // The format is applied per element, so 1 with D3 gives "001" and null stays null. A
            // null format falls back to plain text, and a null input gives an empty list.
            Assert.Equal(new List<string> { "001", null, "012" }, CommonUtils.FormatForAll(new object[] { 1, null, 12 }, "D3"));
            Assert.Equal(new List<string> { "7" }, CommonUtils.FormatForAll(7, null));
            Assert.Empty(CommonUtils.FormatForAll(null, "D3"));
        }

        [Fact]
        public void JaggedRowsBecomeColumns()
        {
            var jagged = new List<List<int>> { new List<int> { 1, 2, 3 }, new List<int> { 4, 5, 6 } };
            // The result is transposed, so squared[i,j] is jagged[j][i]. Two rows of three give a
            // 3 by 2 array, and squared[2,0] is row 0's third item, 3.
            int[,] squared = CommonUtils.JaggedArrayToSquaredArray(jagged);

            Assert.Equal(3, squared.GetLength(0));
            Assert.Equal(2, squared.GetLength(1));
            Assert.Equal(new[] { 1, 4, 3, 6 }, new[] { squared[0, 0], squared[0, 1], squared[2, 0], squared[2, 1] });

            // The column count comes from the longest row. Cells a shorter row does not reach keep
            // default(int), so ragged[1,0] is 0. An empty outer list and null both give null.
            int[,] ragged = CommonUtils.JaggedArrayToSquaredArray(new List<List<int>> { new List<int> { 1 }, new List<int> { 2, 3 } });
            Assert.Equal(new[] { 1, 0, 2, 3 }, new[] { ragged[0, 0], ragged[1, 0], ragged[0, 1], ragged[1, 1] });
            Assert.Null(CommonUtils.JaggedArrayToSquaredArray(new List<List<int>>()));
            Assert.Null(CommonUtils.JaggedArrayToSquaredArray<int>(null));
        }

        [Fact]
        public void BytesAndIntsAndSafeAddList()
        {
            int[] numbers = { 1, -2 };
            // Each int becomes four bytes, so two ints give eight.
            byte[] bytes = CommonUtils.IntArrayToEnumerableByte(numbers).ToArray();
            Assert.Equal(8, bytes.Length);
            // A trailing byte that cannot fill a whole int is dropped when reading back.
            Assert.Equal(numbers, CommonUtils.ByteArrayToEnumerableInt(bytes.Concat(new byte[] { 9 }).ToArray()));

            // SafeAddList creates the list through the ref parameter when it is null, then appends
            // single items and arrays in order.
            List<string> list = null;
            CommonUtils.SafeAddList(ref list, "a");
            CommonUtils.SafeAddList(ref list, new[] { "b", "c" });
            Assert.Equal(new List<string> { "a", "b", "c" }, list);
            List<string> other = null;
            CommonUtils.SafeAddList(ref other, new[] { "d" });
            Assert.Equal(new List<string> { "d" }, other);
        }
    }
}
