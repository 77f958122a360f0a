using System;
using System.Collections;
using System.Collections.Generic;
using System.Data;
using System.Linq;

namespace Helper
{
    /// <summary>
    /// Static helpers for DataTable and DataRow work, list-driven file copying, zip archives and
    /// date strings.
    /// </summary>
    public class DataHelper
    {

        public static readonly string TableLibFileName = "tableLib.lib";

        /// <summary>
        /// Tags with no matching column are skipped. A duplicate tag makes Dictionary.Add throw.
        /// Values are returned as stored, so a null field comes back as DBNull.Value.
        /// </summary>
        public static Dictionary<string, object> getDicValue(List<string> tagList, DataRow dataRow)
        {
            Dictionary<string, object> dicValue = new Dictionary<string, object>();
            foreach (string tag in tagList)
            {
                if (dataRow.Table.Columns.Contains(tag))
                {
                    dicValue.Add(tag, dataRow[tag]);
                }
            }
            return dicValue;
        }

        /// <summary>
        /// Writes the dictionary into the row in up to two passes. Pass 0 takes keys that are
        /// column names. Pass 1 runs only when some key is not a column, and maps "X_modified" onto
        /// column X. Because pass 1 runs second, a "_modified" value overwrites the plain one.
        /// Example: {"Price": "1", "Price_modified": "2.5"} on a double column Price leaves 2.5.
        /// </summary>
        public static void updateDataRow(Dictionary<string, object> dicValue, DataRow dataRow)
        {
            List<string> commonKey = dicValue.Keys.ToList().FindAll(obj => dataRow.Table.Columns.Contains(obj));
            int nState = 1;
            if (dicValue.Keys.Count != commonKey.Count)
            {
                nState = 2;
            }

            for (int nIdx = 0; nIdx < nState; nIdx++)
            {
                foreach (string key in dicValue.Keys)
                {
                    bool isSet = false;
                    string col = key;
                    if (nIdx == 0)
                    {
                        if (commonKey.Contains(key))
                        {
                            isSet = true;
                        }
                    }
                    else
                    {
                        if (!commonKey.Contains(key) && key.EndsWith("_modified"))
                        {
                            // Replace strips every occurrence, not just the suffix. The remaining
                            // name must be an existing column of the table.
                            col = key.Replace("_modified", "");
                            isSet = true;
                        }
                    }

                    if (isSet)
                    {
                        object value = dicValue[key];
                        // A null value clears the field to DBNull instead of being type-checked.
                        if (value == null)
                        {
                            dataRow[col] = DBNull.Value;
                            continue;
                        }

                        Type dtType = dataRow.Table.Columns[col].DataType;
                        Type vlType = value.GetType();
                        // A value of a different type is converted only for double, int and
                        // DateTime columns. Any other column type, or a failed TryParse, leaves
                        // the field as it was.
                        if (dtType == vlType)
                        {
                            dataRow[col] = value;
                        }
                        else if (dtType == typeof(double))
                        {
                            double dValue = 0;
                            if (double.TryParse(value.ToString(), out dValue))
                            {
                                dataRow[col] = dValue;
                            }
                        }
                        else if (dtType == typeof(int))
                        {
                            int iValue = 0;
                            if (int.TryParse(value.ToString(), out iValue))
                            {
                                dataRow[col] = iValue;
                            }
                        }
                        else if (dtType == typeof(DateTime))
                        {
                            // GetDateTime needs at least 8 characters after separators are
                            // stripped, and it throws on an impossible date.
                            DateTime dt = GetDateTime(value.ToString());
                            dataRow[col] = dt;
                        }
                    }
                }
            }
        }

        /// <summary>
        /// The row is indexed with dataTable's own DataColumn objects, so dataRow must belong to
        /// dataTable.
        /// </summary>
        public static void updateDataRow(DataTable dataTable, DataRow dataRow, int rowIdx)
        {
            DataRow newDr = dataTable.Rows[rowIdx];
            foreach (DataColumn dc in dataTable.Columns)
            {
                newDr.SetField(dc, dataRow[dc]);
            }
        }


        /// <summary>
        /// Merging into an empty table adds each source's columns as they appear. An empty list
        /// yields a table with no columns.
        /// </summary>
        public static DataTable MergeTable(List<DataTable> dtList)
        {
            DataTable newDt = new DataTable();
            for (int nIdx = 0; nIdx < dtList.Count; nIdx++)
            {
                newDt.Merge(dtList[nIdx]);
            }
            return newDt;
        }

