/*
 * Checks the CommonUtils number, bool, enum and pointer conversions. The SafeConvertStringTo
 * methods parse text with an optional default and accept hex with a 0x, &H or &h prefix,
 * fractional hex included. Text that is out of range falls back to the type of opposite sign. The
 * SafeTo methods take objects rather than strings. Inputs built with ToString follow the current
 * culture, so those tests do not rely on a fixed decimal separator.
 */
using System;
using Xunit;

namespace CommonHelpers.Tests
{
    public class ConversionTests
    {
        [Fact]
        public void SafeConvertStringParsesEachType()
        {
            var date = new DateTime(2026, 1, 2, 3, 4, 5);

            Assert.Equal(12.5m, CommonUtils.SafeConvertStringToDecimal(12.5m.ToString()));
            Assert.Equal(2.5, CommonUtils.SafeConvertStringToDouble(2.5.ToString()));
            Assert.Equal(1.5f, CommonUtils.SafeConvertStringToFloat(1.5f.ToString()));
            // Surrounding spaces are accepted.
            Assert.Equal(-3, CommonUtils.SafeConvertStringToInt(" -3 "));
            Assert.Equal(long.MinValue, CommonUtils.SafeConvertStringToInt64(long.MinValue.ToString()));
            Assert.Equal(7u, CommonUtils.SafeConvertStringToUInt("7"));
            Assert.Equal(ulong.MaxValue, CommonUtils.SafeConvertStringToUInt64(ulong.MaxValue.ToString()));
            Assert.Equal((short)-5, CommonUtils.SafeConvertStringToShort("-5"));
            Assert.Equal((ushort)5, CommonUtils.SafeConvertStringToUShort("5"));
            Assert.Equal((byte)200, CommonUtils.SafeConvertStringToByte("200"));
            Assert.Equal((sbyte)-100, CommonUtils.SafeConvertStringToSByte("-100"));
            // date has no fractional seconds, so the text produced by ToString parses back to an
            // equal value.
            Assert.Equal(date, CommonUtils.SafeConvertStringToDateTime(date.ToString(), DateTime.MinValue));
            Assert.True(CommonUtils.SafeConvertStringToBool("True"));
        }

        [Fact]
        public void HexInputIsReadWithEachPrefix()
        {
            // Fractional hex digits count in sixteenths: 0xA.8 is 10 + 8/16 = 10.5, &H1.8 is 1.5,
            // and &h2.4 is 2 + 4/16 = 2.25.
            Assert.Equal(10.5m, CommonUtils.SafeConvertStringToDecimal("0xA.8"));
            Assert.Equal(1.5, CommonUtils.SafeConvertStringToDouble("&H1.8"));
            Assert.Equal(2.25f, CommonUtils.SafeConvertStringToFloat("&h2.4"));
            Assert.Equal(31, CommonUtils.SafeConvertStringToInt("0x1F"));
            Assert.Equal(31L, CommonUtils.SafeConvertStringToInt64("&H1F"));
            Assert.Equal(31u, CommonUtils.SafeConvertStringToUInt("&h1f"));
            Assert.Equal(ulong.MaxValue, CommonUtils.SafeConvertStringToUInt64("0xFFFFFFFFFFFFFFFF"));
            // Hex is read as the type's bit pattern, so 0xFFFF into short gives -1.
            Assert.Equal((short)-1, CommonUtils.SafeConvertStringToShort("0xFFFF"));
            Assert.Equal((ushort)0x8000, CommonUtils.SafeConvertStringToUShort("0x8000"));
            Assert.Equal((byte)0xAB, CommonUtils.SafeConvertStringToByte("0xAB"));
            Assert.Equal((sbyte)0x7F, CommonUtils.SafeConvertStringToSByte("0x7F"));
            // SafeToIntQ returns int? and also reads hex.
            Assert.Equal(16, CommonUtils.SafeToIntQ("0x10"));
        }

        [Fact]
        public void UnparsableOrNullGivesTheDefault()
        {
            var date = new DateTime(2000, 1, 1);

            // The second argument is the value returned when parsing fails or the input is null.
            Assert.Equal(9m, CommonUtils.SafeConvertStringToDecimal("abc", 9m));
            Assert.Equal(9.0, CommonUtils.SafeConvertStringToDouble(null, 9.0));
            Assert.Equal(9f, CommonUtils.SafeConvertStringToFloat("abc", 9f));
            Assert.Equal(9, CommonUtils.SafeConvertStringToInt(null, 9));
            Assert.Equal(9L, CommonUtils.SafeConvertStringToInt64("abc", 9L));
            Assert.Equal(9u, CommonUtils.SafeConvertStringToUInt("abc", 9u));
            Assert.Equal(9ul, CommonUtils.SafeConvertStringToUInt64("abc", 9ul));
            Assert.Equal((short)9, CommonUtils.SafeConvertStringToShort("abc", 9));
            Assert.Equal((ushort)9, CommonUtils.SafeConvertStringToUShort("abc", 9));
            Assert.Equal((byte)9, CommonUtils.SafeConvertStringToByte("abc", 9));
            Assert.Equal((sbyte)9, CommonUtils.SafeConvertStringToSByte("abc", 9));
            Assert.Equal(date, CommonUtils.SafeConvertStringToDateTime("not a date", date));
            // yes is not parsed as a bool, so the default true comes back.
            Assert.True(CommonUtils.SafeConvertStringToBool("yes", true));
            // With no default, null yields null rather than 0. With a default of 3, unparsable
            // text yields 3.
            Assert.Null(CommonUtils.SafeToIntQ(null));
            Assert.Equal(3, CommonUtils.SafeToIntQ("x", 3));
        }

