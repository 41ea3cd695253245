using System;
using System.IO;
using System.Linq;
using System.Windows.Forms;

internal sealed class QueryContainer
{
    public static class RecordQueries
    {
        internal sealed class QueryOptions
        {
            public bool Enabled;
            public int Priority;
            public string Label;
            public int Limit;
            public QueryOptions(bool enabled, int priority, string label, int limit)
            {
                Enabled = enabled;
                Priority = priority;
                Label = label;
                Limit = limit;
            }
        }

        private static readonly char[] Separators = { Path.DirectorySeparatorChar, Path.AltDirectorySeparatorChar };

        /// <summary>
        /// Adds a trailing path separator unless there is one; empty stays empty.
        /// </summary>
        public static string AddTrailingSeparator(string path)
        {
            if (string.IsNullOrEmpty(path) || path.IndexOfAny(Separators, path.Length - 1) >= 0)
            {
                return path;
            }
            return path + Path.DirectorySeparatorChar;
        }

        /// <summary>
        /// Takes one trailing path separator off.
        /// </summary>
        public static string RemoveTrailingSeparator(string path)
        {
            if (string.IsNullOrEmpty(path) || path.IndexOfAny(Separators, path.Length - 1) < 0)
            {
                return path;
            }
            return path.Substring(0, path.Length - 1);
        }

        /// <summary>
        /// The last path segment: "a/b/c" gives "c".
        /// </summary>
        public static string GetLastSegment(string path)
        {
            if (string.IsNullOrEmpty(path))
            {
                return path;
            }
            return path.Substring(path.LastIndexOfAny(Separators) + 1);
        }

        /// <summary>
        /// Applies a layout made by GetColumnLayout: each column as name, display index, width
        /// and visibility. Columns the layout does not name keep theirs.
        /// </summary>
        public static void ApplyColumnLayout(DataGridView grid, string layout)
        {
            foreach (string entry in (layout ?? string.Empty).Split(new[] { ';' }, StringSplitOptions.RemoveEmptyEntries))
            {
                string[] parts = entry.Split(',');
                DataGridViewColumn column = parts.Length == 4 ? grid.Columns[parts[0]] : null;
                if (column != null)
                {
                    column.DisplayIndex = Math.Min(int.Parse(parts[1]), grid.Columns.Count - 1);
                    column.Width = int.Parse(parts[2]);
                    column.Visible = bool.Parse(parts[3]);
                }
            }
        }

        public static string GetColumnLayout(DataGridView grid)
        {
            return string.Join(";", grid.Columns.Cast<DataGridViewColumn>().Select(column => string.Join(",", column.Name, column.DisplayIndex, column.Width, column.Visible)));
        }

        /// <summary>
        /// Moves Position to the first row whose column holds the value; false when none does.
        /// </summary>
        public static bool MoveToRow(BindingSource source, string column, object value)
        {
            int index = source.Find(column, value);
            if (index < 0)
            {
                return false;
            }
            source.Position = index;
            return true;
        }

        /// <summary>
        /// True when the file exists and another process holds it open.
        /// </summary>
        public static bool IsLocked(string path)
        {
            if (!File.Exists(path))
            {
                return false;
            }
            try
            {
                using (new FileStream(path, FileMode.Open, FileAccess.ReadWrite, FileShare.None))
                {
                    return false;
                }
            }
            catch (IOException)
            {
                return true;
            }
        }
    }
}
