using System;
using System.Collections.Generic;
using System.IO;
using System.Text;
using Xunit;

namespace Helper.Tests
{
    /// <summary>
    /// Tests in the "ErrorLog" collection never run in parallel, because InputFileRules reads the
    /// shared ErrorLog.txt in the base directory.
    /// </summary>
    [Collection("ErrorLog")]
    public class TextHelperTests
    {
        [Fact]
        public void TagTextIsWrittenReadAndAddedUp()
        {
            var dic = new Dictionary<string, string> { { "a", "1" }, { "b", "2" } };
            Assert.Equal("|a=1|b=2|", TextHelper.getDicTagString(dic));
            Assert.Equal("|a=1|b=2|", TextHelper.GetContent(dic));
            string filePath = Path.Combine(BuildTests.NewFolder(), "tag.txt");

            TextHelper.generateTxtFile(filePath, dic);

            Assert.Equal(dic, TextHelper.FindTagValueFilePath(filePath));
            Assert.Equal(dic, TextHelper.FindTagValueStream(new MemoryStream(Encoding.UTF8.GetBytes("|a=1|b=2|"))));
            // The p1 and p2 tags add up to 4.0 (1.5 + 2.5); q=9 is not counted.
            Assert.Equal(4.0, TextHelper.FindTotalTagValue("|p1=1.5|p2=2.5|q=9|", "p", 1));
        }

        [Fact]
        public void TagTextRules()
        {
            // With true, the quotes are stripped from both key and value; without it they stay, so
            // the key is "'k'".
            Assert.Equal(new Dictionary<string, string> { { "k", "x y" } }, TextHelper.FindTagValue("|'k'='x y'|", true));
            Assert.Equal("'x y'", TextHelper.FindTagValue("|'k'='x y'|")["'k'"]);
            // A missing file gives an empty dictionary rather than an exception.
            Assert.Empty(TextHelper.FindTagValueFilePath(Path.Combine(BuildTests.NewFolder(), "none.txt")));
        }

        [Fact]
        public void InputFileRules()
        {
            // A relative path is refused, and the error code is also appended to ErrorLog.txt.
            TextHelper.GetInputDictionary("input.txt", out string errorCode);
            Assert.Equal("err_invalidfilepath", errorCode);
            Assert.Contains("err_invalidfilepath", File.ReadAllText(Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "ErrorLog.txt")));

            // The lines cover a value that holds '=', a key with no value, and a repeated key.
            File.WriteAllLines(@"C:\input.txt", new[] { "name = a", "url = x=1", "empty =", "name = b" });
            var dic = TextHelper.GetInputDictionary(@"C:\input.txt", out errorCode);
            Assert.Equal("", errorCode);
            // The empty value is dropped, the later "name" wins, and "url" is split only at its
            // first '='.
            Assert.Equal(new Dictionary<string, string> { { "name", "b" }, { "url", "x=1" } }, dic);
            Assert.Equal(dic, TextHelper.GetInputDictionary(new MemoryStream(File.ReadAllBytes(@"C:\input.txt"))));

            Assert.Equal(new Dictionary<string, string> { { "url", "x=1" } }, TextHelper.GetValidDic(dic, new List<string> { "url" }));
            // One missing required key makes the whole result null.
            Assert.Null(TextHelper.GetValidDic(dic, new List<string> { "url", "port" }));
        }

        [Fact]
        public void ListsAndSelectionsFromText()
        {
            Assert.Equal(new List<string> { "a", "b" }, TextHelper.FindTagConversion("a/b"));
            // Empty text gives an empty list.
            Assert.Empty(TextHelper.FindTagConversion(""));
            Assert.Equal(new List<string> { "1", "2" }, TextHelper.convertStList(" 1, 2 "));
            Assert.Equal(new List<string> { "1", "2" }, TextHelper.convertStList(new List<int> { 1, 2 }));
            var lists = TextHelper.convertStListEx("[1, 2],[3]");
            Assert.Equal(new List<string> { "1", "2" }, lists[0]);
            Assert.Equal(new List<string> { "3" }, lists[1]);
            Assert.Equal(new Dictionary<int, string> { { 1, "a" }, { 2, "b" } }, TextHelper.getSelectionDic("1,2", "a,b"));
            // Counts that differ give an empty dictionary, not a partial pairing.
            Assert.Empty(TextHelper.getSelectionDic("1,2", "a"));
            // The nth key gets the nth bracketed group: k2 gets [3].
            Assert.Equal(new List<string> { "3" }, TextHelper.GetKeyValues("k1,k2", "[1,2],[3]")["k2"]);
            Assert.Equal("AB", TextHelper.getPrefix("AB12"));
            // Text with no digits is returned whole.
            Assert.Equal("AB", TextHelper.getPrefix("AB"));
        }

        [Fact]
        public void NameAndTextChecks()
        {
            Assert.False(TextHelper.HasSpecialChars("ab1"));
            // A space counts as a special character.
            Assert.True(TextHelper.HasSpecialChars("a b"));
            Assert.Equal("a-b", TextHelper.ReplaceInvalidChars("a/b", "-"));
            // This overload always replaces with '_'.
            Assert.Equal("a_b", ToolHelper.ReplaceInvalidChars("a/b"));
            Assert.Equal("a_b_c_d", TextHelper.ReplaceUnknownString_Folder("a:b?c\\d"));
            // The match ignores case, and null gives false instead of throwing.
            Assert.True(TextHelper.IsMultipartContentType("Multipart/form-data"));
            Assert.False(TextHelper.IsMultipartContentType(null));
            Assert.True(ToolHelper.IsValidEmail("a@b.com"));
            ToolHelper.IsValidEmail("a.b.com", out string errorCode);
            Assert.Equal("err_email", errorCode);
            Assert.True(ToolHelper.IsValidPath(@"C:\dir\a.txt"));
            Assert.False(ToolHelper.IsValidPath(@"C:\a?.txt"));
            // A relative path is not valid.
            Assert.False(ToolHelper.IsValidPath("dir/a.txt"));
        }
    }
}
