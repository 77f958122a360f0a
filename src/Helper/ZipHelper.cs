/*
 * Wraps the Ionic.Zip (DotNetZip) library for reading, extracting, listing, adding, replacing and
 * removing entries in a zip archive, with optional password protection. Nearly every public method
 * opens the archive from its path, does its work and disposes it, so no archive state is shared
 * between calls. Helpers call each other: many lookups re-read the archive through FileExist, and
 * saving first removes same-named entries through DeleteFile before adding the new files. Entry
 * names are compared in zip form with forward slashes, so incoming Windows-style backslashes are
 * converted first. Directory entries are recognised by IsDirectory and the trailing '/' that marks
 * a folder name.
 */
using Ionic.Zip;
using System;
using System.Collections.Generic;
using System.Data;
using System.IO;
using System.Linq;
using Utilities;
using Utilities.Diagnostic;

namespace Helper
{
    public class ZipHelper
    {
        /// <summary>
        /// Decrypts one entry fully into memory and returns it rewound to the start. Any failure,
        /// whether in lookup, password or extraction, is logged and yields null instead of
        /// throwing, so callers must check for null.
        /// </summary>
        public static Stream GetContentStream(ZipFile zipFile, string fileName, string passCode)
        {
            Stream stream = null;
            try
            {
                ZipEntry ze = zipFile[fileName];
                stream = new MemoryStream();//Declare the new Stream
                ze.ExtractWithPassword(stream, passCode);
                stream.Seek(0, SeekOrigin.Begin); //Move the Pointer to 0
            }
            catch (Exception ex)
            {
                new ErrorLogger(ex);
                stream = null;
            }
            return stream;
        }

        public static void ExtractFileEx(string dbZipFile, string fileName, string passCode, string baseDir, bool showOverwrite = false)
        {
            // A null base directory falls back to the user's temp folder.
            if (baseDir == null)
                baseDir = Path.GetTempPath();

            using (var zip = new ZipFile(dbZipFile))
            {
                var ze = zip[fileName];
                // Refuses any entry whose name, such as "../x.dll", would resolve outside baseDir
                // once combined with it.
                if (!IsInsideDirectory(baseDir, ze.FileName))
                {
                    throw new IOException("The zip entry '" + ze.FileName + "' resolves outside the output directory.");
                }
                var filePath = Path.Combine(baseDir, ze.FileName);
                filePath = filePath.Replace('/', Path.DirectorySeparatorChar);
                // An existing target is removed before extraction so a fresh copy is written. If
                // overwrite confirmation is on and the user answers No, the method returns and
                // nothing is extracted.
                if (File.Exists(filePath))
                {
                    if (showOverwrite && MessageBoxUtil.GetDialogResult("que_overwrite", ze.FileName) == System.Windows.Forms.DialogResult.No)
                    {
                        return;
                    }
                    File.Delete(filePath);
                }
                ze.ExtractWithPassword(baseDir, passCode);
            }
        }

        /// <summary>
        /// check whether the file is exist
        /// </summary>
        public static ZipEntry FileExist(string zipFileEntry, string zipFilePath)
        {
            // Returns the entry whose name matches exactly (case-sensitive) after backslashes
            // become slashes, or null when there is none. For example "docs\a.txt" finds the entry
            // "docs/a.txt".
            ZipEntry ze = null;
            using (ZipFile zip = ZipFile.Read(zipFilePath))
            {
                string zipFileEntryTemp = zipFileEntry.Replace('\\', '/');

                ze = zip.Entries.ToList().Find(entry =>
                {
                    return entry.FileName.Equals(zipFileEntryTemp);
                });
            }
            return ze;
        }

