/*
 * These xUnit tests check the CommonUtils hex helpers. Parsing is checked with the 0x, &H and &h
 * prefixes and with no prefix, for every integer type and for fractional digits in float, double
 * and decimal. A supplied default or null must come back on bad input. Values are written back as
 * uppercase hex with no prefix, and hex is turned into decimal text. The tests also cover prefix
 * detection and reading an error code from an exception. Each test stands alone and shares no
 * state.
 */
using System;
using System.ComponentModel;
using System.IO;
using Xunit;

namespace CommonHelpers.Tests
{
    public class HexTests
    {
        [Fact]
        public void HexToReadsEachTypeAndFractions()
        {
            // "0xFF" read as sbyte must give -1, so the bits are taken as two's complement rather
            // than rejected as 255 being out of range.
            Assert.Equal((sbyte)-1, CommonUtils.HexToSByte("0xFF"));
            Assert.Equal((byte)255, CommonUtils.HexToByte("&HFF"));
            Assert.Equal((short)0x7FFF, CommonUtils.HexToShort("&h7FFF"));
            Assert.Equal((ushort)0xFFFF, CommonUtils.HexToUShort("0xFFFF"));
            // A bare "ff" with no prefix and lowercase digits must still parse.
            Assert.Equal(255, CommonUtils.HexToInt("ff"));
            // HexToIntQ returns a nullable int, and a valid input gives the plain value.
            Assert.Equal(16, CommonUtils.HexToIntQ("0x10"));
            Assert.Equal(uint.MaxValue, CommonUtils.HexToUInt("0xFFFFFFFF"));
            Assert.Equal(long.MaxValue, CommonUtils.HexToInt64("0x7FFFFFFFFFFFFFFF"));
            Assert.Equal(ulong.MaxValue, CommonUtils.HexToUInt64("0xFFFFFFFFFFFFFFFF"));
            // Digits after the point are sixteenths, so 0x1.8 = 1 + 8/16 = 1.5.
            Assert.Equal(1.5f, CommonUtils.HexToFloat("0x1.8"));
            // The &H prefix also takes a fraction: 2 + 4/16 = 2.25.
            Assert.Equal(2.25, CommonUtils.HexToDouble("&H2.4"));
            // A is 10 and .C is 12/16, giving 10.75.
            Assert.Equal(10.75m, CommonUtils.HexToDecimal("0xA.C"));
        }

        [Fact]
        public void InvalidHexGivesTheDefault()
        {
            // The second argument is the value returned when the digits cannot be read.
            Assert.Equal(7, CommonUtils.HexToInt("0xZZ", 7));
            // "0x1FF" needs nine bits, which is too many for sbyte, so the default 1 comes back
            // instead of a truncated value.
            Assert.Equal((sbyte)1, CommonUtils.HexToSByte("0x1FF", 1));
            // The nullable variant reports failure with null instead of a default.
            Assert.Null(CommonUtils.HexToIntQ("zz"));
            // An empty string counts as invalid and also yields the default.
            Assert.Equal(3ul, CommonUtils.HexToUInt64("", 3ul));
        }

        [Fact]
        public void ToHexWritesEachType()
        {
            // Output has no prefix and uses the full two's complement width of the type for
            // negatives: two digits for sbyte, four for short and sixteen for long.
            Assert.Equal("FF", CommonUtils.SByteToHex(-1));
            Assert.Equal("FF", CommonUtils.ByteToHex(255));
            Assert.Equal("FFFF", CommonUtils.ShortToHex(-1));
            // Positive values are not padded to the type width: 4096 gives "1000" and int 255
            // gives "FF".
            Assert.Equal("1000", CommonUtils.UShortToHex(4096));
            Assert.Equal("FF", CommonUtils.IntToHex(255));
            Assert.Equal("FFFFFFFF", CommonUtils.UIntToHex(uint.MaxValue));
            Assert.Equal("FFFFFFFFFFFFFFFF", CommonUtils.Int64ToHex(-1));
            Assert.Equal("10", CommonUtils.UInt64ToHex(16));
            // Fractions are written in base 16, so 0.5 becomes ".8", 0.25 ".4" and 0.75 ".C".
            Assert.Equal("1.8", CommonUtils.FloatToHex(1.5f));
            Assert.Equal("2.4", CommonUtils.DoubleToHex(2.25));
            Assert.Equal("A.C", CommonUtils.DecimalToHex(10.75m));

            // 負の値は整数部の2の補数と正の小数部になり、HexTo*で元に戻る
            Assert.Equal("FFFFFFFFFFFFFFFF.8", CommonUtils.FloatToHex(-0.5f));
            // The integer part is the floor of the value, written at 64-bit width even for float
            // and double. For -1.5 the floor is -2, written as ...FE, and ".8" adds back 0.5.
            Assert.Equal("FFFFFFFFFFFFFFFE.8", CommonUtils.DoubleToHex(-1.5));
            // A whole negative value gets no fractional part.
            Assert.Equal("FFFFFFFFFFFFFFFE", CommonUtils.DecimalToHex(-2m));
            // Reading back treats the 64-bit integer part as signed and then adds the fraction,
            // which restores -1.5.
            Assert.Equal(-1.5, CommonUtils.HexToDouble(CommonUtils.DoubleToHex(-1.5)));
        }

