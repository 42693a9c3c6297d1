using System;
using System.Globalization;
using System.Linq;
using UnityEngine;

/// <summary>
/// Reads the sheets of a book. The cloud can't be reached here, so a book is read from its file:
/// Resources/&lt;book&gt;/&lt;sheet&gt;.csv, fields named by the first row.
/// </summary>
public static class LANRIDORCloud
{
    /// <summary>
    /// The sheet's rows, or null when the book has no such sheet.
    /// </summary>
    public static T[] ReadSheet<T>(string book, string sheet) where T : new()
    {
        TextAsset file = Resources.Load<TextAsset>(book + "/" + sheet);
        if (file == null)
        {
            return null;
        }
        string[][] lines = file.text.Split('\n').Select(l => l.TrimEnd('\r')).Where(l => l.Length > 0)
            .Select(l => l.Split(',')).ToArray();
        return lines.Skip(1).Select(cells =>
        {
            T row = new T();
            for (int i = 0; i < cells.Length && i < lines[0].Length; i++)
            {
                var field = typeof(T).GetField(lines[0][i].Trim());
                if (field != null)
                {
                    field.SetValue(row, Convert.ChangeType(cells[i].Trim(), field.FieldType, CultureInfo.InvariantCulture));
                }
            }
            return row;
        }).ToArray();
    }
}
