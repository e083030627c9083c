/*
 * Checks CryptoHelper string and file encryption. Each ciphertext is paired with a version number
 * that the caller keeps and passes back to Decrypt. Encrypt produces version 1, version 0 passes
 * data through unchanged, and version 2 throws NotImplementedException. The file methods return a
 * byte count, which is 0 for a missing input.
 */
using System;
using System.IO;
using System.Linq;
using Xunit;

namespace CommonHelpers.Tests
{
    public class CryptoHelperTests : TempFolderTestBase
    {
        [Fact]
        public void StringAndBinaryFileComeBack()
        {
            Tuple<string, int> encrypted = CryptoHelper.Encrypt("秘密のテキスト");

            // Item2 is the version and Item1 the encrypted text.
            Assert.Equal(1, encrypted.Item2);
            Assert.NotEqual("秘密のテキスト", encrypted.Item1);
            Assert.Equal("秘密のテキスト", CryptoHelper.Decrypt(encrypted.Item1, encrypted.Item2));

            string plain = Path.Combine(TempDir, "plain.bin");
            string cipher = Path.Combine(TempDir, "cipher.txt");
            string back = Path.Combine(TempDir, "back.bin");
            // 3000 bytes with a zero at every multiple of 7, plus 0xFF and two trailing zeros. The
            // cast wraps i above 255, and the round trip has to keep zero runs and the trailing
            // zeros.
            byte[] data = Enumerable.Range(0, 3000).Select(i => (byte)(i % 7 == 0 ? 0 : i)).Concat(new byte[] { 0xFF, 0, 0 }).ToArray();
            File.WriteAllBytes(plain, data);

            // version is passed by ref and set by Encrypt to the version it used.
            int version = 0;
            Assert.True(CryptoHelper.Encrypt(plain, cipher, ref version) > 0);
            Assert.Equal(1, version);
            // Decrypt returns the number of bytes written, here the original length.
            Assert.Equal(data.Length, CryptoHelper.Decrypt(cipher, back, version));
            Assert.Equal(data, File.ReadAllBytes(back));
        }

        [Fact]
        public void VersionZeroAndNullPassThroughAndUnknownVersionThrows()
        {
            Tuple<string, int> encrypted = CryptoHelper.Encrypt("text");

            // The version may also be given as text.
            Assert.Equal("text", CryptoHelper.Decrypt(encrypted.Item1, encrypted.Item2.ToString()));
            Assert.Equal(Tuple.Create((string)null, 0), CryptoHelper.Encrypt(null));
            // Version 0 returns the input unchanged, and a null input to Decrypt returns null.
            Assert.Equal("plain", CryptoHelper.Decrypt("plain", 0));
            Assert.Equal("plain", CryptoHelper.Decrypt("plain", "0"));
            Assert.Null(CryptoHelper.Decrypt(null, 1));
            Assert.Throws<NotImplementedException>(() => CryptoHelper.Decrypt(encrypted.Item1, 2));

            string file = Path.Combine(TempDir, "in.txt");
            File.WriteAllText(file, encrypted.Item1);
            // With version 0 the file overload returns 0.
            Assert.Equal(0, CryptoHelper.Decrypt(file, Path.Combine(TempDir, "out.txt"), 0));
            Assert.Throws<NotImplementedException>(() => CryptoHelper.Decrypt(file, Path.Combine(TempDir, "out.txt"), "2"));
        }

        [Fact]
        public void MissingInputFileGivesZero()
        {
            string missing = Path.Combine(TempDir, "missing.bin");
            string output = Path.Combine(TempDir, "out.bin");
            int version = 5;

            // A missing input resets version to 0, returns 0 and creates no output file.
            Assert.Equal(0, CryptoHelper.Encrypt(missing, output, ref version));
            Assert.Equal(0, version);
            Assert.Equal(0, CryptoHelper.Decrypt(missing, output, 1));
            Assert.False(File.Exists(output));
        }

        [Fact]
        public void CheckFileFormatLooksForTheSignature()
        {
            string signed = Path.Combine(TempDir, "signed.bin");
            string other = Path.Combine(TempDir, "other.bin");
            string tooShort = Path.Combine(TempDir, "short.bin");
            // The two files differ only in their fifth byte, and only the first is accepted.
            // Too-short and missing files give false rather than throwing.
            File.WriteAllBytes(signed, new byte[] { 0x72, 0x65, 0x67, 0x66, 0x01, 0x99 });
            File.WriteAllBytes(other, new byte[] { 0x72, 0x65, 0x67, 0x66, 0x02, 0x99 });
            File.WriteAllBytes(tooShort, new byte[] { 0x72 });

            Assert.True(CryptoHelper.CheckFileFormat(signed));
            Assert.False(CryptoHelper.CheckFileFormat(other));
            Assert.False(CryptoHelper.CheckFileFormat(tooShort));
            Assert.False(CryptoHelper.CheckFileFormat(Path.Combine(TempDir, "missing.bin")));
        }
    }
}
