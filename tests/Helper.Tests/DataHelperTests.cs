using System;
using System.Collections.Generic;
using System.Data;
using System.IO;
using System.Linq;
using Xunit;

namespace Helper.Tests
{
    public class DataHelperTests
    {
        private static DataTable NewTable(string name, params object[] ids)
        {
            var dt = new DataTable();
            dt.Columns.Add("Id", typeof(int));
            dt.Columns.Add(name, typeof(string));
            foreach (var id in ids)
            {
                dt.Rows.Add(id, name + id);
            }
            return dt;
        }

        [Fact]
        public void CopyScripts()
        {
            string script = BuildTests.NewFolder();
            string source = BuildTests.NewFolder();
            string dest1 = BuildTests.NewFolder();
            string dest2 = BuildTests.NewFolder();
            File.WriteAllText(Path.Combine(source, "a.dll"), "dll");
            File.WriteAllText(Path.Combine(source, "b.dat"), "dat");
            File.WriteAllText(Path.Combine(source, "c.txt"), "txt");
            File.WriteAllLines(Path.Combine(script, "dll.txt"), new[] { Path.Combine(source, "a.dll"), "", dest1, dest2 });
            File.WriteAllLines(Path.Combine(script, "dat.txt"), new[] { source, "", dest1 });

            DataHelper.copyDirectoryScript(script);

            Assert.Equal(new[] { "a.dll", "b.dat" }, Directory.GetFiles(dest1).Select(Path.GetFileName).OrderBy(n => n));
            Assert.Equal(new[] { "a.dll" }, Directory.GetFiles(dest2).Select(Path.GetFileName));

            string output = Path.Combine(dest2, "Confused");
            Directory.CreateDirectory(output);
            File.WriteAllText(Path.Combine(output, "a.dll"), "confused");
            File.WriteAllText(Path.Combine(dest2, "app.exe"), "exe");
            DataHelper.copyConfuserOutput(output);
            Assert.Equal("confused", File.ReadAllText(Path.Combine(dest2, "a.dll")));
            Assert.True(File.Exists(Path.Combine(Path.GetDirectoryName(dest2), "app.exe")));
            Assert.False(File.Exists(Path.Combine(dest2, "app.exe")));
            Assert.False(Directory.Exists(output));
        }

        [Fact]
        public void RowsAndTables()
        {
            var dt = NewTable("Name", 2, 1, 2);
            Assert.Equal(new Dictionary<string, object> { { "Id", 2 } }, DataHelper.getDicValue(new List<string> { "Id", "None" }, dt.Rows[0]));
            Assert.Equal(new Dictionary<string, string> { { "Id", "1" }, { "Name", "Name1" } }, DataHelper.getDicTagDataRowEx(dt.Rows[1]));

            var clone = DataHelper.CloneDataRow(dt.Rows[0]);
            Assert.True(DataHelper.AreDataRowsTheSame(clone, dt.Rows[2]));
            Assert.False(DataHelper.AreDataRowsTheSame(clone, dt.Rows[1]));
            DataHelper.updateDataRow(dt, dt.Rows[1], 0);
            Assert.Equal(1, dt.Rows[0]["Id"]);

            var trimmed = DataHelper.TrimTable(dt, "Id");
            Assert.Equal(2, trimmed.Rows.Count);
            var sorted = DataHelper.GetSortedTable(NewTable("Name", 2, 1, 3), "Id", false);
            Assert.Equal(new object[] { 3, 2, 1 }, DataHelper.GetDataRowList(sorted).Select(r => r["Id"]));
            var merged = DataHelper.MergeTable(new List<DataTable> { NewTable("Name", 1), NewTable("Name", 2) });
            Assert.True(DataHelper.AreTablesTheSame(merged, DataHelper.ConvertDT(DataHelper.GetDataRowList(NewTable("Name", 1, 2)))));
            Assert.False(DataHelper.AreTablesTheSame(merged, DataHelper.ConvertDT(merged.Rows[0])));
            Assert.False(DataHelper.AreTablesTheSame(merged, null));
        }

