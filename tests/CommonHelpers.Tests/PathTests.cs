/*
 * These tests check the CommonUtils path helpers using paths under a "root" folder in the temp
 * directory, built with Path.Combine so separators match the platform. They cover splitting a path
 * into directory, file, body and extension, and what each helper returns for a null path. They
 * also check subfolder tests, stripping a root, making a relative path, resolving against a base
 * folder, and reading sizes written with B, KB, MB or GB. Nothing is created on disk.
 */
using System;
using System.IO;
using Xunit;

namespace CommonHelpers.Tests
{
    public class PathTests
    {
        private static readonly string Root = Path.Combine(Path.GetTempPath(), "root");

        [Fact]
        public void SplitsDirectoryFileAndExtension()
        {
            // The file name has two dots, so the extension must come from the last one.
            string path = Path.Combine(Root, "a.b.txt");

            string dir;
            string file;
            // The out-parameter form and the Tuple form must give the same split.
            CommonUtils.SplitDirAndFile(path, out dir, out file);
            Assert.Equal(new[] { Root, "a.b.txt" }, new[] { dir, file });
            Assert.Equal(Tuple.Create(Root, "a.b.txt"), CommonUtils.SplitDirAndFile(path));
            Assert.Equal("a.b.txt", CommonUtils.GetFileName(path));
            Assert.Equal(Root, CommonUtils.GetDirName(path));
            Assert.Equal(Root, CommonUtils.GetDirFromFullPath(path));
            // The body keeps the directory, and the extension keeps its leading dot. A name with
            // no dot gets an empty extension.
            Assert.Equal(Tuple.Create(Path.Combine(Root, "a.b"), ".txt"), CommonUtils.SplitFileBodyAndExtension(path));
            Assert.Equal(Tuple.Create("noext", ""), CommonUtils.SplitFileBodyAndExtension("noext"));
        }

        [Fact]
        public void NullPathGivesTheEmptyValue()
        {
            string dir;
            string file;
            // The last argument is returned as the directory when the path is null, while the file
            // part stays null.
            CommonUtils.SplitDirAndFile(null, out dir, out file, "-");
            Assert.Equal(new[] { "-", null }, new[] { dir, file });
            Assert.Equal(Tuple.Create("-", (string)null), CommonUtils.SplitDirAndFile(null, "-"));
            Assert.Null(CommonUtils.GetDirFromFullPath(null));
            Assert.Equal(Tuple.Create((string)null, (string)null), CommonUtils.SplitFileBodyAndExtension(null));
        }

        [Fact]
        public void RootedAndRelativePaths()
        {
            string sub = Path.Combine(Root, "sub", "c.txt");

            // A base with or without a trailing separator matches. "su" must not count as a parent
            // of "sub", so the comparison works on whole folder names rather than a raw prefix.
            Assert.True(CommonUtils.IsSubDir(Root + Path.DirectorySeparatorChar, sub));
            Assert.True(CommonUtils.IsSubDir(Root, sub));
            Assert.False(CommonUtils.IsSubDir(Path.Combine(Root, "other"), sub));
            Assert.False(CommonUtils.IsSubDir(Path.Combine(Root, "su"), sub));
            Assert.False(CommonUtils.IsSubDir(null, sub));

            // The root is stripped from a path under it. A path outside the root, or a null root,
            // comes back unchanged, and a null path gives null.
            Assert.Equal(Path.Combine("sub", "c.txt"), CommonUtils.GetPathFromRootPath(sub, Root));
            Assert.Equal(sub, CommonUtils.GetPathFromRootPath(sub, Path.Combine(Root, "x")));
            Assert.Equal(sub, CommonUtils.GetPathFromRootPath(sub, null));
            Assert.Null(CommonUtils.GetPathFromRootPath(null, Root));

            // The relative form always uses forward slashes and climbs with "..".
            Assert.Equal("sub/c.txt", CommonUtils.MakeRelativePath(sub, Root));
            Assert.Equal("../d.txt", CommonUtils.MakeRelativePath(Path.Combine(Root, "d.txt"), Path.Combine(Root, "sub")));

            // A relative path is combined with the base folder, while an already rooted path is
            // returned as is.
            Assert.Equal(Path.Combine(Root, "rel", "x.txt"), CommonUtils.GetFullPath(Path.Combine("rel", "x.txt"), Root));
            Assert.Equal(sub, CommonUtils.GetFullPath(sub, Path.Combine(Root, "other")));

            Assert.Equal("", CommonUtils.GetDriveLetter(sub));
        }

        [Fact]
        public void SizeFormatAndUnknownUnit()
        {
            // Units are multiples of 1024: 10KB is 10240. 3GB exceeds int range, so the result
            // must be a long.
            Assert.Equal(5, CommonUtils.GetSizeFromSizeFormat("5B"));
            Assert.Equal(10 * 1024, CommonUtils.GetSizeFromSizeFormat("10KB"));
            Assert.Equal(2 * 1024 * 1024, CommonUtils.GetSizeFromSizeFormat("2MB"));
            Assert.Equal(3L * 1024 * 1024 * 1024, CommonUtils.GetSizeFromSizeFormat("3GB"));
            // An unknown unit, a missing number or null gives 0.
            Assert.Equal(0, CommonUtils.GetSizeFromSizeFormat("10TB"));
            Assert.Equal(0, CommonUtils.GetSizeFromSizeFormat("KB"));
            Assert.Equal(0, CommonUtils.GetSizeFromSizeFormat(null));
        }
    }
}
