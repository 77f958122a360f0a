using Ionic.Zip;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text;
using Xunit;

namespace Helper.Tests
{
    public class ZipHelperTests
    {
        // a zip of a.txt (2 KB) and sub/b.txt, sub/deep/c.txt, with their folder entries
        private static string NewZip(string folder)
        {
            string source = Path.Combine(folder, "source");
            Directory.CreateDirectory(Path.Combine(source, "sub", "deep"));
            File.WriteAllText(Path.Combine(source, "a.txt"), new string('a', 2048));
            File.WriteAllText(Path.Combine(source, "sub", "b.txt"), "b");
            File.WriteAllText(Path.Combine(source, "sub", "deep", "c.txt"), "c");
            string zipPath = Path.Combine(folder, "test.zip");
            DataHelper.CreateZipFile(source, zipPath, "");
            return zipPath;
        }

        /// <summary>
        /// One entry climbs out of the extraction folder through "../"; the other stays inside.
        /// </summary>
        private static string NewOutsideZip(string folder)
        {
            string zipPath = Path.Combine(folder, "outside.zip");
            using (var zip = new ZipFile())
            {
                zip.AddEntry("../outside.txt", "x");
                zip.AddEntry("in.txt", "in");
                zip.Save(zipPath);
            }
            return zipPath;
        }

        [Fact]
        public void WhatAZipHolds()
        {
            string zipPath = NewZip(BuildTests.NewFolder());

            // A backslash path finds the "sub/b.txt" entry, but a bare file name does not match a
            // nested entry.
            Assert.NotNull(ZipHelper.FileExist(@"sub\b.txt", zipPath));
            Assert.Null(ZipHelper.FileExist("b.txt", zipPath));
            Assert.NotNull(ZipHelper.FolderExist("sub", zipPath));
            // Only the direct subfolders of "sub" are listed.
            Assert.Equal(new[] { "sub/deep/" }, ZipHelper.getDirectoryZipEntryString("sub", zipPath));
            // Three entries: the three files, without folder entries.
            Assert.Equal(3, ZipHelper.getZipEntryList(zipPath).Count);
            // Files in deeper folders are included as well.
            Assert.Equal(new[] { "sub/b.txt", "sub/deep/c.txt" }, ZipHelper.getZipEntryStringList(zipPath, "sub").OrderBy(n => n));
            // Without a folder only top-level folders are returned; with "sub" only its direct
            // children.
            Assert.Equal(new[] { "sub/" }, ZipHelper.getFolderList(zipPath).Select(e => e.FileName));
            Assert.Equal(new[] { "sub/deep/" }, ZipHelper.getFolderList(zipPath, "sub").Select(e => e.FileName));
            Assert.Equal(4, ZipHelper.getAllZipEntryList(zipPath).Count);
            var dic = ZipHelper.getZipEntryDic(zipPath);
            // Files at the top level are grouped under "Root"; others under their folder, so c.txt
            // is not in "sub".
            Assert.Equal("a.txt", dic["Root"].Single().FileName);
            Assert.Equal("sub/b.txt", dic["sub"].Single().FileName);
            var dt = ZipHelper.getFileDataTable(zipPath);
            Assert.Equal(3, dt.Rows.Count);
            var row = DataHelper.GetDataRowList(dt).Single(r => (string)r["File Name"] == "a.txt");
            // The size is in KB: 2048 bytes gives 2.
            Assert.Equal(2, row["File Size"]);
            Assert.Equal(ZipHelper.getModifiedDate(ZipHelper.FileExist("a.txt", zipPath)), row["Modified Date"]);
        }

