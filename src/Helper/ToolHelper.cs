using System;
using System.Collections.Generic;
using System.Drawing;
using System.IO;
using System.Linq;
using System.Net.Mail;
using System.Runtime.InteropServices;
using System.Text.RegularExpressions;
using Utilities.Diagnostic;

namespace Helper
{
    public class ToolHelper
    {
        public static void ClearDirectory(string directoryPath)
        {
            if (Directory.Exists(directoryPath))
            {
                Directory.Delete(directoryPath, true);
            }
            do
            {
                Directory.CreateDirectory(directoryPath);
            } while (!Directory.Exists(directoryPath));
        }

        public static List<DataShared.CBData> getMonthList()
        {
            var stName = new List<string>() { "Jan", "Feb", "Mac", "Apr", "May", "Jun", "Jul", "Aug", "Sep", "Oct", "Nov", "Dec" };
            var cbMList = new List<DataShared.CBData>();
            for (int i = 1; i <= 12; i++)
            {
                var cb = new DataShared.CBData(stName[i - 1], i.ToString());
                cbMList.Add(cb);
            }
            return cbMList;
        }

        public static void ObtainMonthList(int Year, out List<string> stMonthList, out List<DateTime> startDateList, out List<DateTime> endDateList)
        {
            stMonthList = new List<string>() { "Jan", "Feb", "Mac", "Apr", "May", "Jun", "Jul", "Aug", "Sep", "Oct", "Nov", "Dec" };
            startDateList = new List<DateTime>();
            endDateList = new List<DateTime>();
            for (int i = 1; i <= 12; i++)
            {
                startDateList.Add(new DateTime(Year, i, 1));
                endDateList.Add(new DateTime(Year, i, DateTime.DaysInMonth(Year, i)));
            }
        }

        public static void ObtainQuarterList(int Year, out List<string> stQuarterList, out List<DateTime> startDateList, out List<DateTime> endDateList)
        {
            stQuarterList = new List<string>() { "Q1", "Q2", "Q3", "Q4" };
            startDateList = new List<DateTime> { new DateTime(Year, 1, 1), new DateTime(Year, 4, 1), new DateTime(Year, 7, 1), new DateTime(Year, 10, 1) };
            endDateList = new List<DateTime> { new DateTime(Year, 3, DateTime.DaysInMonth(Year, 3)), new DateTime(Year, 6, DateTime.DaysInMonth(Year, 6)), new DateTime(Year, 9, DateTime.DaysInMonth(Year, 9)), new DateTime(Year, 12, DateTime.DaysInMonth(Year, 12)) };
        }

        public static List<Tuple<int, int>> ObtainYearMonthList(DateTime dtStart, DateTime dtEnd)
        {
            var xList = new List<Tuple<int, int>>();
            if (dtStart.Year == dtEnd.Year)
            {
                for (int i = dtStart.Month; i <= dtEnd.Month; i++)
                {
                    xList.Add(new Tuple<int, int>(dtStart.Year, i));
                }
            }
            else
            {
                for (int i = dtStart.Month; i <= 12; i++)
                {
                    xList.Add(new Tuple<int, int>(dtStart.Year, i));
                }
                for (int i = (dtStart.Year + 1); i < dtEnd.Year; i++)
                {
                    var year = i;
                    for (int j = 1; j <= 12; j++)
                    {
                        xList.Add(new Tuple<int, int>(year, j));
                    }
                }
                for (int i = 1; i <= dtEnd.Month; i++)
                {
                    xList.Add(new Tuple<int, int>(dtEnd.Year, i));
                }
            }
            return xList;
        }

        public static bool IsValidEmail(string email)
        {
            try
            {
                var addr = new System.Net.Mail.MailAddress(email);
                return addr.Address == email;
            }
            catch
            {
                return false;
            }
        }

        public static void IsValidEmail(string email, out string errorCode)
        {
            errorCode = "";
            if (!IsValidEmail(email))
            {
                errorCode = "err_email";
            }
        }

        public static bool FileInUsed(string stFilePath)
        {
            try
            {
                FileStream inUse = File.Open(stFilePath, FileMode.Open, FileAccess.Read, FileShare.None);
                inUse.Close();
                return false;
            }
            catch (Exception)
            {
                return true;
            }
        }