        /// <summary>
        /// Keeps the first row for each distinct value of colName and works on a copy, so dt is not
        /// changed. Rows are compared with Hashtable key equality, so all DBNull rows collapse into
        /// one.
        /// </summary>
        public static DataTable TrimTable(DataTable dt, string colName)
        {
            Hashtable ht = new Hashtable();
            ArrayList arrayList = new ArrayList();
            DataTable newDt = dt.Copy();
            foreach (DataRow dr in newDt.Rows)
            {
                if (ht.Contains(dr[colName]))
                {
                    arrayList.Add(dr);
                }
                else
                {
                    ht.Add(dr[colName], string.Empty);
                }
            }
            // Removal is deferred to this loop because removing from Rows during the first foreach
            // would break its enumeration.
            foreach (DataRow dr in arrayList)
            {
                newDt.Rows.Remove(dr);
            }
            return newDt;
        }

        public static Dictionary<string, object> getDicTagDataRow(DataRow dataRow)
        {
            Dictionary<string, object> dicTagValue = new Dictionary<string, object>();
            foreach (DataColumn dc in dataRow.Table.Columns)
            {
                // Field<object> turns DBNull into null, so columns holding DBNull are left out of
                // the dictionary.
                if (dataRow.Field<object>(dc) != null)
                {
                    dicTagValue.Add(dc.ColumnName, dataRow.Field<object>(dc));
                }
            }
            return dicTagValue;
        }

        /// <summary>
        /// Every value is non-null here, because getDicTagDataRow already dropped DBNull fields.
        /// </summary>
        public static Dictionary<string, string> getDicTagDataRowEx(DataRow dataRow)
        {
            Dictionary<string, object> dicTagDataRow = getDicTagDataRow(dataRow);
            Dictionary<string, string> dicTag = new Dictionary<string, string>();
            foreach (string tag in dicTagDataRow.Keys)
            {
                dicTag.Add(tag, dicTagDataRow[tag].ToString());
            }
            return dicTag;
        }

        /// <summary>
        /// 兩個table比較是否一致
        /// </summary>
        /// <param name="tbl1"></param>
        /// <param name="tbl2"></param>
        /// <returns></returns>
        public static bool AreTablesTheSame(DataTable tbl1, DataTable tbl2)
        {
            // Two null tables count as equal.
            if (tbl1 == null && tbl2 == null)
                return true;

            else if (tbl1 != null && tbl2 == null)
                return false;

            else if (tbl1 == null && tbl2 != null)
                return false;

            if (tbl1.Rows.Count != tbl2.Rows.Count || tbl1.Columns.Count != tbl2.Columns.Count)
                return false;

            for (int i = 0; i < tbl1.Rows.Count; i++)
            {
                for (int c = 0; c < tbl1.Columns.Count; c++)
                {
                    // Cells are matched by column position, not by name. Column names and types
                    // are never compared. Boxed Equals treats an int 1 and a long 1 as different.
                    if (!Equals(tbl1.Rows[i][c], tbl2.Rows[i][c]))
                        return false;
                }
            }
            return true;
        }

        /// <summary>
        /// clone新datarow
        /// </summary>
        /// <param name="dataRow"></param>
        /// <returns></returns>
        public static DataRow CloneDataRow(DataRow dataRow)
        {
            // The clone is detached: it has the same schema but is not added to any table.
            // ItemArray.Clone copies only the references to the cell values.
            DataRow newDr = dataRow.Table.NewRow();
            newDr.ItemArray = (object[])dataRow.ItemArray.Clone();
            return newDr;
        }

        /// <summary>
        /// datarow比較是否一致
        /// </summary>
        /// <param name="dr1"></param>
        /// <param name="dr2"></param>
        /// <returns></returns>
        public static bool AreDataRowsTheSame(DataRow dr1, DataRow dr2)
        {
            if (dr1 == null && dr2 == null)
                return true;
            else if (dr1 == null && dr2 != null)
                return false;
            else if (dr1 != null && dr2 == null)
                return false;

            // The rows may come from different tables. Only the column count and the positional
            // values are compared.
            DataTable tbl1 = dr1.Table;
            DataTable tbl2 = dr2.Table;
            if (tbl1.Columns.Count != tbl2.Columns.Count)
                return false;

            for (int c = 0; c < tbl1.Columns.Count; c++)
            {
                if (!Equals(dr1[c], dr2[c]))
                    return false;
            }
            return true;
        }

