using System;
using System.Collections.Generic;

namespace DataShared
{
    public class XMLHelper
    {
        /// <summary>
        /// start index of every occurrence of pattern in text
        /// </summary>
        public static List<int> FindPatternList(string stTxt, string stPattern)
        {
            var indexList = new List<int>();
            int index = stTxt.IndexOf(stPattern, StringComparison.Ordinal);
            while (index >= 0)
            {
                indexList.Add(index);
                index = stTxt.IndexOf(stPattern, index + stPattern.Length, StringComparison.Ordinal);
            }
            return indexList;
        }
    }
}