        public static void DirectoryCopy(string sourceDirName, string destDirName, bool copySubDirs)
        {
            // Get the subdirectories for the specified directory.
            DirectoryInfo dir = new DirectoryInfo(sourceDirName);
            if (!dir.Exists)
            {
                throw new DirectoryNotFoundException("Source directory does not exist or could not be found: " + sourceDirName);
            }
            DirectoryInfo[] dirs = dir.GetDirectories();

            // If the destination directory doesn't exist, create it.
            if (!Directory.Exists(destDirName))
            {
                Directory.CreateDirectory(destDirName);
            }

            // Get the files in the directory and copy them to the new location.
            FileInfo[] files = dir.GetFiles();
            foreach (FileInfo file in files)
            {
                string tempPath = Path.Combine(destDirName, file.Name);
                file.CopyTo(tempPath, true);
            }

            // If copying subdirectories, copy them and their contents to new location.
            if (copySubDirs)
            {
                foreach (DirectoryInfo subdir in dirs)
                {
                    string tempPath = Path.Combine(destDirName, subdir.Name);
                    DirectoryCopy(subdir.FullName, tempPath, copySubDirs);
                }
            }
        }

        public static Dictionary<string, string> mergeDic(List<Dictionary<string, string>> dicList)
        {
            Dictionary<string, string> dic1 = dicList[0];
            for (int i = 1; i < dicList.Count; i++)
            {
                dicList[i].ToList().ForEach(x => dic1.Add(x.Key, x.Value));
            }
            return dic1;
        }

        public static void ChangeFileExtenion(string stDir, string ext)
        {
            if (Directory.Exists(stDir))
            {
                var fileList = Directory.GetFiles(stDir).ToList();
                for (int i = 0; i < fileList.Count; i++)
                {
                    try
                    {
                        string stCurFile = fileList[i];
                        var path = Path.GetDirectoryName(stCurFile);
                        var extensionName = Path.GetExtension(stCurFile);
                        var fileName = Path.GetFileNameWithoutExtension(stCurFile);
                        string stNewFile = Path.ChangeExtension(stCurFile, ext);
                        var count = 0;
                        while (File.Exists(stNewFile))
                        {
                            count += 1;
                            stNewFile = Path.ChangeExtension(Path.Combine(path, fileName + "_" + count.ToString() + extensionName), ext);
                        }
                        File.Move(stCurFile, stNewFile);
                    }
                    catch (Exception e)
                    {
                        new ErrorLogger(e.ToString());
                    }
                }
            }
        }

        public static bool ImagesAreEqual(Bitmap img1, Bitmap img2)
        {
            if (img1.Width != img2.Width || img1.Height != img2.Height)
            {
                return false;
            }
            for (int i = 0; i < img1.Width; ++i)
            {
                for (int j = 0; j < img1.Height; ++j)
                {
                    string val1 = img1.GetPixel(i, j).ToString();
                    string val2 = img2.GetPixel(i, j).ToString();
                    if (val1 != val2)
                        return false;
                }
            }
            return true;
        }

        public static System.Collections.IEnumerable TupleToEnumerable(object tuple) =>
         tuple.GetType().GetProperties().Select(property => property.GetValue(tuple));

        public static bool IsValidPath(string path)
        {
            if (path == null)
            {
                return false;
            }

            if (path == "")
            {
                return false;
            }

            if (path.Length < 3)
            {
                return false;
            }

            Regex driveCheck = new Regex(@"^[a-zA-Z]:\\$");
            if (!driveCheck.IsMatch(path.Substring(0, 3))) return false;

            string strTheseAreInvalidFileNameChars = new string(System.IO.Path.GetInvalidPathChars());
            strTheseAreInvalidFileNameChars += @":/?*" + "\"";

            Regex containsABadCharacter = new Regex("[" + Regex.Escape(strTheseAreInvalidFileNameChars) + "]");
            if (containsABadCharacter.IsMatch(path.Substring(3, path.Length - 3)))
            {
                return false;
            }

            return true;
        }

        public static string ReplaceInvalidChars(string path)
        {
            return string.Join("_", path.Split(Path.GetInvalidFileNameChars()));
        }
    }
}
