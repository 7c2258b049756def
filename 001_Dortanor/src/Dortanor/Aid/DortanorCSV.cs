/*
 * Reads delimited text one line at a time, then one field at a time within the current line,
 * keeping only cursor state between calls. LoadResource or LoadData sets the text and resets the
 * line cursor. Each MoveNextLine cuts out the next line and resets the field cursor. Each Get call
 * then consumes exactly one field in order, and the list getters also split that field into items
 * on the array separator. Call order matters: Get calls read from whatever line MoveNextLine last
 * produced, and nothing rewinds a field once it has been consumed.
 */
using System.Collections.Generic;
using UnityEngine;

namespace Dortanor.Aid
{
    /// <summary>
    /// Dortanor CSV格式
    /// 行分割才用CR
    /// 内容分割采用英文逗号
    /// 数组采用英文分号
    /// TRUE=>2
    /// FALSE=>0
    /// </summary>
    public class DortanorCSV
    {
        #region 参数配置
        public const char CHAR_TAB = '\t';// 制表符
        /// <summary>
        /// After a line break is found, reading resumes two characters past it, so this tag is
        /// expected to be followed by one more break character, such as the newline in a CR+LF
        /// pair.
        /// </summary>
        private char tagLine = '\r';// 行分割符默认 \r
        private char tagContent = ',';// 内容分割符,默认采用英文, ; 该符号不可做内容分割符，内容分割统一采用英文,防止解析内容的多样性
        private char tagArr = ';';// 数组分割符
        /// <summary>
        /// A single-character field equal to this counts as false; any other non-empty field counts
        /// as true, e.g. "0" is false while "1" and "yes" are true.
        /// </summary>
        private char BLN_TAG = '0';// Bool标识
        /// <summary>
        /// 设置行分割符
        /// </summary>
        public void SetTagLine(char tag)
        {
            tagLine = tag;
        }
        /// <summary>
        /// 设置内容分割符
        /// </summary>
        public void SetTagContent(char tag)
        {
            tagContent = tag;
        }
        /// <summary>
        /// 设置数组分割符
        /// </summary>
        public void SetTagArray(char tag)
        {
            tagArr = tag;
        }
        #endregion

        #region 变量
        /// <summary>
        /// csv资源数据
        /// </summary>
        private string csvData = "";
        /// <summary>
        ///  csv开始位置
        /// </summary>
        private int csvIndex = 0;
        /// <summary>
        /// csv下一个需要分割的位置
        /// </summary>
        private int csvNextIndex = 0;
        /// <summary>
        /// csv分割后行数据
        /// </summary>
        private string lineData = "";
        /// <summary>
        /// 行分割开始位置
        /// </summary>
        private int lineIndex = 0;
        /// <summary>
        ///  下一个行分割的位置
        /// </summary>
        private int lineNextIndex = 0;
        /// <summary>
        /// 行包含内容列表
        /// </summary>
        private List<string> contentList = new List<string>();
        /// <summary>
        /// 分割后单个内容
        /// </summary>
        private string contentData = "";
        /// <summary>
        ///  单个内容分割开始位置
        /// </summary>
        private int contentIndex = 0;
        /// <summary>
        /// 下一个单个内容分割位置
        /// </summary>
        private int contentNextIndex = 0;
        #endregion

        #region 加载
        /// <summary>
        /// 加载Resource文件夹的数据
        /// </summary>
        public void LoadResource(string path)
        {
            // Resources.Load returns null when no TextAsset exists at the path, so that case is
            // logged and the previous data stays loaded.
            TextAsset obj = Resources.Load<TextAsset>(path);
            if (obj == null)
            {
                DortanorLog.Error("加载错误", path);
            }
            else
            {
                LoadData(obj.text);
            }
        }

        /// <summary>
        /// 加载文本
        /// </summary>
        public void LoadData(string data)
        {
            // Null or empty input is rejected before any field is touched, so whatever was loaded
            // before stays in place with its cursors unchanged.
            if (string.IsNullOrEmpty(data))
            {
                DortanorLog.Error("加载的内容为空");
                return;
            }
            // Both cursors go back to the start so the first MoveNextLine returns the first line
            // of the new text.
            csvIndex = 0;
            csvNextIndex = 0;
            csvData = data;
            lineData = "";
            lineIndex = 0;
            lineNextIndex = 0;
        }
        #endregion

        #region 行处理
        /// <summary>
        /// 跳转到下一行（跳过停止位置）
        /// </summary>
        public bool MoveNextLine()
        {
            if (csvData.Length == 0 || csvIndex >= csvData.Length)
            {
                if (lineData.Length > 0)
                    lineData = "";
                return false;
            }
            // Example: for "a,b;c\r\nd" the break is found at 5, giving the line "a,b;c", and
            // csvIndex becomes 7; the next call finds no break and takes "d" as the last line.
            csvNextIndex = csvData.IndexOf(tagLine, csvIndex);
            if (csvNextIndex < 0)
            {
                // With no break left, the rest of the text (one character or more) is the last line.
                if (csvData.Length < csvIndex + 1)
                {
                    if (lineData.Length > 0)
                        lineData = "";
                    return false;
                }
                csvNextIndex = (csvData.Length);
            }
            else if (csvNextIndex == csvIndex)
            {
                // A break at the cursor means an empty line; it is skipped by recursing, so
                // MoveNextLine never yields an empty line.
                csvIndex = csvNextIndex + 2;
                return MoveNextLine();
            }
            lineData = csvData.Substring(csvIndex, (csvNextIndex - csvIndex));
            // Skips the break plus the character after it; a lone CR followed directly by text
            // would lose that text's first character.
            csvIndex = csvNextIndex + 2;
            // Starting a new line resets the field cursor, so fields are always read from the
            // first column of the current line.
            contentData = "";
            lineIndex = 0;
            lineNextIndex = 0;
            return true;
        }

