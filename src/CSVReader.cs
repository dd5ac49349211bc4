/*
 * Turns CSV text into a string grid indexed [column, row] and sized by the widest line, so cells
 * past the end of a short line stay null.
 */
using UnityEngine;
using System.Linq;
using System.Text.RegularExpressions;

public class CSVReader
{
    public static string[,] SplitCsvGrid(string csvText)
    {
        string[] lines = Regex.Split(csvText, System.Environment.NewLine);
        int maxElements = 0;

        for (int i = 0; i < lines.Length; i++)
        {
            string[] row = SplitCsvLine(lines[i]);

            maxElements = Mathf.Max(maxElements, row.Length);
        }

        // The extra row beyond lines.Length is never filled.
        string[,] outputGrid = new string[maxElements, lines.Length + 1];


        for (int i = 0; i < lines.Length; i++)
        {
            string[] row = SplitCsvLine(lines[i]);
            for (int j = 0; j < row.Length; j++)
            {
                outputGrid[j, i] = row[j];
                outputGrid[j, i] = outputGrid[j, i].Replace("\"\"", "\"");
            }
        }

        return outputGrid;
    }

    public static string[] SplitCsvLine(string line)
    {
        // Each match is one of three things: an empty field before a comma, a quoted field without
        // its quotes, or an unquoted run. Under ExplicitCapture, the named group x is Groups[1].
        return (from System.Text.RegularExpressions.Match m in System.Text.RegularExpressions.Regex.Matches(line,
        @"(((?<x>(?=[,\r\n]+))|""(?<x>([^""]|"""")+)""|(?<x>[^,\r\n]+)),?)",
        System.Text.RegularExpressions.RegexOptions.ExplicitCapture)
                select m.Groups[1].Value).ToArray();
    }
}