        /// <summary>
        /// 列舉轉table
        /// </summary>
        /// <param name="list"></param>
        /// <returns></returns>
        public static DataTable ConvertDT(List<DataRow> list)
        {
            // An empty list gives a table with no columns. Otherwise the schema comes from the
            // first row's table.
            DataTable dt = new DataTable();
            if (list.Count > 0)
            {
                dt = list[0].Table.Clone();
            }

            foreach (DataRow dr in list)
            {
                dt.ImportRow(dr);
            }
            return dt;
        }

        /// <summary>
        /// datarow 轉table
        /// </summary>
        /// <param name="dr"></param>
        /// <returns></returns>
        public static DataTable ConvertDT(DataRow dr)
        {
            List<DataRow> dataRowList = new List<DataRow>();
            dataRowList.Add(dr);
            return ConvertDT(dataRowList);
        }


        /// <summary>
        /// 解壓縮並讀取dataSet檔案
        /// </summary>
        /// <param name="zipFileEx"></param>
        /// <param name="zipEntryName"></param>
        /// <param name="passCode"></param>
        /// <param name="tempFoleder"></param>
        /// <returns></returns>
        public static DataSet GetDataSet(string zipFileEx, string zipEntryName, string passCode, string tempFoleder = null)
        {
            DataSet dataSet = null;
            if (tempFoleder == null)
            {
                // With no folder given, extraction goes to the system temp path.
                tempFoleder = System.IO.Path.GetTempPath();
            }

            using (Ionic.Zip.ZipFile zipFile = new Ionic.Zip.ZipFile(zipFileEx))
            {
                // Extraction is attempted only when ZipHelper.FileExist returns non-null for
                // TableLibFileName. In every other case, including a null ExtractFile result, the
                // method returns null.
                if (ZipHelper.FileExist(TableLibFileName, zipFileEx) != null)
                {
                    string result = ZipHelper.ExtractFile(zipFileEx, zipEntryName, passCode, tempFoleder);
                    if (result != null)
                    {
                        dataSet = DataShared.JsonSerializeDeserialize.Deserialize<DataSet>(result);
                    }
                }
            }
            return dataSet;
        }

        /// <summary>
        /// 根據欄位排序Table
        /// </summary>
        /// <param name="dt"></param>
        /// <param name="colName"></param>
        /// <param name="isAsc"></param>
        /// <returns></returns>
        public static DataTable GetSortedTable(DataTable dt, string colName, bool isAsc = true)
        {
            // colName goes verbatim into the DataView sort expression. The Sort setting stays on
            // the caller's DefaultView, and ToTable returns a new table.
            string sortSt = isAsc ? colName + " ASC" : colName + " DESC";
            dt.DefaultView.Sort = sortSt;
            dt = dt.DefaultView.ToTable();
            return dt;
        }

        public static List<DataRow> GetDataRowList(DataTable dt)
        {
            List<DataRow> dataRowList = new List<DataRow>();
            for (int rowIdx = 0; rowIdx < dt.Rows.Count; rowIdx++)
            {
                dataRowList.Add(dt.Rows[rowIdx]);
            }
            return dataRowList;
        }


        /// <summary>
        /// 將datatable轉換成json字符串
        /// </summary>
        /// <param name="dt"></param>
        /// <returns></returns>
        public static string GetJsonTable(DataTable dt)
        {
            // An empty table gets one blank row added to the caller's table, because Json.NET
            // writes a DataTable as an array of row objects and would otherwise lose the column
            // names. VerifyTable removes that row again.
            if (dt.Rows.Count == 0)
            {
                DataRow dr = dt.NewRow();
                dt.Rows.Add(dr);
            }
            return Newtonsoft.Json.JsonConvert.SerializeObject(dt);
        }

        /// <summary>
        /// 將dataSet轉換成json字符串
        /// </summary>
        /// <param name="dataSet"></param>
        /// <returns></returns>
        public static string GetJsonDataSet(DataSet dataSet)
        {
            // Like GetJsonTable, every empty table in the set gets one blank row added in place
            // before serializing.
            foreach (DataTable dataTable in dataSet.Tables)
            {
                if (dataTable.Rows.Count == 0)
                {
                    DataRow dr = dataTable.NewRow();
                    dataTable.Rows.Add(dr);
                }
            }
            return Newtonsoft.Json.JsonConvert.SerializeObject(dataSet);
        }