        /// <summary>
        /// 跳过若干行
        /// </summary>
        public void SkipLine(int line)
        {
            // Stops early and quietly if the text runs out before the requested count is reached.
            while (line-- > 0)
            {
                if (!MoveNextLine())
                {
                    return;
                }
            }
        }

        /// <summary>
        /// 获取当前行数据 注意第一行为0
        /// </summary>
        public string GetLine()
        {
            return lineData;
        }
        #endregion

        #region 内容处理
        /// <summary>
        /// 转到下一列
        /// </summary>
        public bool MoveNextContent()
        {
            // Returns false once the cursor passes the end, so a trailing empty field such as the
            // one after "a," is never produced.
            if (lineData.Length == 0 || lineIndex >= lineData.Length)
            {
                if (contentData.Length > 0)
                    contentData = "";
                return false;
            }
            // Example: in "a,b;c" the first call yields "a" and moves lineIndex to 2; the second
            // finds no comma and yields "b;c".
            lineNextIndex = lineData.IndexOf(tagContent, lineIndex);
            if (lineNextIndex < 0)
            {
                if (lineData.Length < lineIndex)
                {
                    if (contentData.Length > 0)
                        contentData = "";
                    return false;
                }
                lineNextIndex = lineData.Length;
            }
            contentData = lineData.Substring(lineIndex, lineNextIndex - lineIndex);
            // The +1 steps over the one-character separator, so a field between two adjacent
            // separators comes back as an empty string.
            lineIndex = lineNextIndex + 1;
            contentIndex = 0;
            contentNextIndex = 0;
            return true;
        }

        // 获取内容
        /// <summary>
        /// 获取字符串
        /// </summary>
        public string GetStr()
        {
            return MoveNextContent() ? contentData : "";
        }

        /// <summary>
        /// 获取Int型数据
        /// </summary>
        public int GetInt()
        {
            // int.Parse throws on an empty or non-numeric field; 0 is returned only when the line
            // has no fields left.
            return MoveNextContent() ? int.Parse(contentData) : 0;
        }

        /// <summary>
        /// 获取浮点数据
        /// </summary>
        public float GetFloat()
        {
            // float.Parse follows the current culture's decimal separator, and an empty field
            // throws here in the same way as GetInt.
            return MoveNextContent() ? float.Parse(contentData) : 0f;
        }

        /// <summary>
        /// 获取Bool数据
        /// </summary>
        public bool GetBln()
        {
            // Applies the same true/false rule described for BLN_TAG to the next field, and gives
            // false when the line has no fields left.
            return MoveNextContent() && (contentData.Length>1 || (contentData.Length == 1 && contentData[0] != BLN_TAG));
        }
        /// <summary>
        /// 判断内容
        /// </summary>
        bool MoveContent()
        {
            // Consumes one field and splits it on tagArr into contentList, which the list getters
            // then read from; the list is cleared first so items from an earlier field never leak
            // in.
            contentList.Clear();
            if (!MoveNextContent())
                return false;
            contentIndex = contentNextIndex = 0;
            contentIndex = 0;
            // Example: "b;c" yields "b" then "c". A trailing separator adds no empty item, but a
            // leading or doubled one does.
            while (contentIndex < contentData.Length)
            {
                contentNextIndex = contentData.IndexOf(tagArr, contentIndex);
                if (contentNextIndex < 0)
                    contentNextIndex = contentData.Length;
                contentList.Add(contentData.Substring(contentIndex, contentNextIndex - contentIndex));
                contentIndex = contentNextIndex + 1;
            }
            // An empty field, as in the middle of "a,,b", produces no items, so the list getters
            // return an empty array for it.
            if (contentList.Count == 0)
                return false;
            return true;
        }

        /// <summary>
        /// 获取字符串列表
        /// </summary>
        public string[] GetStrList()
        {
            if (MoveContent())
                return contentList.ToArray();
            return new string[0];
        }
        /// <summary>
        /// 获取Int列表
        /// </summary>
        public int[] GetIntList()
        {
            if (MoveContent())
            {
                int[] all = new int[contentList.Count];
                for (int i = 0; i < contentList.Count; i++)
                {
                    // Each item is parsed on its own, so one non-numeric item throws and the whole
                    // field is lost.
                    all[i] = int.Parse(contentList[i]);
                }
                return all;
            }
            return new int[0];
        }

        /// <summary>
        /// 获取浮点列表
        /// </summary>
        public float[] GetFloatList()
        {
            if (MoveContent())
            {
                float[] all = new float[contentList.Count];
                for (int i = 0; i < contentList.Count; i++)
                {
                    all[i] = float.Parse(contentList[i]);
                }
                return all;
            }
            return new float[0];
        }
        /// <summary>
        /// 获取Bool列表
        /// </summary>
        public bool[] GetBlnList()
        {
            if (MoveContent())
            {
                bool[] all = new bool[contentList.Count];
                for (int i = 0; i < contentList.Count; i++)
                {
                    // Each item uses the same true/false rule as GetBln.
                    all[i] = contentList[i].Length>1 || (contentList[i].Length == 1 && contentList[i][0] != BLN_TAG);
                }
                return all;
            }
            return new bool[0];
        }
        #endregion
    }
}
