using System;
using System.Data;
using System.IO;
using System.Linq;
using Xunit;

namespace Helper.Tests
{
    [Collection("ErrorLog")]
    public class BuildTests
    {
        public static string NewFolder()
        {
            string folder = Path.Combine(Path.GetTempPath(), Guid.NewGuid().ToString());
            Directory.CreateDirectory(folder);
            return folder;
        }

        [Fact]
        public void CalendarLists()
        {
            var months = ToolHelper.getMonthList();
            Assert.Equal(12, months.Count);
            Assert.Equal("Jan", months[0].Text);
            Assert.Equal("1", months[0].Value);

            ToolHelper.ObtainMonthList(2024, out var monthNames, out var monthStarts, out var monthEnds);
            Assert.Equal(new DateTime(2024, 2, 29), monthEnds[1]);
            ToolHelper.ObtainQuarterList(2024, out var quarterNames, out var quarterStarts, out var quarterEnds);
            Assert.Equal(new DateTime(2024, 4, 1), quarterStarts[1]);
            Assert.Equal(new DateTime(2024, 6, 30), quarterEnds[1]);
            var yearMonths = ToolHelper.ObtainYearMonthList(new DateTime(2023, 11, 5), new DateTime(2025, 2, 1));
            Assert.Equal(16, yearMonths.Count);
            Assert.Equal(Tuple.Create(2024, 1), yearMonths[2]);
            Assert.Equal(Tuple.Create(2025, 2), yearMonths.Last());
        }

        [Fact]
        public void TrimXMLFileRemovesParseFormatsBlocks()
        {
            string xml = "<a><ParseFormats>x</ParseFormats><b/><ParseFormats><y/></ParseFormats></a>";
            Assert.Equal("<a><b/></a>", TextHelper.TrimXMLFile(xml));
        }

        [Fact]
        public void GetDataSetReadsTableLibFromPasswordZip()
        {
            string folder = NewFolder();
            var dataSet = new DataSet();
            var table = dataSet.Tables.Add("T");
            table.Columns.Add("Name", typeof(string));
            table.Rows.Add("one");
            table.Rows.Add("two");
            string libPath = Path.Combine(folder, DataHelper.TableLibFileName);
            File.WriteAllText(libPath, DataHelper.GetJsonDataSet(dataSet));
            string zipPath = Path.Combine(folder, "lib.zip");
            DataHelper.CreateZipFile(libPath, zipPath, "secret");

            var result = DataHelper.GetDataSet(zipPath, DataHelper.TableLibFileName, "secret", Path.Combine(folder, "out"));

            Assert.Equal(new object[] { "one", "two" }, new[] { result.Tables["T"].Rows[0][0], result.Tables["T"].Rows[1][0] });
            Assert.Null(DataHelper.GetDataSet(zipPath, DataHelper.TableLibFileName, "wrong", Path.Combine(folder, "bad")));
            Assert.False(File.Exists(Path.Combine(folder, "bad", DataHelper.TableLibFileName)));
        }

        [Fact]
        public void GetInputDictionaryLogsMissingFile()
        {
            var dic = TextHelper.GetInputDictionary(@"C:\missing.txt", out string errorCode);

            Assert.Empty(dic);
            Assert.Equal("err_noinputfile", errorCode);
            Assert.Contains("err_noinputfile", File.ReadAllText(Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "ErrorLog.txt")));
        }
    }
}
