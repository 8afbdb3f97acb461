/*
 * Keeps a static list of banned words read from XML and offers two checks on user text. One
 * reports whether the text contains any banned word. The other masks every occurrence with
 * asterisks and keeps the rest of the original characters.
 */
using UnityEngine;
using System.Collections.Generic;
using System.Xml;
public class UnsafeConfig
{
    public static readonly string urlKey = "UnsafeConfig";
    /// <summary>
    /// Each key and its value are the same word, so the dictionary works as a set.
    /// </summary>
    public static Dictionary<string, string> UnSafeTextDIC = new Dictionary<string, string>();

    public static void Parse(XmlNode node)
    {
        if (node != null)
        {
            // Only attributes named name are read, and their values hold words separated by '|'.
            foreach (XmlAttribute attribute in node.Attributes)
            {
                if (attribute.Name.Equals("name"))
                {
                    ParseOne(attribute.Value);
                }
            }
        }
    }


    private static void ParseOne(string text)
    {
        string[] strArray = text.Split(new char[] { '|' });
        int count = 0;
        foreach (var item in strArray)
        {
            if (!string.IsNullOrEmpty(item))
            {
                // Duplicates and empty pieces between separators are skipped.
                if (!UnSafeTextDIC.ContainsKey(item))
                {
                    UnSafeTextDIC.Add(item, item);
                }
                else
                {
                    count++;
                }
            }
        }
    }


    /// <summary>
    /// 判定输入字符串是否安全(安全返回true, 否则为false)
    /// </summary>
    /// <param name="text"></param>
    /// <returns></returns>
    public static bool CheckTextSafe(string text)
    {
        // A single pass removes every '|', so the loop body runs at most once and 'a|b' is checked
        // as 'ab'.
        while (!string.IsNullOrEmpty(text) && text.Contains("|"))
        {
            //先将"|"分隔符去掉了再进行比较
            char[] charArray = text.ToCharArray();
            List<char> charList = new List<char>();
            foreach (var ccc in charArray)
            {
                if (ccc != '|')
                {
                    charList.Add(ccc);
                }
            }

            text = new string(charList.ToArray());
        }

        if (!string.IsNullOrEmpty(text))
        {
            // The comparison here is case-sensitive against the text as given.
            if (UnSafeTextDIC.ContainsKey(text))
            {
                return false;
            }

            // Any banned word appearing anywhere in the text makes it unsafe, not only a match of
            // the whole text.
            foreach (var item in UnSafeTextDIC.Values)
            {
                if (text.Contains(item))
                {
                    return false;
                }
            }

            return true;
        }
        else
        {
            return true;
        }
    }


    /// <summary>
    /// 替换不安全的字符串
    /// </summary>
    /// <param name="text"></param>
    public static string ReplaceUnSafeText(string text)
    {
        if (string.IsNullOrEmpty(text))
        {
            return text;
        }
        //禁止用户设置的名字两边带'|'
        text = text.Trim(new char[] { '|' });

        text = text.Replace("|", string.Empty);

        if (!string.IsNullOrEmpty(text))
        {
            #region //字符串替换为*

            // Matching runs on a lower-cased copy, so only lower-case entries can match here.
            string textReplaceValue = text.ToLower();
            bool itemIsCaculate = false;
            if (UnSafeTextDIC.ContainsKey(textReplaceValue))
            {
                char[] itemResult = new char[textReplaceValue.Length];
                for (int index = 0; index < textReplaceValue.Length; index++)
                {
                    itemResult[index] = '*';
                }

                // On a whole-text match, the copy becomes all asterisks of the same length.
                textReplaceValue = textReplaceValue.Replace(textReplaceValue, new string(itemResult));
                itemIsCaculate = true;
            }
            foreach (var item in UnSafeTextDIC.Values)
            {
                if (textReplaceValue.Contains(item))
                {
                    char[] itemResult = new char[item.Length];
                    for (int index = 0; index < itemResult.Length; index++)
                    {
                        itemResult[index] = '*';
                    }

                    // Each later word is tested against the copy as already masked.
                    textReplaceValue = textReplaceValue.Replace(item, new string(itemResult));
                    itemIsCaculate = true;
                }
            }

            #endregion 

            //字符串替换结束后，将原字符串转换为对应编码的字符数组
            if (itemIsCaculate)
            {
                // Copies the asterisk positions back onto the original, so unmasked characters
                // keep their case. With the banned word bad, xBadY becomes x***Y.
                char[] startArray = text.ToCharArray();
                for (int index = 0; index < textReplaceValue.Length; index++)
                {
                    if (textReplaceValue[index].Equals('*'))
                    {
                        startArray[index] = '*';
                    }
                }

                text = new string(startArray);
            }
        }

        return text;
    }
}
