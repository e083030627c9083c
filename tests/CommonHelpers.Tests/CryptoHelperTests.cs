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

            Assert.Equal(1, encrypted.Item2);
            Assert.NotEqual("秘密のテキスト", encrypted.Item1);
            Assert.Equal("秘密のテキスト", CryptoHelper.Decrypt(encrypted.Item1, encrypted.Item2));

            string plain = Path.Combine(TempDir, "plain.bin");
            string cipher = Path.Combine(TempDir, "cipher.txt");
            string back = Path.Combine(TempDir, "back.bin");
            byte[] data = Enumerable.Range(0, 3000).Select(i => (byte)(i % 7 == 0 ? 0 : i)).Concat(new byte[] { 0xFF, 0, 0 }).ToArray();
            File.WriteAllBytes(plain, data);

            int version = 0;
            Assert.True(CryptoHelper.Encrypt(plain, cipher, ref version) > 0);
            Assert.Equal(1, version);
            Assert.Equal(data.Length, CryptoHelper.Decrypt(cipher, back, version));
            Assert.Equal(data, File.ReadAllBytes(back));
        }
    }
}