        public static ZipEntry FolderExist(string zipFolderEntry, string zipFilePath)
        {
            // Looks only at directory entries, whose names end in '/', so a missing slash is added
            // first: "docs" becomes "docs/". An empty name throws, because Last() needs at least
            // one character.
            ZipEntry ze = null;
            using (ZipFile zip = ZipFile.Read(zipFilePath))
            {
                string zipFolderEntryTemp = zipFolderEntry.Replace('\\', '/');
                if (zipFolderEntryTemp.Last() != '/')
                {
                    zipFolderEntryTemp += "/";
                }
                ze = zip.Entries.ToList().Find(entry =>
                {
                    return entry.IsDirectory && entry.FileName.Equals(zipFolderEntryTemp);
                });
            }
            return ze;
        }

        public static List<ZipEntry> getDirectoryZipEntry(string zipFolderEntry, string zipFilePath)
        {
            // Collects every folder below the given one at any depth, leaving out the folder
            // itself. For "a", the entries "a/b/" and "a/b/c/" both match, while "a/" does not.
            List<ZipEntry> zeList = new List<ZipEntry>();
            using (ZipFile zip = ZipFile.Read(zipFilePath))
            {
                string zipFolderEntryTemp = zipFolderEntry.Replace('\\', '/');
                if (zipFolderEntryTemp.Last() != '/')
                {
                    zipFolderEntryTemp += "/";
                }
                zeList = zip.Entries.ToList().FindAll(entry =>
                {
                    return entry.IsDirectory && entry.FileName.StartsWith(zipFolderEntryTemp)
                    && entry.FileName != zipFolderEntryTemp;
                });
            }
            return zeList;
        }

        public static List<string> getDirectoryZipEntryString(string zipFolderEntry, string zipFilePath)
        {
            return getDirectoryZipEntry(zipFolderEntry, zipFilePath).Select(obj => obj.FileName).ToList();
        }

        /// <summary>
        /// Extract File
        /// </summary>
        public static string ExtractFile(string zipFilePath, string zipFileEntry, string passCode, string outputDirectory = null)
        {
            // Single-entry form of the list overload: returns the extracted file's path, or null
            // if the entry was missing or could not be read.
            List<string> zipFileEntryList = new List<string>() { zipFileEntry };
            List<string> outputFileList = ExtractFile(zipFilePath, zipFileEntryList, passCode, outputDirectory);

            if (outputFileList.Count > 0)
            {
                return outputFileList[0];
            }

            return null;
        }

        public static List<string> ExtractFile(string zipFilePath, List<string> zipFileEntryList, string passCode, string outputDirectory)
        {
            // Extracts entries flat, by file name only, into one directory. The folder path inside
            // the archive is dropped, so "x/a.txt" and "y/a.txt" both land on "a.txt" and the
            // later one wins.
            List<string> outPutFilePath = new List<string>();

            using (ZipFile zip = new ZipFile(zipFilePath))
            {
                if (outputDirectory == null)
                {
                    outputDirectory = Path.GetTempPath();
                }
                if (!Directory.Exists(outputDirectory))
                {
                    Directory.CreateDirectory(outputDirectory);
                }
                foreach (string zipFileEntry in zipFileEntryList)
                {
                    // Entries that are absent or fail to decrypt are skipped silently, so the
                    // returned list may be shorter than the input. The existence check re-reads
                    // the archive from disk for each entry.
                    if (FileExist(zipFileEntry, zipFilePath) == null)
                    {
                        continue;
                    }
                    ZipEntry ze = zip[zipFileEntry];

                    Stream stream = GetContentStream(zip, zipFileEntry, passCode);
                    if (stream == null)
                    {
                        continue;
                    }
                    string fileName = Path.GetFileName(zipFileEntry);

                    string outputFilePath = Path.Combine(outputDirectory, fileName);
                    if (File.Exists(outputFilePath))
                    {
                        File.Delete(outputFilePath);
                    }

                    using (FileStream fileStream = File.Create(outputFilePath))
                    {
                        stream.CopyTo(fileStream);
                    }

                    // Copies the entry's stored creation and modification times onto the written
                    // file so it keeps the archive's timestamps.
                    File.SetCreationTime(outputFilePath, ze.CreationTime);
                    File.SetLastWriteTime(outputFilePath, ze.LastModified);
                    outPutFilePath.Add(outputFilePath);
                }
            }
            return outPutFilePath;
        }

