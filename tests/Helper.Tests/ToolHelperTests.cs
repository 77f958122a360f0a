using System;
using System.Collections.Generic;
using System.Drawing;
using System.IO;
using System.Linq;
using Xunit;

namespace Helper.Tests
{
    public class ToolHelperTests
    {
        [Fact]
        public void FoldersAndFiles()
        {
            // The nested file shows whether the copy is recursive.
            string source = BuildTests.NewFolder();
            Directory.CreateDirectory(Path.Combine(source, "sub"));
            File.WriteAllText(Path.Combine(source, "a.txt"), "a");
            File.WriteAllText(Path.Combine(source, "sub", "b.txt"), "b");

            string toolCopy = Path.Combine(BuildTests.NewFolder(), "tool");
            ToolHelper.DirectoryCopy(source, toolCopy, true);
            string dataCopy = Path.Combine(BuildTests.NewFolder(), "data");
            DataHelper.DirectoryCopy(source, dataCopy, true);
            Assert.True(File.Exists(Path.Combine(toolCopy, "sub", "b.txt")));
            Assert.True(File.Exists(Path.Combine(dataCopy, "sub", "b.txt")));

            File.WriteAllText(Path.Combine(toolCopy, "a.bak"), "old");
            ToolHelper.ChangeFileExtenion(toolCopy, ".bak");
            // a.bak already exists, so the rename does not overwrite it and a_1.bak is created
            // instead.
            Assert.Equal(new[] { "a.bak", "a_1.bak" }, Directory.GetFiles(toolCopy).Select(Path.GetFileName).OrderBy(n => n));

            Assert.False(ToolHelper.FileInUsed(Path.Combine(toolCopy, "a.bak")));
            // FileShare.None holds the file exclusively, so FileInUsed reports true until the
            // handle is closed.
            using (File.Open(Path.Combine(toolCopy, "a.bak"), FileMode.Open, FileAccess.Read, FileShare.None))
            {
                Assert.True(ToolHelper.FileInUsed(Path.Combine(toolCopy, "a.bak")));
            }

            // The folder's contents are removed but the folder itself is kept, or
            // GetFileSystemEntries would throw.
            ToolHelper.ClearDirectory(toolCopy);
            Assert.Empty(Directory.GetFileSystemEntries(toolCopy));
        }

        [Fact]
        public void DirectoryCopyThrowsForMissingSource()
        {
            string folder = BuildTests.NewFolder();
            // A missing source throws instead of creating an empty copy.
            Assert.Throws<DirectoryNotFoundException>(() => DataHelper.DirectoryCopy(Path.Combine(folder, "none"), Path.Combine(folder, "to"), true));
        }

        [Fact]
        public void ImagesAreEqualComparesPixels()
        {
            var img1 = new Bitmap(2, 2);
            var img2 = new Bitmap(2, 2);
            // New bitmaps of the same size start with identical pixels.
            Assert.True(ToolHelper.ImagesAreEqual(img1, img2));
            img2.SetPixel(1, 1, Color.Red);
            Assert.False(ToolHelper.ImagesAreEqual(img1, img2));
            // Different sizes give false rather than an exception.
            Assert.False(ToolHelper.ImagesAreEqual(img1, new Bitmap(2, 3)));
        }

        [Fact]
        public void Collections()
        {
            var merged = ToolHelper.mergeDic(new List<Dictionary<string, string>> {
                new Dictionary<string, string> { { "a", "1" } }, new Dictionary<string, string> { { "b", "2" } } });
            Assert.Equal(new Dictionary<string, string> { { "a", "1" }, { "b", "2" } }, merged);
            Assert.Equal(new object[] { 1, "x" }, ToolHelper.TupleToEnumerable(Tuple.Create(1, "x")).Cast<object>());
        }

        [Fact]
        public void Numbers()
        {
            Assert.Equal(Math.PI, XMath.ConvertRad(180));
            // 1234.5678 to 3 digits is 1230; zeros fill the integer places.
            Assert.Equal("1230", XMath.ToSignificantDigits(1234.5678, 3));
            // Zeros are padded so 3 significant digits show.
            Assert.Equal("0.0120", XMath.ToSignificantDigits(0.012, 3));
            // 0.00001 comes out as "0".
            Assert.Equal("0", XMath.ToSignificantDigits(0.00001, 3));
            Assert.Equal("-0.0120", XMath.ToSignificantDigits(-0.012, 3));
            Assert.Equal("1235", XMath.ToSignificantDigits(1234.5678, 4));
            // A difference of 0.00001 is within the tolerance, so Greater is false and
            // GreaterEqual true; 0.1 is outside it.
            Assert.True(epsilon.IsZero(0.00001));
            Assert.True(epsilon.AreEqual(1.0, 1.00001));
            Assert.True(epsilon.GreaterEqual(1.0, 1.00001));
            Assert.False(epsilon.Greater(1.0, 1.00001));
            Assert.True(epsilon.Greater(1.1, 1.0));
        }
    }
}
