using DataShared;
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text;
using Utilities.Diagnostic;

namespace Helper
{
    public class TextHelper
    {
        public static Dictionary<string, string> FindTagValueStream(Stream contentStream, bool removeUnusedCharacter = false)
        {
            var stFull = new StreamReader(contentStream, Encoding.UTF8).ReadToEnd(); // Save Content in string
            return FindTagValue(stFull, removeUnusedCharacter);
        }

        public static Dictionary<string, string> FindTagValueFilePath(string stFilePath, bool removeUnusedCharacter = false)
        {
            if (File.Exists(stFilePath))
            {
                string stFull = File.ReadAllText(stFilePath); // Save string
                return FindTagValue(stFull, removeUnusedCharacter);
            }
            else
            {
                return new Dictionary<string, string>();
            }
        }

        public static Dictionary<string, string> FindTagValue(string stFull, bool removeUnusedCharacter = false)
        {
            var keyValue = new Dictionary<string, string>();
            var stContent = stFull.Split('=').ToList(); // Split text by '='
            for (int i = 0; i < stContent.Count - 1; i++)
            {
                var stCurrentTxt = stContent[i];
                var stNextTxt = stContent[i + 1];
                if (stCurrentTxt.Contains('|') && stNextTxt.Contains('|'))
                {
                    var stKey = stCurrentTxt.Split('|').Last();
                    var stValue = "";
                    var valueList = stNextTxt.Split('|');
                    if (valueList.Length > 0)
                    {
                        if (valueList.Length == 1)
                        {
                            stValue = valueList[0];
                        }
                        else
                        {
                            var val = "|";
                            val += valueList.Last();
                            stValue = stNextTxt.Remove(stNextTxt.Length - val.Length, val.Length);
                        }
                    }
                    if (removeUnusedCharacter)
                    {
                        stKey = stKey.Replace("'", "");
                        stValue = stValue.Replace("'", "");
                    }
                    if (!keyValue.ContainsKey(stKey))
                    {
                        keyValue.Add(stKey, stValue);
                    }
                }
            }
            return keyValue;
        }

        public static List<string> FindTagConversion(string stFull)
        {
            var keyValue = new List<string>();
            if (stFull != "")
            {
                if (stFull.Contains('/'))
                {
                    keyValue = stFull.Split('/').ToList();
                }
                else
                {
                    keyValue.Add(stFull);
                }
            }
            return keyValue;
        }

        public static string getPrefix(string st)
        {
            string stPrefix = "";
            while (true)
            {
                if (int.TryParse(st, out int val))
                {
                    return stPrefix;
                }
                else
                {
                    stPrefix += st[0];
                    if (st.Length == 1)
                    {
                        return stPrefix;
                    }
                    else
                    {
                        st = st.Remove(0, 1);
                    }
                }
            }
        }

        public static double FindTotalTagValue(string stFull, string stTag, int decimals)
        {
            double dtotalValue = 0.0;
            var stContent = stFull.Split('|').ToList(); // Split text by '|'
            // filter list
            stContent = stContent.FindAll(obj => obj.StartsWith(stTag) && obj.Contains('='));
            for (int i = 0; i < stContent.Count; i++)
            {
                var curTxt = stContent[i];
                var stValue = curTxt.Split('=').Last();
                if (double.TryParse(stValue, out double Value))
                {
                    Value = Math.Round(Value, decimals); // because after this, apply param.decimal - round
                    dtotalValue += Value;
                }

            }
            return dtotalValue;
        }

        public static Dictionary<int, string> getSelectionDic(string list, string listDes)
        {
            var keyValue = new Dictionary<int, string>();
            var listIndex = convertStList(list);
            var listDesIndex = convertStList(listDes);
            if (listIndex.Count == listDesIndex.Count)
            {
                for (int i = 0; i < listIndex.Count; i++)
                {
                    if (int.TryParse(listIndex[i], out int Index))
                    {
                        keyValue.Add(Index, listDesIndex[i]);
                    }
                }
            }
            return keyValue;
        }

        public static List<string> convertStList(List<int> IList)
        {
            return IList.Select(obj => obj.ToString()).Select(obj => obj.Trim()).ToList();
        }

        public static List<string> convertStList(string list)
        {
            return list.Split(',').Select(obj => obj.Trim()).ToList(); // trim leading and trailling whitespaces
        }

        public static List<List<string>> convertStListEx(string list)
        {
            var keyValue = new List<List<string>>();
            var valueList = list.Split(new[] { "]," }, StringSplitOptions.RemoveEmptyEntries).ToList();
            for (int i = 0; i < valueList.Count; i++)
            {
                var value1 = valueList[i];
                var stList = convertStList(value1.Replace("[", "").Replace("]", "").Trim());
                keyValue.Add(stList);
            }
            return keyValue;
        }

        public static Dictionary<string, List<string>> GetKeyValues(string key, string values)
        {
            Dictionary<string, List<string>> dicInfo = new Dictionary<string, List<string>>();
            var listIndex = convertStList(key);
            var listValues = convertStListEx(values);
            if (listIndex.Count == listValues.Count)
            {
                for (int i = 0; i < listIndex.Count; i++)
                {
                    dicInfo.Add(listIndex[i], listValues[i]);
                }
            }
            return dicInfo;
        }