        public static void updateZipFileEntry(string zipFilePath, string zipFileEntry, string stFilePath, string passCode, bool deleteFile)
        {
            // Does nothing when the source file is missing. The password is set before UpdateEntry
            // so the replaced or added entry is written with it.
            if (File.Exists(stFilePath))
            {
                using (ZipFile zip = new ZipFile(zipFilePath))
                {
                    using (FileStream fs = File.Open(stFilePath, FileMode.Open))
                    {
                        fs.Seek(0, SeekOrigin.Begin); //Move the Pointer to 0
                        zip.Password = passCode;
                        zip.UpdateEntry(zipFileEntry, fs);
                        zip.Save();
                    }
                }
                // The source file is deleted only after the archive has been saved and closed.
                if (deleteFile)
                {
                    File.Delete(stFilePath);
                }
            }
        }

        public static void updateZipFileEntry(string zipFilePath, string zipFileEntry, Stream fs, string passCode)
        {
            // The caller's stream is rewound so its whole content is stored whatever its current
            // position. Save runs inside the using, while the stream is still open, and the stream
            // is left open for the caller to dispose.
            using (ZipFile zip = new ZipFile(zipFilePath))
            {
                fs.Seek(0, SeekOrigin.Begin); //Move the Pointer to 0
                zip.Password = passCode;
                zip.UpdateEntry(zipFileEntry, fs);
                zip.Save();
            }
        }

        public static Dictionary<string, List<ZipEntry>> getZipEntryDic(string zipFilePath)
        {
            // Groups file entries by their containing folder and ignores directory entries.
            // Path.GetDirectoryName gives the key, so "docs/a.txt" goes under "docs" with the
            // platform's separator for deeper paths. Names without a slash go under the key
            // "Root".
            Dictionary<string, List<ZipEntry>> dicZipEntry = new Dictionary<string, List<ZipEntry>>();
            using (ZipFile zip = ZipFile.Read(zipFilePath))
            {
                foreach (ZipEntry entry in zip)
                {
                    if (entry.FileName.Contains("/"))
                    {
                        if (!entry.IsDirectory)
                        {
                            string directory = Path.GetDirectoryName(entry.FileName);
                            if (!dicZipEntry.ContainsKey(directory))
                            {
                                dicZipEntry.Add(directory, new List<ZipEntry>());
                            }
                            dicZipEntry[directory].Add(entry);

                        }
                    }
                    else
                    {
                        if (!entry.IsDirectory)
                        {
                            if (!dicZipEntry.ContainsKey("Root"))
                            {
                                dicZipEntry.Add("Root", new List<ZipEntry>());
                            }
                            dicZipEntry["Root"].Add(entry);
                        }
                    }
                }
            }
            return dicZipEntry;
        }

        public static DataTable getFileDataTable(string zipFilePath)
        {
            // Builds one row per file, using the grouping from getZipEntryDic. The folder key is
            // the first column and the size is in whole kilobytes.
            DataTable dt = new DataTable();
            dt.Columns.Add("Directory", typeof(String));
            dt.Columns.Add("File Name", typeof(String));
            dt.Columns.Add("Modified Date", typeof(String));
            dt.Columns.Add("File Size", typeof(Int32));
            Dictionary<string, List<ZipEntry>> dicZipEntry = getZipEntryDic(zipFilePath);

            foreach (string key in dicZipEntry.Keys)
            {
                foreach (ZipEntry ze in dicZipEntry[key])
                {
                    string directory = key;
                    string fileName = Path.GetFileName(ze.FileName);
                    string modifiedDate = getModifiedDate(ze);
                    int fileSize = getFileSize(ze);
                    dt.Rows.Add(new Object[] { directory, fileName, modifiedDate, fileSize });
                }
            }
            return dt;
        }

