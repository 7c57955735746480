/*
 * Awake loads every text asset under Resources/GameData as a table keyed by the asset's name. Each
 * asset is parsed as CSV, with the first line giving the column names. GetGameData parses a small
 * SQL-like query with one regex, keeps the rows whose column equals a string exactly, and
 * optionally sorts them on another column. The sort compares numerically where both values parse.
 * Every cell is kept as a string, so callers convert it themselves, for example with
 * Convert.ToSingle.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Text;
using System.Text.RegularExpressions;
using UnityEngine;

// the data tables: the CSV files of Resources/GameData, a row a Hashtable of column to value
public class GameData : SingletonMonoBehaviour<GameData> {
    /// <summary>
    /// The groups are: 1 the table, 2 the where column, 3 the value with optional single quotes
    /// stripped, 4 the orderby column. For example, "select * from message where id = '5'" gives
    /// message, id, 5, and group 4 does not succeed.
    /// </summary>
    private static readonly Regex _query = new Regex(@"^select \* from (\w+)(?: where (\w+) = '?([^']*?)'?)?(?: orderby (\w+))?$", RegexOptions.IgnoreCase);
    private Dictionary<string, List<Hashtable>> _tables = new Dictionary<string, List<Hashtable>>();

    protected override void Awake() {
        base.Awake();
        foreach (TextAsset asset in Resources.LoadAll<TextAsset>("GameData")) {
            // If two assets share a name, the later one replaces the earlier table.
            _tables[asset.name] = ReadTable(asset.text);
        }
    }

    // select * from T [where|WHERE col = value] [orderby col]
    public List<Hashtable> GetGameData(string query) {
        Match match = _query.Match(query.Trim());
        // A query the regex rejects leaves group 1 empty. Such a query, like an unknown table
        // name, makes this lookup throw KeyNotFoundException.
        IEnumerable<Hashtable> rows = _tables[match.Groups[1].Value];
        if (match.Groups[2].Success) {
            string column = match.Groups[2].Value;
            string value = match.Groups[3].Value;
            // Compares the query string to the stored string, so "5" matches "5" but not "05". A
            // column the row lacks gives null, which matches nothing.
            rows = rows.Where(row => value.Equals(row[column]));
        }
        if (match.Groups[4].Success) {
            string column = match.Groups[4].Value;
            // OrderBy is stable, so rows with equal keys keep their file order. An orderby column
            // the rows lack gives null, and ToString then throws.
            rows = rows.OrderBy(row => row[column].ToString(), Comparer<string>.Create(CompareValue));
        }
        // The deferred Where and OrderBy run here. The list is new, but its Hashtables are the
        // stored rows themselves.
        return rows.ToList();
    }

    // numbers by value, the rest as text
    private static int CompareValue(string a, string b) {
        double x, y;
        // Values compare as numbers only when both parse: "10" sorts after "9", although as text
        // "10" comes first. A pair like "10" and "a" falls back to ordinal text order.
        if (double.TryParse(a, NumberStyles.Float, CultureInfo.InvariantCulture, out x) && double.TryParse(b, NumberStyles.Float, CultureInfo.InvariantCulture, out y))
            return x.CompareTo(y);
        return string.CompareOrdinal(a, b);
    }

    private static List<Hashtable> ReadTable(string text) {
        List<Hashtable> rows = new List<Hashtable>();
        // Dropping CR makes CRLF files split exactly like LF ones. Because lines split on newline,
        // a quoted value cannot span lines.
        string[] lines = text.Replace("\r", string.Empty).Split('\n');
        List<string> columns = SplitLine(lines[0]);
        for (int i = 1; i < lines.Length; i++) {
            // Skips blank lines, such as the one a trailing newline leaves.
            if (lines[i].Trim().Length == 0)
                continue;
            List<string> values = SplitLine(lines[i]);
            Hashtable row = new Hashtable();
            for (int c = 0; c < columns.Count; c++) {
                // Short rows are padded with empty strings, and values beyond the header's columns
                // are dropped.
                row[columns[c]] = c < values.Count ? values[c] : string.Empty;
            }
            rows.Add(row);
        }
        return rows;
    }

    // commas split; a quoted value may hold commas and doubled quotes
    private static List<string> SplitLine(string line) {
        List<string> values = new List<string>();
        StringBuilder sb = new StringBuilder();
        bool quoted = false;
        for (int i = 0; i < line.Length; i++) {
            char ch = line[i];
            // Checked before the toggle: inside quotes, a doubled quote adds one literal quote and
            // skips its pair. So "a,""b""" reads as a,"b".
            if (ch == '"' && quoted && i + 1 < line.Length && line[i + 1] == '"') {
                sb.Append('"');
                i++;
            } else if (ch == '"') {
                quoted = !quoted;
            } else if (ch == ',' && !quoted) {
                values.Add(sb.ToString());
                sb.Length = 0;
            } else {
                sb.Append(ch);
            }
        }
        // The last value is added after the loop, so "a,b," yields three values, the last one
        // empty.
        values.Add(sb.ToString());
        return values;
    }
}