        public static string getDicTagString(Dictionary<string, string> dicInfo)
        {
            string stContent = "";
            foreach (var key in dicInfo.Keys)
            {
                string stValue = dicInfo[key];
                // adding "|" at begining
                if (stContent.Length > 0)
                {
                    if (stContent.Last() != '|')
                    {
                        stContent += "|";
                    }
                }
                else
                {
                    stContent += "|";
                }

                stContent += key + "=" + stValue + "|";
            }
            return stContent;
        }

        public static void generateTxtFile(string filePath, Dictionary<string, string> dicInfo)
        {
            try
            {
                if (File.Exists(filePath))
                {
                    File.Delete(filePath); // delete and recreate
                }
                string stContent = getDicTagString(dicInfo);
                using (var file = File.CreateText(filePath))
                {
                    file.WriteLine(stContent);
                }
            }
            catch (Exception e)
            {
                new ErrorLogger(e);
            }
        }

        public static bool HasSpecialChars(string yourString)
        {
            return yourString.Any(ch => !Char.IsLetterOrDigit(ch));
        }

        public static string ReplaceInvalidChars(string filename, string replaceC)
        {
            return string.Join(replaceC, filename.Split(Path.GetInvalidFileNameChars()));
        }

        public static Dictionary<string, string> GetInputDictionary(string inputFilePath, out string errorCode)
        {
            errorCode = "";
            Dictionary<string, string> dicValue = new Dictionary<string, string>();
            if (!ToolHelper.IsValidPath(inputFilePath))
            {
                errorCode = "err_invalidfilepath";
            }
            else
            {
                if (!File.Exists(inputFilePath))
                {
                    errorCode = "err_noinputfile";
                }
                else
                {
                    dicValue = GetInputDictionary(File.ReadAllLines(inputFilePath, Encoding.UTF8).ToList());
                }
            }
            if (errorCode != "")
            {
                new ErrorLogger(errorCode);
            }
            return dicValue;
        }

        public static Dictionary<string, string> GetInputDictionary(Stream fileStream)
        {
            var sr = new StreamReader(fileStream, Encoding.UTF8);
            List<string> lines = new List<string>();
            string st = string.Empty;
            while ((st = sr.ReadLine()) != null) { lines.Add(st); }
            return GetInputDictionary(lines);
        }

        public static Dictionary<string, string> GetInputDictionary(List<string> lines)
        {
            Dictionary<string, string> dicInput = new Dictionary<string, string>();
            foreach (var i in lines)
            {
                if ((i != "") && i.Contains('='))
                {
                    var list = i.Split('=').ToList();
                    if (list.Count >= 2)
                    {
                        var key = list[0].Trim();
                        list.RemoveAt(0);

                        var value = string.Join("=", list.ToArray());
                        if (value != "")
                        {
                            value = value.Trim();
                            if (!dicInput.ContainsKey(key))
                            {
                                dicInput.Add(key, value);
                            }
                            else
                            {
                                dicInput[key] = value;
                            }
                        }
                    }
                }
            }
            return dicInput;
        }

        public static Dictionary<string, string> GetValidDic(Dictionary<string, string> dicTagValue, List<string> stKeyList)
        {
            foreach (var key in stKeyList)
            {
                if (!dicTagValue.ContainsKey(key))
                {
                    return null;
                }
            }
            var dicInput = new Dictionary<string, string>();
            foreach (var key in stKeyList)
            {
                dicInput.Add(key, dicTagValue[key]);
            }
            return dicInput;
        }
        public static string GetContent(Dictionary<string, string> dic)
        {
            string stContent = "";
            foreach (var key in dic.Keys)
            {
                stContent += "|";
                stContent += key;
                stContent += "=";
                stContent += dic[key];
                if (key == dic.Keys.Last())
                {
                    stContent += "|";
                }
            }
            return stContent;
        }

        public static string TrimXMLFile(string stTxt)
        {
            string stoutputTxt = stTxt;
            string stToCompare = "<ParseFormats>";
            string stToCompareEnd = "</ParseFormats>";
            var indexList = XMLHelper.FindPatternList(stoutputTxt, stToCompare);
            var indexListEnd = XMLHelper.FindPatternList(stoutputTxt, stToCompareEnd);
            if (indexList.Count == indexListEnd.Count)
            {
                for (var i = indexList.Count - 1; i >= 0; i--)
                {
                    var start = indexList[i];
                    var count = indexListEnd[i] - start + stToCompareEnd.Length;
                    stoutputTxt = stoutputTxt.Remove(start, count);
                }
            }
            return stoutputTxt;
        }

        public static bool IsMultipartContentType(string contentType)
        {
            return !String.IsNullOrEmpty(contentType) && contentType.IndexOf("multipart/", StringComparison.OrdinalIgnoreCase) >= 0;
        }

        public static string ReplaceUnknownString_Folder(string str_input)
        {
            string[] unknown = { "/", "\\", "|", ":", "?", "\"", "*", "<", ">" };
            for (int i = 0; i < unknown.Length; i++)
            {
                str_input = str_input.Replace(unknown[i], "_"); // replace invalid chars
            }
            return str_input;
        }
    }
}
