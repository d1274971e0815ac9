using System;
using System.Collections.Generic;
using System.Globalization;
using UnityEngine;

/// <summary>
/// A parsed text table: a header row of column names, then data rows, cells split by the
/// separator. Empty lines are skipped. A missing row, column or cell reads as string.Empty.
/// </summary>
public class CSVData
{
    private Dictionary<string, int> _columns = new Dictionary<string, int>();
    private List<string[]> _rows = new List<string[]>();

    public CSVData(string text, char separator = '\t')
    {
        if (text == null)
        {
            return;
        }
        bool header = true;
        foreach (string rawLine in text.Split('\n'))
        {
            string line = rawLine.TrimEnd('\r');
            if (line.Trim().Length == 0)
            {
                continue;
            }
            string[] cells = line.Split(separator);
            if (header)
            {
                for (int i = 0; i < cells.Length; i++)
                {
                    _columns[cells[i].Trim()] = i;
                }
                header = false;
            }
            else
            {
                _rows.Add(cells);
            }
        }
    }

    /// <summary>
    /// The number of data rows.
    /// </summary>
    public int Count
    {
        get { return _rows.Count; }
    }

    public string GetString(int row, string column)
    {
        int index;
        if (row < 0 || row >= _rows.Count || !_columns.TryGetValue(column, out index) || index >= _rows[row].Length)
        {
            return string.Empty;
        }
        return _rows[row][index];
    }

    /// <summary>
    /// 0 for an empty cell; a cell that is not a number is logged.
    /// </summary>
    public int GetInt(int row, string column)
    {
        return TryGetInt(row, column, 0, true);
    }

    /// <summary>
    /// true, false, 1 or 0, in any case; false for an empty cell.
    /// </summary>
    public bool GetBool(int row, string column)
    {
        string value = GetString(row, column).Trim();
        if (value == "1" || value.Equals("true", StringComparison.OrdinalIgnoreCase))
        {
            return true;
        }
        if (value.Length > 0 && value != "0" && !value.Equals("false", StringComparison.OrdinalIgnoreCase))
        {
            Debug.LogWarning("CSVData: not a bool in column " + column + ", row " + row + ": " + value);
        }
        return false;
    }

    /// <summary>
    /// A comma-separated cell, its items trimmed; empty items are dropped.
    /// </summary>
    public List<string> GetList(int row, string column)
    {
        List<string> list = new List<string>();
        foreach (string item in GetString(row, column).Split(','))
        {
            if (item.Trim() != string.Empty)
            {
                list.Add(item.Trim());
            }
        }
        return list;
    }

    public int TryGetInt(int row, string column, int defaultValue)
    {
        return TryGetInt(row, column, defaultValue, false);
    }

    public float TryGetFloat(int row, string column, float defaultValue)
    {
        float result;
        if (float.TryParse(GetString(row, column), NumberStyles.Float, CultureInfo.InvariantCulture, out result))
        {
            return result;
        }
        return defaultValue;
    }

    private int TryGetInt(int row, string column, int defaultValue, bool warn)
    {
        string value = GetString(row, column);
        int result;
        if (int.TryParse(value, NumberStyles.Integer, CultureInfo.InvariantCulture, out result))
        {
            return result;
        }
        if (warn && value.Trim().Length > 0)
        {
            Debug.LogWarning("CSVData: not an int in column " + column + ", row " + row + ": " + value);
        }
        return defaultValue;
    }
}
