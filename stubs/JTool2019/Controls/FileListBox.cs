// Stands in for the JTool2019 library: a list box of the file names in a folder that match a pattern.
using System;
using System.IO;
using System.Linq;
using System.Text.RegularExpressions;

namespace System.Windows.Controls
{
    public class FileListBox : ListBox
    {
        private string _path;
        private string _pattern = "*";

        /// <summary>The folder whose files are listed.</summary>
        public string Path
        {
            get { return _path; }
            set { _path = value; Refresh(); }
        }

        /// <summary>Wildcard patterns such as "*.mid;*.mp3", joined by ';'.</summary>
        public string Pattern
        {
            get { return _pattern; }
            set { _pattern = value; Refresh(); }
        }

        private void Refresh()
        {
            Items.Clear();
            if (!Directory.Exists(_path))
            {
                return;
            }
            Regex[] patterns = (_pattern ?? "*").Split(new[] { ';' }, StringSplitOptions.RemoveEmptyEntries)
                .Select(p => new Regex("^" + Regex.Escape(p.Trim()).Replace(@"\*", ".*").Replace(@"\?", ".") + "$", RegexOptions.IgnoreCase))
                .ToArray();
            foreach (string name in Directory.GetFiles(_path).Select(System.IO.Path.GetFileName).OrderBy(n => n, StringComparer.OrdinalIgnoreCase))
            {
                if (patterns.Any(p => p.IsMatch(name)))
                {
                    Items.Add(name);
                }
            }
        }
    }
}