        /// <summary>
        /// 驗證table
        /// </summary>
        /// <param name="dt"></param>
        public static void VerifyTable(DataTable dt)
        {
            //空裡
            if (dt.Rows.Count == 1)
            {
                // A single row whose columns are all DBNull is treated as the placeholder added
                // before serialization and is removed. A real all-null row is removed too.
                bool isRemove = true;
                foreach (DataColumn col in dt.Columns)
                {
                    string colName = col.ColumnName;
                    if (dt.Rows[0][colName] != DBNull.Value)
                    {
                        isRemove = false;
                        break;
                    }
                }
                if (isRemove)
                {
                    dt.Rows.Remove(dt.Rows[0]);
                }
            }
        }


        /// <summary>
        /// 驗證dataSet
        /// </summary>
        /// <param name="dataSet"></param>
        public static void VerifyDataSet(DataSet dataSet)
        {
            foreach (DataTable dataTable in dataSet.Tables)
            {
                VerifyTable(dataTable);
            }
        }




        /// <summary>
        /// 兩個table共通欄位join
        /// 以MainTable為主 僅能有唯一join欄
        /// </summary>
        /// <param name="MainTable"></param>
        /// <param name="SecondaryTable"></param>
        /// <param name="colName"></param>
        /// <returns></returns>
        public static DataTable JoinTable(DataTable MainTable, DataTable SecondaryTable, string colName)
        {
            // Returns null when either table lacks colName. This is an inner join: main rows with
            // no match are dropped and only the first matching secondary row is used. Secondary
            // columns whose name also exists in the main table are taken from the main table.
            DataTable resultTable = null;
            List<string> mainColList = new List<string>();
            List<string> secondColList = new List<string>();
            //欄位資訊
            foreach (DataColumn dataColumn in MainTable.Columns)
            {
                mainColList.Add(dataColumn.ColumnName);
            }
            foreach (DataColumn dataColumn in SecondaryTable.Columns)
            {
                secondColList.Add(dataColumn.ColumnName);
            }
            if (mainColList.Contains(colName) && secondColList.Contains(colName))
            {
                resultTable = MainTable.Clone();

                List<string> colNameList = new List<string>();
                foreach (DataColumn dataColumn in SecondaryTable.Columns)
                {
                    string strColName = dataColumn.ColumnName;
                    if (!mainColList.Contains(strColName))
                    {
                        resultTable.Columns.Add(dataColumn.ColumnName, dataColumn.DataType);
                        colNameList.Add(strColName);
                    }
                }

                foreach (DataRow drMain in MainTable.Rows)
                {
                    var search = drMain[colName];
                    // Keys are matched by ToString, so an int 5 matches a string "5". Each main
                    // row scans the whole secondary table.
                    List<DataRow> searchDrList = SecondaryTable.AsEnumerable().Where(row => row[colName].ToString() == search.ToString()).ToList();
                    if (searchDrList.Any())
                    {
                        DataRow searchDr = searchDrList[0];
                        DataRow newDataRow = resultTable.NewRow();
                        foreach (string col in mainColList)
                        {
                            newDataRow[col] = drMain[col];
                        }
                        foreach (string col in colNameList)
                        {
                            newDataRow[col] = searchDr[col];
                        }
                        resultTable.Rows.Add(newDataRow);
                    }
                }
            }
            return resultTable;
        }


        /// <summary>
        /// 複製檔案
        /// </summary>
        /// <param name="sourceFile"></param>
        public static void copyFile(string sourceFile)
        {
            // sourceFile is a list file parsed by GetFileDest. Every listed file is copied into
            // every destination folder, overwriting existing files. Listed files that do not exist
            // are skipped. The first exception is logged and ends the remaining copies.
            try
            {
                if (System.IO.File.Exists(sourceFile))
                {
                    List<string> fileLines = null;
                    List<string> destFolder = null;
                    GetFileDest(sourceFile, out fileLines, out destFolder);
                    for (int destIdx = 0; destIdx < destFolder.Count; destIdx++)
                    {
                        string dest = destFolder[destIdx];
                        for (int fileIdx = 0; fileIdx < fileLines.Count; fileIdx++)
                        {
                            string source = fileLines[fileIdx];
                            string filename = System.IO.Path.GetFileName(source);
                            string target = System.IO.Path.Combine(dest, filename);
                            if (System.IO.File.Exists(source))
                            {
                                System.IO.File.Copy(source, target, true);
                            }
                        }
                    }
                }
            }
            catch (Exception exc)
            {
                new Utilities.Diagnostic.ErrorLogger(exc);
            }
        }

