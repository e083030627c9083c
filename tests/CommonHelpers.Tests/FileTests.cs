/*
 * Tests the CommonUtils file and folder helpers inside TempDir. They cover Touch, SafeDeleteFile,
 * copying with and without subfolders, directory size, and renames that only change case. They
 * also cover a failed folder rename caused by a locked file, moving onto an existing folder, and
 * path comparison. MakeFile creates missing parent folders before writing, so a nested tree can be
 * laid out one file per call.
 */
using System;
using System.IO;
using System.Linq;
using Xunit;

namespace CommonHelpers.Tests
{
    public class FileTests : TempFolderTestBase
    {
        private string MakeFile(string relativePath, string text)
        {
            string path = Path.Combine(TempDir, relativePath);
            Directory.CreateDirectory(Path.GetDirectoryName(path));
            File.WriteAllText(path, text);
            return path;
        }

        [Fact]
        public void TouchAndSafeDeleteFile()
        {
            string path = Path.Combine(TempDir, "a.txt");

            // Touch creates an empty file, and on an existing file it leaves the contents alone.
            CommonUtils.Touch(path);
            Assert.Equal(0, new FileInfo(path).Length);
            File.WriteAllText(path, "abc");
            CommonUtils.Touch(path);
            Assert.Equal("abc", File.ReadAllText(path));

            Assert.True(CommonUtils.SafeDeleteFile(path));
            Assert.False(File.Exists(path));
            // A null path returns false instead of throwing.
            Assert.False(CommonUtils.SafeDeleteFile(null));
        }

        [Fact]
        public void CopyDirectoryWithAndWithoutSubFoldersAndDirSize()
        {
            MakeFile("src/a.txt", "12345");
            MakeFile("src/sub/b.txt", "123");
            string src = Path.Combine(TempDir, "src");

            CommonUtils.CopyDirectory(src, Path.Combine(TempDir, "flat"), false);
            CommonUtils.CopyDirectory(src, Path.Combine(TempDir, "deep"), true);

            Assert.True(File.Exists(Path.Combine(TempDir, "flat", "a.txt")));
            Assert.False(Directory.Exists(Path.Combine(TempDir, "flat", "sub")));
            Assert.Equal("123", File.ReadAllText(Path.Combine(TempDir, "deep", "sub", "b.txt")));
            // Size is the sum of file lengths, 5 + 3 = 8 for deep and 5 for flat. A missing folder
            // gives -1.
            Assert.Equal(8, CommonUtils.GetDirSize(Path.Combine(TempDir, "deep")));
            Assert.Equal(5, CommonUtils.GetDirSize(Path.Combine(TempDir, "flat")));
            Assert.Equal(-1, CommonUtils.GetDirSize(Path.Combine(TempDir, "missing")));
        }

        [Fact]
        public void RenameFileAndFolderAlsoWhenOnlyTheCaseChanges()
        {
            string file = MakeFile("name.txt", "x");
            CommonUtils.RenameFile(file, Path.Combine(TempDir, "other.txt"));
            // The rename changes only the case. The ordinal sort in the assertion checks the exact
            // case stored on disk.
            CommonUtils.RenameFile(Path.Combine(TempDir, "other.txt"), Path.Combine(TempDir, "OTHER.txt"));

            MakeFile("dir/sub/c.txt", "y");
            CommonUtils.RenameFolder(Path.Combine(TempDir, "dir"), Path.Combine(TempDir, "folder"));
            CommonUtils.RenameFolder(Path.Combine(TempDir, "folder"), Path.Combine(TempDir, "FOLDER"));

            Assert.Equal(new[] { "FOLDER", "OTHER.txt" }, Directory.GetFileSystemEntries(TempDir).Select(Path.GetFileName).OrderBy(x => x, StringComparer.Ordinal));
            Assert.Equal("x", File.ReadAllText(Path.Combine(TempDir, "OTHER.txt")));
            Assert.Equal("y", File.ReadAllText(Path.Combine(TempDir, "FOLDER", "sub", "c.txt")));
        }

        [Fact]
        public void RenameFolderThatCannotCopyAFileThrowsAndKeepsTheOriginal()
        {
            MakeFile("dir/a.txt", "1");
            string locked = MakeFile("dir/b.txt", "2");

            // FileShare.None keeps b.txt from being read, so RenameFolder fails with an
            // IOException. The checks after the block show both source files still in place.
            using (new FileStream(locked, FileMode.Open, FileAccess.Read, FileShare.None))
            {
                Assert.ThrowsAny<IOException>(() => CommonUtils.RenameFolder(Path.Combine(TempDir, "dir"), Path.Combine(TempDir, "folder")));
            }

            Assert.Equal("1", File.ReadAllText(Path.Combine(TempDir, "dir", "a.txt")));
            Assert.Equal("2", File.ReadAllText(locked));
        }

        [Fact]
        public void MoveDirectoryMovesEverythingAndRemovesTheSource()
        {
            MakeFile("from/a.txt", "1");
            MakeFile("from/sub/b.txt", "2");
            // The target already holds a.txt with old, and the assertion expects the moved file to
            // replace it.
            string existing = MakeFile("to/a.txt", "old");

            CommonUtils.MoveDirectory(Path.Combine(TempDir, "from"), Path.Combine(TempDir, "to"));

            Assert.False(Directory.Exists(Path.Combine(TempDir, "from")));
            Assert.Equal("1", File.ReadAllText(existing));
            Assert.Equal("2", File.ReadAllText(Path.Combine(TempDir, "to", "sub", "b.txt")));
        }

        [Fact]
        public void EqualsFilePathComparesFullNamesWithoutCase()
        {
            var info = new FileInfo(Path.Combine(TempDir, "a.txt"));

            Assert.True(CommonUtils.EqualsFilePath(info, Path.Combine(TempDir, "A.TXT")));
            Assert.False(CommonUtils.EqualsFilePath(info, Path.Combine(TempDir, "b.txt")));
            Assert.False(CommonUtils.EqualsFilePath(info, (string)null));
            Assert.True(CommonUtils.EqualsFilePath(null, (string)null));
            // Full names are compared, so sub\.. collapses and A.txt matches a.txt. A null path
            // against a FileInfo is false, while two nulls are equal.
            Assert.True(CommonUtils.EqualsFilePath(info, new FileInfo(Path.Combine(TempDir, "sub", "..", "A.txt"))));
            Assert.False(CommonUtils.EqualsFilePath(null, info));
        }
    }
}