        [Fact]
        public void TakeEntriesOutOfAZip()
        {
            string folder = BuildTests.NewFolder();
            string zipPath = NewZip(folder);
            using (var zip = ZipFile.Read(zipPath))
            {
                Assert.Equal("b", new StreamReader(ZipHelper.GetContentStream(zip, "sub/b.txt", null)).ReadToEnd());
            }
            // The entry's folder path is not kept: the file lands directly in the target folder.
            Assert.Equal(Path.Combine(folder, "one", "b.txt"), ZipHelper.ExtractFile(zipPath, "sub/b.txt", null, Path.Combine(folder, "one")));
            // A name not in the zip is skipped, and the remaining files come back in the order
            // asked for.
            var files = ZipHelper.ExtractFile(zipPath, new List<string> { "a.txt", "none.txt", "sub/deep/c.txt" }, null, Path.Combine(folder, "list"));
            Assert.Equal(new[] { "a.txt", "c.txt" }, files.Select(Path.GetFileName));
            Assert.Equal("c", File.ReadAllText(files[1]));

            string exDir = Path.Combine(folder, "ex");
            // Here the entry's folder path is kept, and the second call overwrites the changed
            // file.
            ZipHelper.ExtractFileEx(zipPath, "sub/b.txt", null, exDir);
            File.WriteAllText(Path.Combine(exDir, "sub", "b.txt"), "changed");
            ZipHelper.ExtractFileEx(zipPath, "sub/b.txt", null, exDir);
            Assert.Equal("b", File.ReadAllText(Path.Combine(exDir, "sub", "b.txt")));
        }

        [Fact]
        public void EntryLeadingOutsideIsSkippedOrRefused()
        {
            string folder = BuildTests.NewFolder();
            string zipPath = NewOutsideZip(folder);
            string outDir = Path.Combine(folder, "out");

            // The "../" entry is skipped while the other entries are still extracted.
            ZipHelper.ExtractFileToDirectory(zipPath, outDir);
            Assert.True(File.Exists(Path.Combine(outDir, "in.txt")));
            Assert.False(File.Exists(Path.Combine(folder, "outside.txt")));

            // Asked for that entry by name, ExtractFileEx throws and writes nothing outside the
            // folder.
            Assert.Throws<IOException>(() => ZipHelper.ExtractFileEx(zipPath, "../outside.txt", null, outDir));
            Assert.False(File.Exists(Path.Combine(folder, "outside.txt")));
        }

        [Fact]
        public void ChangeAZip()
        {
            string folder = BuildTests.NewFolder();
            string zipPath = NewZip(folder);
            string newFile = Path.Combine(folder, "n.txt");
            File.WriteAllText(newFile, "n");

            ZipHelper.updateZipFileEntry(zipPath, "a.txt", newFile, null, false);
            ZipHelper.updateZipFileEntry(zipPath, "sub/b.txt", new MemoryStream(Encoding.UTF8.GetBytes("s")), null);
            ZipHelper.SaveFile(zipPath, newFile, null);
            ZipHelper.SaveFile(zipPath, new List<string> { newFile }, null, "sub");
            // Saving the same name into "sub" again leaves a single sub/n.txt entry.
            ZipHelper.SaveFile(zipPath, newFile, null, "sub");
            Assert.Equal(new[] { "a.txt", "n.txt", "sub/b.txt", "sub/deep/c.txt", "sub/n.txt" }, ZipHelper.getZipEntryStringList(zipPath).OrderBy(n => n));
            Assert.Equal("n", File.ReadAllText(ZipHelper.ExtractFile(zipPath, "a.txt", null, Path.Combine(folder, "1"))));
            Assert.Equal("s", File.ReadAllText(ZipHelper.ExtractFile(zipPath, "sub/b.txt", null, Path.Combine(folder, "2"))));

            // Entries to delete are the ones FileExist returns.
            ZipHelper.DeleteFile(zipPath, ZipHelper.FileExist("sub/n.txt", zipPath), null);
            ZipHelper.DeleteFile(zipPath, new List<ZipEntry> { ZipHelper.FileExist("a.txt", zipPath), ZipHelper.FileExist("n.txt", zipPath) }, null);
            Assert.Equal(new[] { "sub/b.txt", "sub/deep/c.txt" }, ZipHelper.getZipEntryStringList(zipPath).OrderBy(n => n));

            // With a password the rewritten entries are encrypted, and reading them back needs the
            // same password.
            ZipHelper.updateZipFileEntry(zipPath, "sub/b.txt", newFile, "pw", false);
            ZipHelper.updateZipFileEntry(zipPath, "sub/deep/c.txt", new MemoryStream(Encoding.UTF8.GetBytes("s")), "pw");
            using (var zip = ZipFile.Read(zipPath))
            {
                Assert.True(zip["sub/b.txt"].UsesEncryption && zip["sub/deep/c.txt"].UsesEncryption);
            }
            Assert.Equal("s", File.ReadAllText(ZipHelper.ExtractFile(zipPath, "sub/deep/c.txt", "pw", Path.Combine(folder, "3"))));
        }
    }
}