        public static List<ZipEntry> getZipEntryList(string zipFilePath, string stDirectory = null)
        {
            // With no directory, every file entry at any depth is returned. With one, the files
            // whose name starts with that folder prefix are returned, including those in deeper
            // subfolders. Any error is logged and gives null rather than an empty list.
            List<ZipEntry> zeList = new List<ZipEntry>();
            try
            {
                using (ZipFile zip = ZipFile.Read(zipFilePath))
                {
                    foreach (ZipEntry ze in zip)
                    {
                        if (!ze.IsDirectory)
                        {
                            if (stDirectory == null)
                            {
                                if (!ze.FileName.EndsWith("/"))
                                {
                                    zeList.Add(ze);
                                }
                            }
                            else
                            {
                                // A backslash path such as "docs\sub" becomes the prefix
                                // "docs/sub/". The trailing slash stops "docs/subway.txt" from
                                // matching.
                                string stDirectoryTemp = stDirectory.Replace('\\', '/');
                                if (stDirectoryTemp.Last() != '/')
                                {
                                    stDirectoryTemp += "/";
                                }

                                if (ze.FileName.StartsWith(stDirectoryTemp))
                                {
                                    zeList.Add(ze);
                                }
                            }
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                new ErrorLogger(ex);
                return null;
            }
            return zeList;
        }

        public static List<string> getZipEntryStringList(string zipFilePath, string stDirectory = null)
        {
            return getZipEntryList(zipFilePath, stDirectory).Select(obj => obj.FileName).ToList();
        }

        public static void ExtractFileToDirectory(string zipFileName, string outputDirectory)
        {
            using (ZipFile zip = ZipFile.Read(zipFileName))
            {
                // Creates the output folder if needed and extracts without a password, overwriting
                // existing files silently. Entries that would resolve outside the folder are
                // skipped without error.
                Directory.CreateDirectory(outputDirectory);
                foreach (ZipEntry e in zip)
                {
                    if (!IsInsideDirectory(outputDirectory, e.FileName))
                    {
                        continue;
                    }
                    e.Extract(outputDirectory, ExtractExistingFileAction.OverwriteSilently);
                }
            }
        }

        private static bool IsInsideDirectory(string baseDir, string entryName)
        {
            // Resolves both paths to absolute form and checks the prefix; a null or empty base
            // means the current directory. The added separator keeps "C:\out" from accepting
            // "C:\output\f.txt". The comparison ignores case.
            string root = Path.GetFullPath(string.IsNullOrEmpty(baseDir) ? "." : baseDir);
            if (!root.EndsWith(Path.DirectorySeparatorChar.ToString()))
            {
                root += Path.DirectorySeparatorChar;
            }
            string target = Path.GetFullPath(Path.Combine(root, entryName.Replace('/', Path.DirectorySeparatorChar)));
            return target.StartsWith(root, StringComparison.OrdinalIgnoreCase);
        }

        public static List<ZipEntry> getFolderList(string zipFilePath, string stDirectory = null)
        {
            // With no directory, only top-level folders are returned, those whose name holds
            // exactly one '/'. "a/" qualifies but "a/b/" does not. With a directory, every
            // descendant folder at any depth is returned except the folder itself.
            List<ZipEntry> zeList = new List<ZipEntry>();
            using (ZipFile zip = ZipFile.Read(zipFilePath))
            {
                foreach (ZipEntry ze in zip)
                {
                    if (ze.IsDirectory)
                    {
                        if (stDirectory == null)
                        {
                            if (ze.FileName.Contains("/"))
                            {
                                if (ze.FileName.ToList().FindAll(obj => obj == '/').Count == 1)
                                {
                                    zeList.Add(ze);
                                }
                            }
                        }
                        else
                        {
                            if (ze.FileName.Contains("/"))
                            {
                                string stDirectoryTemp = stDirectory.Replace('\\', '/');
                                if (stDirectoryTemp.Last() != '/')
                                {
                                    stDirectoryTemp += "/";
                                }
                                if (ze.FileName.StartsWith(stDirectoryTemp) && ze.FileName != stDirectoryTemp)
                                {
                                    zeList.Add(ze);
                                }
                            }
                        }
                    }
                }
            }
            return zeList;
        }

        public static List<ZipEntry> getAllZipEntryList(string zipFilePath, string stDirectory = null)
        {
            // Folders come first, then files. The archive is read once for each part.
            List<ZipEntry> folder = getFolderList(zipFilePath, stDirectory);
            List<ZipEntry> files = getZipEntryList(zipFilePath, stDirectory);
            List<ZipEntry> zeList = new List<ZipEntry>();
            zeList.AddRange(folder);
            zeList.AddRange(files);
            return zeList;
        }

        public static string getModifiedDate(ZipEntry e)
        {
            // Day-first date with a 12-hour clock and AM/PM marker, formatted in the current
            // culture.
            return e.LastModified.ToString("dd/MM/yyyy hh:mm tt");
        }

        public static int getFileSize(ZipEntry e)
        {
            // Integer division truncates: 1500 bytes gives 1, and anything under 1024 bytes gives
            // 0.
            return (int)(e.UncompressedSize / 1024);
        }

        public static void SaveFile(string zipFilePath, List<string> filePathList, string passCode, string stDirectory = null)
        {

            // Collects the existing entries that the new files would collide with, matched by
            // target name under stDirectory or at the root, so they can be removed first.
            List<ZipEntry> zeList = new List<ZipEntry>();

            for (int i = 0; i < filePathList.Count; i++)
            {
                string fileName = Path.GetFileName(filePathList[i]);
                if (stDirectory != null)
                {
                    fileName = Path.Combine(stDirectory, fileName);
                }
                ZipEntry ze = FileExist(fileName, zipFilePath);
                if (ze != null)
                {
                    zeList.Add(ze);
                }
            }

            // DeleteFile saves the archive on its own, so the removal is written to disk before
            // the archive is reopened below to add the files. Saving therefore involves two
            // writes.
            DeleteFile(zipFilePath, zeList, passCode);

            using (ZipFile zip = new ZipFile(zipFilePath))
            {
                // The password is set before adding so the new entries are stored with it. Files
                // go into stDirectory inside the archive, or at the root when it is null.
                zip.Password = passCode;
                if (stDirectory != null)
                {
                    zip.AddFiles(filePathList, stDirectory);
                }
                else
                {
                    zip.AddFiles(filePathList, "");
                }
                zip.Save();
            }
        }

        /// <summary>
        /// Single-file form of the list overload.
        /// </summary>
        public static void SaveFile(string zipFilePath, string filePath, string passCode, string stDirectory = null)
        {
            List<string> filePathList = new List<string>() { filePath };
            SaveFile(zipFilePath, filePathList, passCode, stDirectory);
        }

        public static void DeleteFile(string zipFilePath, List<ZipEntry> zeList, string passCode)
        {
            using (ZipFile zip = new ZipFile(zipFilePath))
            {
                foreach (ZipEntry ze in zeList)
                {
                    // Each entry is removed only if a fresh read of the archive still finds its
                    // name, so entries that are already gone are skipped. The archive is saved
                    // even when nothing was removed.
                    if (FileExist(ze.FileName, zipFilePath) != null)
                    {
                        zip.RemoveEntry(ze);
                    }
                }
                zip.Password = passCode;
                zip.Save();
            }
        }

        public static void DeleteFile(string zipFilePath, ZipEntry ze, string passCode)
        {
            // Single-entry form of the list overload.
            List<ZipEntry> zeList = new List<ZipEntry>() { ze };
            DeleteFile(zipFilePath, zeList, passCode);
        }
    }
}