        /// <summary>
        /// 複製檔案
        /// </summary>
        /// <param name="sourceFile"></param>
        public static void copyFileEx(string sourceFile, string ext)
        {
            // Lines are paired by index: the i-th source directory is copied to the i-th
            // destination. The list needs at least as many source lines as destination lines. Only
            // top-level files matching "*" + ext are copied, overwriting existing files.
            try
            {
                if (System.IO.File.Exists(sourceFile))
                {
                    List<string> fileLines = null;
                    List<string> destFolder = null;
                    GetFileDest(sourceFile, out fileLines, out destFolder);
                    for (int i = 0; i < destFolder.Count; i++)
                    {
                        string dest = destFolder[i];
                        string source = fileLines[i];
                        if (System.IO.Directory.Exists(source))
                        {
                            List<string> filenames = System.IO.Directory.GetFiles(source, "*" + ext).ToList();
                            foreach (var filePath in filenames)
                            {
                                string filename = System.IO.Path.GetFileName(filePath);
                                string target = System.IO.Path.Combine(dest, filename);
                                System.IO.File.Copy(filePath, target, true);
                            }
                        }
                    }
                }
            }
            catch (Exception exc)
            {
                new Utilities.Diagnostic.ErrorLogger(exc);
            }
        }

        /// <summary>
        /// 讀取檔案內容
        /// </summary>
        /// <param name="fileName"></param>
        /// <param name="exeDir"></param>
        public static void GetFileDest(string sourceFile, out List<string> fileLines, out List<string> destFolder)
        {
            // Expected layout: a block of source lines, one empty line, then a block of
            // destination lines ending at the next empty line or at end of file. Example: "a.dll",
            // "b.dll", "", "out1" gives sources [a.dll, b.dll] and destinations [out1]. With no
            // empty line, startAt stays 0, so every line after the first is also taken as a
            // destination.
            fileLines = new List<string>();
            destFolder = new List<string>();
            if (System.IO.File.Exists(sourceFile))
            {
                List<string> lines = System.IO.File.ReadAllLines(sourceFile).ToList();
                int startAt = 0;
                for (int lineIdx = 0; lineIdx < lines.Count; lineIdx++)
                {
                    string st = lines[lineIdx];
                    if (st == "")
                    {
                        startAt = lineIdx;
                        break;
                    }
                    else
                    {
                        fileLines.Add(st);
                    }
                }

                for (int lineIdx = startAt + 1; lineIdx < lines.Count; lineIdx++)
                {
                    if (lines[lineIdx] == "")
                    {
                        break;
                    }
                    else
                    {
                        destFolder.Add(lines[lineIdx]);
                    }
                }
            }
        }

        /// <summary>
        /// 複製路徑腳本
        /// </summary>
        /// <param name="exeDir"></param>
        public static void copyDirectoryScript(string stDirectoryScript)
        {
            // The three list files are processed in this order: dll, exe, then dat with the ".dat"
            // filter.
            if (System.IO.Directory.Exists(stDirectoryScript))
            {
                copyFile(System.IO.Path.Combine(stDirectoryScript, "dll.txt"));
                copyFile(System.IO.Path.Combine(stDirectoryScript, "exe.txt"));
                copyFileEx(System.IO.Path.Combine(stDirectoryScript, "dat.txt"), ".dat");
            }
        }

