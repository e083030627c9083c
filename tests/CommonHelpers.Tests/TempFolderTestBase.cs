/*
 * xUnit creates a new test class instance for each test and calls Dispose afterwards. Deriving
 * classes therefore get a fresh folder named with a new GUID before every test, and that folder is
 * removed with its contents after the test.
 */
using System;
using System.IO;

namespace CommonHelpers.Tests
{
    /// <summary>
    /// テストごとにシステムの一時フォルダの下にフォルダを作り、テストの後で中身ごと削除する
    /// </summary>
    public abstract class TempFolderTestBase : IDisposable
    {
        /// <summary>
        /// The "N" format gives 32 hex digits with no hyphens, making a single path segment that
        /// differs for every instance.
        /// </summary>
        protected readonly string TempDir = Path.Combine(Path.GetTempPath(), "CommonHelpers.Tests." + Guid.NewGuid().ToString("N"));

        protected TempFolderTestBase()
        {
            Directory.CreateDirectory(TempDir);
        }

        public void Dispose()
        {
            // The existence check lets a test delete the folder itself; true removes all contents
            // recursively.
            if (Directory.Exists(TempDir))
                Directory.Delete(TempDir, true);
        }
    }
}