        [Fact]
        public void HexToStringWritesTheDecimalValue()
        {
            // The same bits give -1 or 255 depending on whether the target type is signed.
            Assert.Equal("-1", CommonUtils.HexToSByteString("0xFF"));
            Assert.Equal("255", CommonUtils.HexToByteString("0xFF"));
            Assert.Equal("-1", CommonUtils.HexToShortString("0xFFFF"));
            Assert.Equal("65535", CommonUtils.HexToUShortString("0xFFFF"));
            Assert.Equal("-1", CommonUtils.HexToIntString("0xFFFFFFFF"));
            Assert.Equal("4294967295", CommonUtils.HexToUIntString("0xFFFFFFFF"));
            Assert.Equal("-1", CommonUtils.HexToInt64String("0xFFFFFFFFFFFFFFFF"));
            Assert.Equal("18446744073709551615", CommonUtils.HexToUInt64String("0xFFFFFFFFFFFFFFFF"));
            // The expected text is built with ToString, so the check follows the current culture's
            // decimal separator.
            Assert.Equal(1.5f.ToString(), CommonUtils.HexToFloatString("0x1.8"));
            Assert.Equal(2.25.ToString(), CommonUtils.HexToDoubleString("0x2.4"));
            Assert.Equal(10.75m.ToString(), CommonUtils.HexToDecimalString("0xA.C"));
        }

        [Fact]
        public void FormatIsDetectedPerPrefix()
        {
            // The returned composite format keeps the prefix exactly as typed, including the case
            // of H. No prefix, or null, gives "".
            Assert.Equal("0x{0}", CommonUtils.GetHexFormat("0x1F"));
            Assert.Equal("&H{0}", CommonUtils.GetHexFormat("&H1F"));
            Assert.Equal("&h{0}", CommonUtils.GetHexFormat("&h1F"));
            Assert.Equal("", CommonUtils.GetHexFormat("1F"));
            Assert.Equal("", CommonUtils.GetHexFormat(null));

            // The check is true only when a prefix is followed by something; a bare prefix or
            // whitespace is false.
            Assert.True(CommonUtils.ContainsHexKeyword("0x1.8"));
            Assert.False(CommonUtils.ContainsHexKeyword("0x"));
            Assert.False(CommonUtils.ContainsHexKeyword("1F"));
            Assert.False(CommonUtils.ContainsHexKeyword(" "));

            // IsHexString accepts only hex digits, so a string that carries a prefix fails because
            // of the x.
            Assert.True(CommonUtils.IsHexString("09afAF"));
            Assert.False(CommonUtils.IsHexString("0x1F"));
            Assert.False(CommonUtils.IsHexString(null));
        }

        [Fact]
        public void ErrorCodeComesFromWin32ExceptionOrTheDefault()
        {
            // Win32Exception(5) carries native error code 5.
            var win32 = new Win32Exception(5);

            Assert.Equal(5, CommonUtils.GetErrorCode(win32));
            // The code is also found on an inner exception, so a wrapper around the Win32Exception
            // still gives 5.
            Assert.Equal(5, CommonUtils.GetErrorCode(new InvalidOperationException("外側", win32)));
            // Other exceptions give a fixed default. -2138566655 is 0x80881001 read as a signed
            // 32-bit value, which matches the hex form on the next line.
            Assert.Equal(-2138566655, CommonUtils.GetErrorCode(new IOException()));
            Assert.Equal("80881001", CommonUtils.GetErrorCodeHex(new IOException()));
            // The hex form is always eight uppercase digits zero-padded, unlike the *ToHex
            // helpers, and a uint can also be passed directly.
            Assert.Equal("00000005", CommonUtils.GetErrorCodeHex(win32));
            Assert.Equal("0000002A", CommonUtils.GetErrorCodeHex(42u));
        }
    }
}
