/*
 * Takes a CSV file path, a connection string and a text from the command line. It prints each CSV
 * row with its cells joined by " | ", then each key and value of the parsed connection string,
 * then the version number from encrypting the text and the result of decrypting it.
 */
using System;
using System.Linq;
using System.Text;
using CommonHelpers;

namespace CsvExample
{
    /// <summary>
    /// CommonHelpersの使用例
    /// CSVファイルの各行、接続文字列の各キーと値、暗号化して復号化したテキストを表示する
    /// </summary>
    public static class Program
    {
        public static int Main(string[] args)
        {
            // With fewer than three arguments it prints usage and exits with code 1; a full run
            // returns 0.
            if (args.Length < 3)
            {
                Console.WriteLine("使い方: mono CsvExample.exe <CSVファイル> <接続文字列> <テキスト>");
                return 1;
            }

            // CSVファイルを読み込んで、各行を表示する（配列は[列, 行]）
            string[,] grid = CSVSerializer.Deserialize(args[0], Encoding.UTF8, new string[] { "," });
            // The grid is indexed [column, row], so dimension 1 counts rows and dimension 0 counts
            // columns; a null grid prints no rows.
            for (int row = 0; grid != null && row < grid.GetLength(1); row++)
            {
                Console.WriteLine(string.Join(" | ", Enumerable.Range(0, grid.GetLength(0)).Select(col => grid[col, row])));
            }

            // 接続文字列を解析して、各キーと値を表示する
            ConnStringParser parser = new ConnStringParser(args[1]);
            foreach (var key in parser.Keys)
            {
                Console.WriteLine("{0} = {1}", key, parser[key]);
            }

            // 暗号化してから復号化する
            Tuple<string, int> encrypted = CryptoHelper.Encrypt(args[2]);
            Console.WriteLine("version: {0}", encrypted.Item2);
            // Decrypt is given both parts of the pair Encrypt returned: the encrypted text and its
            // version.
            Console.WriteLine("decrypted: {0}", CryptoHelper.Decrypt(encrypted.Item1, encrypted.Item2));
            return 0;
        }
    }
}