        /// <summary>
        /// 複製目錄
        /// </summary>
        /// <param name="sourceDirName"></param>
        /// <param name="destDirName"></param>
        /// <param name="copySubDirs"></param>
        public static void DirectoryCopy(string sourceDirName, string destDirName, bool copySubDirs)
        {
            // Get the subdirectories for the specified directory.
            System.IO.DirectoryInfo dir = new System.IO.DirectoryInfo(sourceDirName);

            // Throws before any destination folder is created.
            if (!dir.Exists)
            {
                throw new System.IO.DirectoryNotFoundException(
                    "Source directory does not exist or could not be found: "
                    + sourceDirName);
            }

            System.IO.DirectoryInfo[] dirs = dir.GetDirectories();

            // If the destination directory doesn't exist, create it.
            if (!System.IO.Directory.Exists(destDirName))
            {
                System.IO.Directory.CreateDirectory(destDirName);
            }

            // Get the files in the directory and copy them to the new location.
            System.IO.FileInfo[] files = dir.GetFiles();
            foreach (System.IO.FileInfo file in files)
            {
                string temppath = System.IO.Path.Combine(destDirName, file.Name);
                // CopyTo without overwrite throws if the target file already exists, so the
                // destination must not already hold these names.
                file.CopyTo(temppath);
            }

            // If copying subdirectories, copy them and their contents to new location.
            if (copySubDirs)
            {
                foreach (System.IO.DirectoryInfo subdir in dirs)
                {
                    string temppath = System.IO.Path.Combine(destDirName, subdir.Name);
                    DirectoryCopy(subdir.FullName, temppath, copySubDirs);
                }
            }
        }


        /// <summary>
        /// 將確認後confuser路徑程式移到主路徑底下 讓程式有確認的效果
        /// </summary>
        /// <param name="stDirectoryOutput"></param>
        public static void copyConfuserOutput(string stDirectoryOutput)
        {
            // DLLs in stDirectoryOutput are copied up into its parent folder. EXEs in that parent
            // are then moved up one more level (copied, then deleted). Finally stDirectoryOutput
            // is deleted recursively. With a trailing separator, GetDirectoryName returns the
            // folder itself, so the path must not end with one.
            if (System.IO.Directory.Exists(stDirectoryOutput))
            {
                List<string> dllFilenames = System.IO.Directory.GetFiles(stDirectoryOutput, "*.dll").ToList();
                string dllDir = System.IO.Path.GetDirectoryName(stDirectoryOutput);
                List<string> exeFilenames = System.IO.Directory.GetFiles(dllDir, "*.exe").ToList();

                if (dllFilenames.Count > 0)
                {
                    for (int Idx = 0; Idx < dllFilenames.Count; Idx++)
                    {
                        string sourceFileName = dllFilenames[Idx];
                        string filename = System.IO.Path.GetFileName(sourceFileName);
                        string destFileName = System.IO.Path.Combine(dllDir, filename);
                        System.IO.File.Copy(sourceFileName, destFileName, true);
                    }
                }

                if (exeFilenames.Count > 0)
                {
                    string dest = System.IO.Path.GetDirectoryName(dllDir);
                    for (int Idx = 0; Idx < exeFilenames.Count; Idx++)
                    {
                        string sourceFileName = exeFilenames[Idx];
                        string filename = System.IO.Path.GetFileName(sourceFileName);
                        string destFileName = System.IO.Path.Combine(dest, filename);
                        System.IO.File.Copy(sourceFileName, destFileName, true);
                        if (System.IO.File.Exists(sourceFileName))
                        {
                            System.IO.File.Delete(sourceFileName);
                        }
                    }
                }

                //移除路徑
                if (System.IO.Directory.Exists(stDirectoryOutput))
                {
                    System.IO.Directory.Delete(stDirectoryOutput, true);
                }
            }
        }


        /// <summary>
        /// 解壓縮檔案
        /// </summary>
        /// <param name="zipPath"></param>
        /// <param name="extractPath"></param>
        public static bool ExtractZipFile(string zipFilePath, string code, string destPath, out string extractFolderPath)
        {
            string zipName = System.IO.Path.GetFileNameWithoutExtension(zipFilePath);
            // The extraction folder is named after the zip file without its extension, under
            // destPath.
            extractFolderPath = System.IO.Path.Combine(destPath, zipName);
            //程式會自動清除舊檔
            ToolHelper.ClearDirectory(extractFolderPath);
            using (Ionic.Zip.ZipFile zip = Ionic.Zip.ZipFile.Read(zipFilePath))
            {
                zip.Password = code;
                //extract directory
                zip.ExtractAll(extractFolderPath, Ionic.Zip.ExtractExistingFileAction.OverwriteSilently);
            }

            // Reports only whether the folder exists afterwards. Failures inside ExtractAll throw
            // instead.
            return System.IO.Directory.Exists(extractFolderPath);
        }