        [Fact]
        public void UpdateDataRowConvertsToColumnTypes()
        {
            var dt = new DataTable();
            dt.Columns.Add("D", typeof(double));
            dt.Columns.Add("I", typeof(int));
            dt.Columns.Add("T", typeof(DateTime));
            dt.Columns.Add("S", typeof(string));
            var dr = dt.Rows.Add(0.0, 0, DateTime.MinValue, "old");

            DataHelper.updateDataRow(new Dictionary<string, object> { { "D", "1.5" }, { "I", "7" }, { "T", "2024-01-02 03:04:05" }, { "S_modified", "new" } }, dr);

            Assert.Equal(1.5, dr["D"]);
            Assert.Equal(7, dr["I"]);
            Assert.Equal(new DateTime(2024, 1, 2, 3, 4, 5), dr["T"]);
            Assert.Equal("new", dr["S"]);
        }

        [Fact]
        public void JoinTableKeepsMatchingRows()
        {
            var joined = DataHelper.JoinTable(NewTable("Name", 1, 2, 3), NewTable("Other", 3, 1), "Id");

            Assert.Equal(new object[] { 1, 3 }, DataHelper.GetDataRowList(joined).Select(r => r["Id"]));
            Assert.Equal("Other3", joined.Rows[1]["Other"]);
        }

        [Fact]
        public void VerifyTableRemovesRowAddedByGetJsonTable()
        {
            var dt = NewTable("Name");
            string json = DataHelper.GetJsonTable(dt);
            var back = Newtonsoft.Json.JsonConvert.DeserializeObject<DataTable>(json);
            Assert.Equal(1, back.Rows.Count);

            DataHelper.VerifyTable(back);
            Assert.Equal(0, back.Rows.Count);
            var dataSet = new DataSet();
            dataSet.Tables.Add(NewTable("Name"));
            dataSet = Newtonsoft.Json.JsonConvert.DeserializeObject<DataSet>(DataHelper.GetJsonDataSet(dataSet));
            DataHelper.VerifyDataSet(dataSet);
            Assert.Equal(0, dataSet.Tables[0].Rows.Count);
        }

        [Fact]
        public void DatesAsTextAndBack()
        {
            var dt = new DateTime(2024, 1, 2, 3, 4, 5);
            Assert.Equal("2024-01-02 03:04:05", DataHelper.GetSQLDATETIME(dt));
            Assert.Equal("2024-01-02", DataHelper.GetSQLDATE(dt));
            Assert.Equal("20240102 030405", DataHelper.GetDATETIME_Naming(dt));
            Assert.Equal(dt, DataHelper.GetDateTime(DataHelper.GetDATETIME_Naming(dt)));
            Assert.Equal(dt.Date, DataHelper.GetDateTime("2024-01-02"));
            Assert.Equal(dt.AddSeconds(-5), DataHelper.GetDateTime("2024-01-02 03:04"));
            Assert.Equal(dt.Date, DataHelper.GetDate(DataHelper.GetSQLDATETIME(dt)));
        }

        [Fact]
        public void ZipFolderAndUnzip()
        {
            string folder = BuildTests.NewFolder();
            string source = Path.Combine(folder, "source");
            Directory.CreateDirectory(Path.Combine(source, "sub"));
            File.WriteAllText(Path.Combine(source, "sub", "a.txt"), "a");
            string zipPath = Path.Combine(folder, "source.zip");

            DataHelper.CreateZipFile(source, zipPath, "", true);

            Assert.False(Directory.Exists(source));
            Assert.True(DataHelper.ExtractZipFile(zipPath, "", Path.Combine(folder, "out"), out string extractFolderPath));
            Assert.Equal("a", File.ReadAllText(Path.Combine(extractFolderPath, "sub", "a.txt")));
        }

        [Fact]
        public void PasswordZipExtractsWithItsPassword()
        {
            string folder = BuildTests.NewFolder();
            string filePath = Path.Combine(folder, "a.txt");
            File.WriteAllText(filePath, "a");
            string zipPath = Path.Combine(folder, "a.zip");
            DataHelper.CreateZipFile(filePath, zipPath, "secret");

            Assert.ThrowsAny<Exception>(() => DataHelper.ExtractZipFile(zipPath, "wrong", folder, out string wrongPath));
            DataHelper.ExtractZipFile(zipPath, "secret", folder, out string extractFolderPath);
            Assert.Equal("a", File.ReadAllText(Path.Combine(extractFolderPath, "a.txt")));
        }
    }
}