        [Fact]
        public void OutOfRangeTextFallsBackToTheOtherSign()
        {
            // 4294967295 overflows int but fits uint, and that bit pattern read as int is -1. In
            // the other direction, -1 given to an unsigned type yields that type's maximum.
            Assert.Equal(-1, CommonUtils.SafeConvertStringToInt("4294967295"));
            Assert.Equal(-1L, CommonUtils.SafeConvertStringToInt64("18446744073709551615"));
            Assert.Equal(uint.MaxValue, CommonUtils.SafeConvertStringToUInt("-1"));
            Assert.Equal(ulong.MaxValue, CommonUtils.SafeConvertStringToUInt64("-1"));
            Assert.Equal((short)-1, CommonUtils.SafeConvertStringToShort("65535"));
            Assert.Equal(ushort.MaxValue, CommonUtils.SafeConvertStringToUShort("-1"));
            Assert.Equal((byte)255, CommonUtils.SafeConvertStringToByte("-1"));
            Assert.Equal((sbyte)-1, CommonUtils.SafeConvertStringToSByte("255"));
        }

        [Fact]
        public void SafeToConvertsObjects()
        {
            // SafeToInt accepts a boxed long, unlike GetObjectAsInt further down.
            Assert.Equal(5, CommonUtils.SafeToInt(5L));
            Assert.Equal(4, CommonUtils.SafeToInt(null, 4));
            Assert.Equal(8, CommonUtils.SafeToIntQ(" 8 "));
            Assert.Equal((byte)6, CommonUtils.SafeToByte(6));
            Assert.Equal((sbyte)-6, CommonUtils.SafeToSByte(-6));
            Assert.Equal((short)-7, CommonUtils.SafeToShort(-7));
            Assert.Equal((ushort)7, CommonUtils.SafeToUShort(7));
            Assert.Equal(8u, CommonUtils.SafeToUInt(8));
            Assert.Equal(9L, CommonUtils.SafeToInt64(null, 9L));
            Assert.Equal(10ul, CommonUtils.SafeToUInt64(10));
            Assert.Equal(11ul, CommonUtils.SafeToUInt64(null, 11ul));
            Assert.Equal(1.5f, CommonUtils.SafeToFloat(1.5f));
            Assert.Equal(2f, CommonUtils.SafeToFloat(null, 2f));
            Assert.Equal(2.5, CommonUtils.SafeToDouble(2.5));
            Assert.Equal(3.0, CommonUtils.SafeToDouble("x", 3.0));
            Assert.Equal(3.5m, CommonUtils.SafeToDecimal(3.5m));
            // The text 1 converts to true.
            Assert.True(CommonUtils.SafeToBool("1"));
            Assert.Equal("d", CommonUtils.SafeToString(null, "d"));
        }

        [Fact]
        public void BoolConversionsFollowTheirRules()
        {
            // CBool treats null and numeric zero as false and nonzero numbers, including the text
            // 2, as true. The text false and the unparsable abc are false.
            Assert.False(CommonUtils.CBool((object)null));
            Assert.True(CommonUtils.CBool((object)true));
            Assert.False(CommonUtils.CBool((object)0));
            Assert.True(CommonUtils.CBool((object)"2"));
            Assert.True(CommonUtils.CBool((object)5L));
            Assert.False(CommonUtils.CBool("false"));
            Assert.False(CommonUtils.CBool("abc"));

            Assert.True(CommonUtils.IntToBool(1));
            // IntToBool compares against 1 unless a second argument gives another value, so 2 is
            // true only when 2 is passed.
            Assert.False(CommonUtils.IntToBool(2));
            Assert.True(CommonUtils.IntToBool(2, 2));
            Assert.Equal(1, CommonUtils.BoolToInt(true));
            Assert.Equal(0, CommonUtils.BoolToInt(false));
            // The second and third arguments are the results for true and false, so false gives 7.
            Assert.Equal(7, CommonUtils.BoolToInt(false, 5, 7));
            Assert.Equal("True", CommonUtils.BoolToString(true));
            Assert.Equal("False", CommonUtils.BoolToString(false));
        }

        [Fact]
        public void ObjectEnumSignAndPointerConversions()
        {
            // GetObjectAsInt only takes a boxed int, and a long falls back to the default -1.
            // GetObjectAsFloat likewise turns a double into its default 2f.
            Assert.Equal(5, CommonUtils.GetObjectAsInt(5));
            Assert.Equal(-1, CommonUtils.GetObjectAsInt(5L, -1));
            Assert.Equal(1.5f, CommonUtils.GetObjectAsFloat(1.5f));
            Assert.Equal(2f, CommonUtils.GetObjectAsFloat(1.5, 2f));

            // Matching ignores case. Without a default an unknown name throws, and with one both
            // null and unknown names return the default.
            Assert.Equal(DayOfWeek.Monday, CommonUtils.ParseEnum<DayOfWeek>("monday"));
            Assert.Throws<ArgumentException>(() => CommonUtils.ParseEnum<DayOfWeek>("nope"));
            Assert.Equal(DayOfWeek.Sunday, CommonUtils.ParseEnum("nope", DayOfWeek.Sunday));
            Assert.Equal(DayOfWeek.Friday, CommonUtils.ParseEnum(null, DayOfWeek.Friday));

            Assert.Equal(new IntPtr(5), CommonUtils.UIntPtrToIntPtr(new UIntPtr(5)));
            Assert.Equal(new UIntPtr(5), CommonUtils.IntPtrToUIntPtr(new IntPtr(5)));
            // The 64-bit conversions keep the bits, so ulong.MaxValue and -1 map to each other.
            Assert.Equal(-1L, CommonUtils.UInt64ToInt64(ulong.MaxValue));
            Assert.Equal(ulong.MaxValue, CommonUtils.Int64ToUInt64(-1L));
        }
    }
}