        /// <summary>
        /// 建立zip檔案
        /// </summary>
        /// <param name="resourcePath"></param>
        /// <param name="destFilePath"></param>
        public static void CreateZipFile(string resourcePath, string destFilePath, string code, bool isDelete = false)
        {
            // An empty code gives an unencrypted archive with default compression. Any other code
            // enables AES-256 with the fastest compression.
            bool isFolder = System.IO.Directory.Exists(resourcePath);

            using (Ionic.Zip.ZipFile zip = new Ionic.Zip.ZipFile())
            {
                if (code != "")
                {
                    zip.Password = code;
                    zip.Encryption = Ionic.Zip.EncryptionAlgorithm.WinZipAes256;
                    zip.CompressionLevel = Ionic.Zlib.CompressionLevel.BestSpeed;
                }

                if (isFolder)
                {
                    // A folder's contents are added at the archive root. A single file is placed
                    // at the root through the "" directory argument.
                    zip.AddDirectory(resourcePath);
                }
                else
                {
                    if (System.IO.File.Exists(resourcePath))
                    {
                        zip.AddFile(resourcePath, "");
                    }
                }
                // If resourcePath is neither a folder nor a file, an empty archive is still saved.
                zip.Save(destFilePath);
            }
            //刪除原始檔案
            if (isDelete)
            {
                if (isFolder)
                {
                    System.IO.Directory.Delete(resourcePath, true);
                }
                else
                {
                    System.IO.File.Delete(resourcePath);
                }
            }
        }


        /// <summary>
        /// 轉換成SQL日期時間格式字串
        /// </summary>
        /// <param name="dt"></param>
        /// <returns></returns>
        public static string GetSQLDATETIME(DateTime dt)
        {
            string strFormat = "yyyy-MM-dd HH:mm:ss";
            return dt.ToString(strFormat);
        }

        /// <summary>
        /// 轉換成SQL日期格式字串
        /// </summary>
        /// <param name="dt"></param>
        /// <returns></returns>
        public static string GetSQLDATE(DateTime dt)
        {
            string strFormat = "yyyy-MM-dd";
            return dt.ToString(strFormat);
        }

        /// <summary>
        /// 轉換成日期
        /// </summary>
        /// <param name="st"></param>
        /// <returns></returns>
        public static DateTime GetDate(string st)
        {
            // Separators are stripped and the first 8 characters are read as yyyyMMdd, so
            // "yyyy-MM-dd HH:mm" becomes "yyyyMMddHHmm". Fewer than 8 characters throws in
            // Substring. A non-numeric part parses as 0, which makes the DateTime constructor
            // throw.
            string s = st.Replace("-", "").Replace(":", "").Replace(" ", "");
            int year = 0;
            int.TryParse(s.Substring(0, 4), out year);
            int month = 0;
            int.TryParse(s.Substring(4, 2), out month);
            int day = 0;
            int.TryParse(s.Substring(6, 2), out day);
            return new DateTime(year, month, day);
        }

        /// <summary>
        /// 轉換成時間
        /// </summary>
        /// <param name="st"></param>
        /// <returns></returns>
        public static DateTime GetDateTime(string st)
        {
            // Date parts are read before the length check, so any string shorter than 8 characters
            // throws here.
            string s = st.Replace("-", "").Replace(":", "").Replace(" ", "");
            int year = 0;
            int.TryParse(s.Substring(0, 4), out year);
            int month = 0;
            int.TryParse(s.Substring(4, 2), out month);
            int day = 0;
            int.TryParse(s.Substring(6, 2), out day);
            if (s.Length == 8)
            {
                return GetDate(s);
            }
            else
            {
                // Right-padding to 14 lets partial times parse. For example, "yyyyMMddHH" gets
                // minute 0 and second 0. Characters past 14 are ignored.
                s = s.PadRight(14, '0');
                int hour = 0;
                int.TryParse(s.Substring(8, 2), out hour);
                int minute = 0;
                int.TryParse(s.Substring(10, 2), out minute);
                int second = 0;
                int.TryParse(s.Substring(12, 2), out second);
                return new DateTime(year, month, day, hour, minute, second);
            }
        }

        /// <summary>
        /// 轉換日期命名格式
        /// </summary>
        /// <param name="dt"></param>
        /// <returns></returns>
        public static string GetDATETIME_Naming(DateTime dt)
        {
            // Has no ':' or '-', so the result can be used inside file names.
            string strFormat = "yyyyMMdd HHmmss";
            return dt.ToString(strFormat);
        }
    }
}
