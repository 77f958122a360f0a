using System;
using System.Data;
using Helper;

namespace Example
{
    public class Program
    {
        /// <summary>
        /// list what a zip holds, and take one entry out into a folder
        /// </summary>
        public static int Main(string[] args)
        {
            if (args.Length != 1 && args.Length != 3)
            {
                Console.WriteLine("usage: Example.exe ZIP [ENTRY FOLDER]");
                return 1;
            }

            DataTable dt = ZipHelper.getFileDataTable(args[0]);
            foreach (DataRow dr in dt.Rows)
            {
                Console.WriteLine("{0}\t{1}\t{2}\t{3} KB", dr["Directory"], dr["File Name"], dr["Modified Date"], dr["File Size"]);
            }

            if (args.Length == 3)
            {
                // asks before it overwrites a file that is already there
                ZipHelper.ExtractFileEx(args[0], args[1], null, args[2], true);
            }
            return 0;
        }
    }
}
