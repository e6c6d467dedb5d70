/*
 * Turns a CSV text asset from Resources into an array of objects, one per data row, by matching
 * header names to public field names through reflection. Rows are split on CRLF with empty lines
 * dropped, and the first row is the header. Each matched cell is unescaped and parsed as string,
 * int or float.
 */
using System.Collections.Generic;
using System.Text.RegularExpressions;
using System.Linq;
using UnityEngine;
using System;
using System.Reflection;

public class ExcelData {
    /// <summary>
    /// Splits on commas followed by an even number of double quotes, so commas inside quoted cells
    /// stay in the cell; e.g. a,"b,c",d gives three cells.
    /// </summary>
    static Regex rexCsvSplitter = new Regex(@",(?=(?:[^""]*""[^""]*"")*(?![^""]*""))");
    public static T[] ReadCSV<T>(string path) where T : new()
    {
        // 切割每行内容
        string[] rows = Resources.Load(path, typeof(TextAsset)) is TextAsset fileData ?
            Regex.Split(fileData.text, "\r\n")
            .Where(it => it.Length > 0)
            .ToArray()
            : null;
        // 切割标头内容
        string[] header = rows[0].Split(',');
        Dictionary<string, int> headerDic = new Dictionary<string, int>();
        for (int i = 0; i < header.Length; i++)
        {
            //这里本来是要判定重复性
            //但是因为csv的读取会失败的缘故
            //所以不判定了
            headerDic.Add(header[i], i);
        }

        // Array length is the row count minus the header; e.g. 11 non-empty lines give 10 items.
        T[] list = new T[rows.Length - 1];
        // 对每行进行切割
        for (int i = 1; i < rows.Length; i++)
        {
            //分割每一行 数据
            string[] col = rexCsvSplitter.Split(rows[i]);
            T data = new T();
            // 依据反射获取field
            var fields = typeof(T).GetFields();
            // Fields with no matching header column keep their default values.
            foreach (var field in fields)
            {
                // 从字段名称能找到匹配的列
                if (!headerDic.ContainsKey(field.Name)) continue;

                string value = Csv.Unescape(col[headerDic[field.Name]]);
                try
                {
                    // 初始化对应字段类型的值
                    if (field.FieldType == typeof(string))
                    {
                        field.SetValue(data, value);
                    }
                    else if (field.FieldType == typeof(int))
                    {
                        field.SetValue(data, int.Parse(value));
                    }
                    else if (field.FieldType == typeof(float))
                    {
                        // Invariant culture makes "1.5" parse the same on devices whose locale
                        // uses a decimal comma.
                        field.SetValue(data, float.Parse(value, System.Globalization.CultureInfo.InvariantCulture));
                    }
                    else
                    {
                        Debug.LogError(string.Format("typeof(T) = {0}, field.FieldType = {1} not define", typeof(T), field.FieldType));
                    }
                }
                catch (Exception e)
                {
                    Debug.LogError("解析csv字段异常===>" + "field=" + field.Name + " fieldType=" + field.FieldType + " value=" + value);
                    Debug.LogError(e);
                }

            }
            list[i - 1] = data;

        }

        return list;
    }
}
