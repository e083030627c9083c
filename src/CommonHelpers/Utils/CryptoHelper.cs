/*
 * Encrypts and decrypts strings and whole files with Rijndael in CBC mode using 256-bit blocks. A
 * 32-byte key is derived from a per-version passphrase through Rfc2898DeriveBytes, with a fresh
 * random 32-byte salt and IV on each encryption. Each public entry point checks the version first:
 * version 0 passes text through unchanged or returns 0, and any other version's entry in
 * m_PassBases goes through BuildPassPhrase to become the passphrase. Ciphertext is the Base64 of
 * salt, IV and encrypted bytes in that order, and the decrypt methods split it at the same
 * offsets. For files, AddFileSize appends a 16-byte size footer before encryption, and CutFileSize
 * checks and removes it after decryption.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Security.Cryptography;
using System.Text;
using System.IO;
using System.Linq;

namespace CommonHelpers
{
    /// <summary>
    /// 暗号化処理クラス
    /// AES（Rijndael）方式
    /// </summary>
    /// 
    public static class CryptoHelper
    {
        // ブロックサイズ（ビット）
        private const int BlockSizeBits = 256;
        // 擬似乱数生成回数
        private const int Iterations = 1221;

        #region public method

        /// <summary>
        /// Used by both public Encrypt methods, so it must be a valid index into m_PassBases. The
        /// version returned with the ciphertext must be stored and passed back to Decrypt.
        /// </summary>
        private const int LatestVersion = 1;

        //バージョンごとのキー文字列
        private static List<string> m_PassBases = new List<string>()
            {
                ""                         //0 - Default、暗号化なし
                ,"PASSPHRASE_PLACEHOLDER"  //1
            };

        /// <summary>
        /// Reverses the text and then swaps its first and last characters: for "abcd" the reversal
        /// gives "dcba" and the swap gives "acbd". An empty string would fail on cc[0], and every
        /// caller returns before reaching here with version 0.
        /// </summary>
        private static string BuildPassPhrase(string passBase)
        {
            //逆順にして先頭文字と末尾文字を入れ替え
            char[] cc = passBase.Reverse().ToArray();

            char ccTmp = cc[0];
            cc[0] = cc[cc.Length - 1];
            cc[cc.Length - 1] = ccTmp;

            return new string(cc);
        }

        /// <summary>
        /// 文字列を暗号化する
        /// </summary>
        /// <param name="plainText">暗号化する文字列</param>
        public static Tuple<string, int> Encrypt(string plainText)
        {
            // Item2 of the tuple holds the version that Decrypt needs. It is 0 when plainText is
            // null, because the text is then returned as is.
            return Encrypt(plainText, LatestVersion);
        }

        /// <summary>
        /// 文字列を暗号化する
        /// </summary>
        /// <param name="plainText">暗号化する文字列</param>
        /// <param name="version">暗号化バージョン</param>
        private static Tuple<string, int> Encrypt(string plainText, int version)
        {
            // Version 0 and null input skip encryption and return the input unchanged with version
            // 0, so Decrypt given that pair also returns it unchanged.
            if (version == 0 || plainText == null)
            {
                return new Tuple<string, int>(plainText, 0);
            }
            return new Tuple<string, int>(EncryptData(plainText, BuildPassPhrase(m_PassBases[version])),version);
        }

        /// <summary>
        /// 文字列を復号化する
        /// </summary>
        /// <param name="cipherText">復号化する文字列</param>
        /// <param name="version">暗号化バージョン</param>
        public static string Decrypt(string cipherText, int version)
        {
            if (version == 0 || cipherText == null)
            {
                return cipherText;
            }
            // Versions from 1 up to the last index of m_PassBases are accepted, and higher values
            // fall through to the exception below.
            if (version < m_PassBases.Count)
            {
                return DecryptData(cipherText, BuildPassPhrase(m_PassBases[version]));
            }

            throw new NotImplementedException("Version error.");
        }


        public static string Decrypt(string cipherText, string version)
        {
            // Converts the text form of the version through CommonUtils.SafeConvertStringToInt,
            // passing 0 as its second argument, then delegates to the int overload.
            return Decrypt(cipherText, CommonUtils.SafeConvertStringToInt(version, 0));
        }
        #endregion

        #region private method

        /// <summary>
        /// 文字列を暗号化する
        /// </summary>
        /// <param name="plainText">暗号化する文字列</param>
        /// <param name="passPhrase">パスフレーズ</param>
        private static string EncryptData(string plainText, string passPhrase)
        {
            //saltと初期化ベクトルを乱数で生成
            byte[] salt = GenerateRandomBytes();
            // Salt and IV are each 32 bytes, and the IV matches the 256-bit block size set below.
            // DecryptData relies on these lengths to find where each part ends.
            byte[] iv = GenerateRandomBytes();

            //文字列をByte型配列に変換
            byte[] plainTextBytes = Encoding.UTF8.GetBytes(plainText);

            //パスワードから共有キーを作成
            using (Rfc2898DeriveBytes pdb = new Rfc2898DeriveBytes(passPhrase, salt, Iterations))
            {
                // BlockSizeBits / 8 gives a 32-byte key, so the key here is as long as one block.
                byte[] key = pdb.GetBytes(BlockSizeBits / 8);

                //RijndaelManagedオブジェクトを作成
                using (RijndaelManaged rijndael = new RijndaelManaged())
                {
                    //ブロックサイズを設定
                    rijndael.BlockSize = BlockSizeBits;
                    // PKCS7 always pads to a whole 32-byte block, so the ciphertext is 1 to 32
                    // bytes longer than the input. A 10-byte input becomes 32 bytes, and a 32-byte
                    // input becomes 64.
                    rijndael.Mode = CipherMode.CBC;
                    rijndael.Padding = PaddingMode.PKCS7;


                    //対称暗号化オブジェクトの作成
                    using (ICryptoTransform encryptor = rijndael.CreateEncryptor(key, iv))
                    using (MemoryStream msEncrypt = new MemoryStream())
                    using (CryptoStream csEncrypt = new CryptoStream(msEncrypt,
                        encryptor, CryptoStreamMode.Write))
                    {
                        //暗号化されたデータを書き出す
                        csEncrypt.Write(plainTextBytes, 0, plainTextBytes.Length);
                        // FlushFinalBlock writes the padded last block into msEncrypt; reading
                        // msEncrypt before this would miss that block.
                        csEncrypt.FlushFinalBlock();

                        //salt＋イニシャルベクター＋暗号化されたデータの取得
                        byte[] data = salt.Concat(iv).ToArray().Concat(msEncrypt.ToArray()).ToArray();

                        //リソースを解放する
                        msEncrypt.Close();
                        // The bytes were already copied into data, so closing the streams does not
                        // change the result. With a 10-byte input, data is 32 + 32 + 32 = 96
                        // bytes, which Base64 turns into 128 characters.
                        csEncrypt.Close();

                        //Base64で文字列に変更して結果を返す
                        return System.Convert.ToBase64String(data);
                    }
                }
            }
        }

        /// <summary>
        /// 文字列を復号化する
        /// </summary>
        /// <param name="cipherText">暗号化された文字列</param>
        /// <param name="passPhrase">パスフレーズ</param>
        private static string DecryptData(string cipherText, string passPhrase)
        {
            //Base64で文字列をByte配列に戻す
            byte[] data = System.Convert.FromBase64String(cipherText);

            //先頭32バイトに格納されているsaltを取得
            byte[] salt = data.Take(32).ToArray();

            //続く32バイトに格納されているイニシャルベクターを取得（ブロックサイズが256bitに指定しているため）
            byte[] iv = data.Skip(32).Take(32).ToArray();

            //続いて暗号化されたデータを取得
            byte[] plainTextBytes = data.Skip(64).Take(data.Length - 64).ToArray();
            
            //パスワードから共有キーを作成
            using (var pdb = new Rfc2898DeriveBytes(passPhrase, salt, Iterations))
            {
                // data was split into bytes 0 to 31 as salt, 32 to 63 as IV and the rest as
                // ciphertext. The salt recreates the key EncryptData derived, given the same
                // passphrase and Iterations.
                byte[] key = pdb.GetBytes(BlockSizeBits / 8);
                //RijndaelManagedオブジェクトを作成
                using (RijndaelManaged rijndael = new RijndaelManaged())
                {
                    //ブロックサイズを設定
                    rijndael.BlockSize = BlockSizeBits;
                    // Block size, mode and padding must match EncryptData, or decryption does not
                    // reproduce the original bytes.
                    rijndael.Mode = CipherMode.CBC;
                    rijndael.Padding = PaddingMode.PKCS7;


                    //対象暗号化オブジェクトの作成
                    using (ICryptoTransform decryptor = rijndael.CreateDecryptor(key, iv))
                    using (MemoryStream msDecrypt = new MemoryStream(plainTextBytes))
                    using (CryptoStream csDecrypt = new CryptoStream(msDecrypt,
                        decryptor, CryptoStreamMode.Read))
                    {
                        //復号化されたデータを取得する
                        byte[] fromEncrypt = new byte[plainTextBytes.Length];
                        // A single Read fills a buffer sized to the ciphertext, which is at least
                        // as long as the unpadded plaintext. readCount limits the decoded text to
                        // the bytes actually produced, so the zero-filled tail is left out.
                        int readCount = csDecrypt.Read(fromEncrypt, 0, fromEncrypt.Length);
                        //リソースを解放する
                        msDecrypt.Close();
                        csDecrypt.Close();
                        //Byte配列を文字列に変更して返す
                        return Encoding.UTF8.GetString(fromEncrypt, 0,readCount);
                    }
                }
            }
        }

        /// <summary>
        /// RijndaelManagedクラスの初期化ベクタまたはsaltを生成する
        /// </summary>
        /// <returns>ブロックサイズ（256bit = 32byte）の乱数配列</returns>
        private static byte[] GenerateRandomBytes()
        {
            // Returns 32 bytes from the cryptographic random generator. It is used for both salt
            // and IV, so encrypting the same input twice gives different output.
            byte[] bs = new byte[BlockSizeBits / 8];
            using (RNGCryptoServiceProvider rngProvider = new RNGCryptoServiceProvider())
            {
                rngProvider.GetBytes(bs);
            }
            return bs;
        }

        #endregion

        #region file　encrypt and dycrypt
        /// <summary>
        /// ファイルを暗号化する
        /// </summary>
        /// <param name="inFilePath">暗号化するファイル名</param>
        /// <param name="outFilePath">暗号化後のファイル名</param>
        /// <param name="Version">暗号化バージョン</param>
        public static int Encrypt(string inFilePath, string outFilePath, ref int Version)
        {
            // Item1 is the number of bytes written to outFilePath and Item2 is the version to
            // store for decryption. Both are 0 when nothing was encrypted.
            Tuple<int, int> tmpRet = Encrypt(inFilePath, outFilePath, LatestVersion);
            Version = tmpRet.Item2;
            return tmpRet.Item1;
        }

        /// <summary>
        /// ファイルを暗号化する
        /// </summary>
        /// <param name="inFilePath">暗号化するファイル名</param>
        /// <param name="outFilePath">暗号化後のファイル名</param>
        /// <param name="version">暗号化バージョン</param>
        private static Tuple<int, int> Encrypt(string inFilePath, string outFilePath,int version)
        {
            // Null paths or version 0 return (0, 0) without touching either file.
            if (version == 0 || inFilePath == null || outFilePath == null)
            {
                return new Tuple<int, int>(0, 0);
            }

            if (File.Exists(inFilePath) == false)
            {
                return new Tuple<int, int>(0, 0);
            }
            // An existing output file is deleted before encryption starts, so it is already gone
            // if a later step throws.
            if (File.Exists(outFilePath) == true)
            {
                File.Delete(outFilePath);
            }
            //encrypt

            using (FileStream inStream = new FileStream(inFilePath, FileMode.Open, FileAccess.Read))
            {
                // The whole input is held in one array, filled in chunks of at most 1024 bytes
                // until Readsize bytes have been copied.
                Int32 Readsize = (Int32)inStream.Length;
                Byte[] data = new Byte[Readsize];
                
                Int32 count;
                Int32 sum = Readsize;
                Int32 offset = 0;

                // コピーの実施
                while (sum > 0)
                {
                    // Read may return fewer bytes than asked for, so offset and sum move by the
                    // actual count.
                    count = inStream.Read(data, offset, Math.Min(1024, sum));
                    offset += count;
                    sum -= count;
                }

                //データ最後にファイルサイズを付加
                AddFileSize(ref data, Readsize);

                // data now holds the file bytes followed by the 16-byte footer. For a 100-byte
                // file that is 116 bytes, which PKCS7 pads to 128 bytes of ciphertext.
                String cipherText = EncryptData(data, BuildPassPhrase(m_PassBases[version]));
                int nRet = 0;
                using (FileStream fs2 = new System.IO.FileStream(outFilePath, System.IO.FileMode.Create, System.IO.FileAccess.Write))
                {
                    // The output file holds the Base64 text itself as UTF-8, so nRet is the length
                    // of that text. In the 100-byte example, 32 + 32 + 128 = 192 bytes encode to
                    // 256 characters.
                    Byte[] outBytes = Encoding.UTF8.GetBytes(cipherText);
                    nRet = outBytes.Length;
                    fs2.Write(outBytes, 0, nRet);

                }
                return new Tuple<int, int>(nRet, version);
            }
        }


        //データ最後にファイルサイズを付加
        private static void AddFileSize(ref Byte[] byteBuff , int nFileSize)
        {
            // The footer is 16 bytes: four 0xFF bytes, the size as an 8-byte long in
            // BitConverter's machine byte order, then four more 0xFF bytes. A capacity of
            // nFileSize + 16 fits it exactly when byteBuff holds nFileSize bytes.
            MemoryStream ms = new MemoryStream(nFileSize + 16);
            ms.Write(byteBuff, 0, byteBuff.Length);

            Byte[] byteOne = new Byte[] { 0xFF, 0xFF, 0xFF, 0xFF };

            ms.Write(byteOne, 0, byteOne.Length);

            byte [] sizeBytes = BitConverter.GetBytes((long)(nFileSize));
            ms.Write(sizeBytes,0,sizeBytes.Length);

            ms.Write(byteOne, 0, byteOne.Length);


            // byteBuff is replaced through ref, so the caller's array now includes the footer.
            byteBuff = ms.ToArray();

            ms.Close();
        }


        //データ最後のファイルサイズを取得
        //FileSizeデータがある場合はDataを除去する（サイズは更新する）

        private static bool CutFileSize(ref Byte[] byteBuff, out int nFileSize)
        {
            // Returns false when no valid footer is found. On success, byteBuff is cut down to the
            // original file bytes and nFileSize holds their count.
            nFileSize = 0;
            int Readsize = byteBuff.Length;

            // Decrypted file buffers are sized to the ciphertext, so the bytes after the plaintext
            // are zero. Scanning backwards drops them and stops at the footer's final 0xFF; in the
            // 100-byte example, 128 bytes shrink to 116.
            foreach(Byte sitem in byteBuff.Reverse())
            {
                if (sitem != 0)
                {
                    break;
                }
                Readsize--;
            }

            // A buffer holding only zeros has no footer to read.
            if (Readsize == 0)
            {
                return false;
            }

            Array.Resize(ref byteBuff, Readsize);
            Byte[] footer = byteBuff.Skip(Readsize - 16).Take(16).ToArray();

            // Four 0xFF bytes read as an Int32 give -1, so both markers must equal -1.
            int p1 = BitConverter.ToInt32(footer.Take(4).ToArray(), 0);
            int p2 = BitConverter.ToInt32(footer.Skip(12).Take(4).ToArray(), 0);

            if ((p1 != p2) || (p1 != -1))
            {
                return false;
            }

            Byte[] sizeBytes = footer.Skip(4).Take(8).ToArray();
            nFileSize = (int)(BitConverter.ToInt64(sizeBytes, 0));

            // The footer is dropped, and the stored size must equal what remains: 116 − 16 = 100
            // matches a stored 100.
            Array.Resize(ref byteBuff, byteBuff.Length - 16);
            if (nFileSize != byteBuff.Length)
            {
                return false;
            }

            return true;
        }


        /// <summary>
        /// ファイルを復号化する
        /// </summary>
        /// <param name="inFilePath">復号化するファイル名</param>
        /// <param name="outFilePath">復号化後のファイル名</param>
        public static int Decrypt(string inFilePath, string outFilePath,int version)
        {
            // Returns 0 for version 0, a null input path, a missing input file or a bad footer,
            // and otherwise the number of bytes written to outFilePath.
            if (version == 0 || inFilePath == null)
            {
                return 0;
            }
            if (File.Exists(inFilePath) == false)
            {
                return 0;
            }
            // The existing output is deleted before the version is checked, so an unsupported
            // version still removes it before throwing.
            if (File.Exists(outFilePath) == true)
            {
                File.Delete(outFilePath);
            }

            //decrypt File
            if (version < m_PassBases.Count)
            {
                Encoding encoding = System.Text.Encoding.GetEncoding("utf-8");
                using (StreamReader reader = new System.IO.StreamReader(inFilePath, encoding))
                {
                    // The input is read as the Base64 text that the file Encrypt wrote.
                    String cipherText = reader.ReadToEnd();
                    Byte[] data = DecryptDataBytes(cipherText, BuildPassPhrase(m_PassBases[version]));
                    int nFileSize = 0;
                    if (CutFileSize(ref data, out nFileSize) == false)
                    {
                        return 0;
                    }


                    using (FileStream fs2 = new System.IO.FileStream(outFilePath, System.IO.FileMode.Create, System.IO.FileAccess.Write))
                    {
                        // nFileSize is reset to the trimmed length, which CutFileSize has already
                        // checked against the stored size.
                        nFileSize = data.Length;
                        fs2.Write(data, 0, nFileSize);
                    }
                    return nFileSize;
                }
            }

            throw new NotImplementedException("Version error.");
        }

        public static int Decrypt(string inFilePath, string outFilePath, string version)
        {
            // int.Parse throws FormatException when the version text is not numeric.
            return Decrypt(inFilePath, outFilePath, int.Parse(version));
        }

        /// <summary>
        /// ファイルフォーマットチェック
        /// </summary>
        /// <param name="inFilePath">暗号化後のファイルのパス</param>
        public static bool CheckFileFormat(string inFilePath)
        {
            // Compares the first five bytes of the file with a fixed signature, element by
            // element, through StructuralEqualityComparer. A missing file, or one shorter than the
            // signature, returns false.
            bool result = false;
            Byte[] signature = new Byte[]{0x72,0x65,0x67,0x66,0x01};

            if (File.Exists(inFilePath) == false)
            {
                return false;
            }
            using (FileStream fs2 = new System.IO.FileStream(inFilePath, System.IO.FileMode.Open, System.IO.FileAccess.Read))
            {
                Int32 Readsize = (Int32)fs2.Length;
                Byte[] bufchk = new Byte[signature.Length];

                if (Readsize < signature.Length)
                {
                    return false;
                }

                fs2.Read(bufchk, 0, signature.Length);

                result = ((IStructuralEquatable)bufchk).Equals(signature, StructuralComparisons.StructuralEqualityComparer);
            }
            return result;
        }
        #endregion

        /// <summary>
        /// Uses the same scheme as the string EncryptData but takes bytes directly, so file
        /// contents, including the size footer, are encrypted without text conversion.
        /// </summary>
        private static string EncryptData(byte[] plainTextBytes, string passPhrase)
        {
            //saltと初期化ベクトルを乱数で生成
            byte[] salt = GenerateRandomBytes();
            byte[] iv = GenerateRandomBytes();

            //パスワードから共有キーを作成
            using (Rfc2898DeriveBytes pdb = new Rfc2898DeriveBytes(passPhrase, salt, Iterations))
            {
                byte[] key = pdb.GetBytes(BlockSizeBits / 8);

                //RijndaelManagedオブジェクトを作成
                using (RijndaelManaged rijndael = new RijndaelManaged())
                {
                    //ブロックサイズを設定
                    rijndael.BlockSize = BlockSizeBits;
                    rijndael.Mode = CipherMode.CBC;
                    rijndael.Padding = PaddingMode.PKCS7;


                    //対称暗号化オブジェクトの作成
                    using (ICryptoTransform encryptor = rijndael.CreateEncryptor(key, iv))
                    using (MemoryStream msEncrypt = new MemoryStream())
                    using (CryptoStream csEncrypt = new CryptoStream(msEncrypt,
                        encryptor, CryptoStreamMode.Write))
                    {
                        //暗号化されたデータを書き出す
                        csEncrypt.Write(plainTextBytes, 0, plainTextBytes.Length);
                        csEncrypt.FlushFinalBlock();

                        //salt＋イニシャルベクター＋暗号化されたデータの取得
                        byte[] data = salt.Concat(iv).ToArray().Concat(msEncrypt.ToArray()).ToArray();

                        //リソースを解放する
                        msEncrypt.Close();
                        csEncrypt.Close();

                        //Base64で文字列に変更して結果を返す
                        return System.Convert.ToBase64String(data);
                    }
                }
            }
        }

        /// <summary>
        /// Byte-returning counterpart of DecryptData, used for files. It returns the whole buffer
        /// sized to the ciphertext, with its zero-filled tail left for CutFileSize to trim.
        /// </summary>
        private static byte[] DecryptDataBytes(string cipherText, string passPhrase)
        {
            //Base64で文字列をByte配列に戻す
            byte[] data = System.Convert.FromBase64String(cipherText);

            //先頭32バイトに格納されているsaltを取得
            byte[] salt = data.Take(32).ToArray();

            //続く32バイトに格納されているイニシャルベクターを取得（ブロックサイズが256bitに指定しているため）
            byte[] iv = data.Skip(32).Take(32).ToArray();


            //続いて暗号化されたデータを取得
            byte[] plainTextBytes = data.Skip(64).Take(data.Length - 64).ToArray();

            //パスワードから共有キーを作成
            using (var pdb = new Rfc2898DeriveBytes(passPhrase, salt, Iterations))
            {
                byte[] key = pdb.GetBytes(BlockSizeBits / 8);
                //RijndaelManagedオブジェクトを作成
                using (RijndaelManaged rijndael = new RijndaelManaged())
                {
                    //ブロックサイズを設定
                    rijndael.BlockSize = BlockSizeBits;
                    rijndael.Mode = CipherMode.CBC;
                    rijndael.Padding = PaddingMode.PKCS7;


                    //対象暗号化オブジェクトの作成
                    using (ICryptoTransform decryptor = rijndael.CreateDecryptor(key, iv))
                    using (MemoryStream msDecrypt = new MemoryStream(plainTextBytes))
                    using (CryptoStream csDecrypt = new CryptoStream(msDecrypt,
                        decryptor, CryptoStreamMode.Read))
                    {
                        //復号化されたデータを取得する
                        byte[] fromEncrypt = new byte[plainTextBytes.Length];
                        // Bytes beyond what Read fills stay zero. CutFileSize removes them, which
                        // works because the footer ends in nonzero 0xFF bytes.
                        csDecrypt.Read(fromEncrypt, 0, fromEncrypt.Length);
                        //リソースを解放する
                        msDecrypt.Close();
                        csDecrypt.Close();
                        //Byte配列を返す
                        return fromEncrypt;
                    }
                }
            }
        }
    }
}
