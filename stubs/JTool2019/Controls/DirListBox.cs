// Stands in for the JTool2019 library: a list box of the folders in a folder.
using System;
using System.IO;
using System.Windows.Input;

namespace System.Windows.Controls
{
    public class DirListBox : ListBox
    {
        private const string PARENT = "..";
        private string _path;

        /// <summary>Raised when <see cref="Path"/> has changed.</summary>
        public event EventHandler PathChanged;

        public DirListBox()
        {
            MouseDoubleClick += DirListBox_MouseDoubleClick;
        }

        /// <summary>Lists the subfolders of the folder, and an entry for its parent; a missing or unreadable folder is not entered.</summary>
        public string Path
        {
            get { return _path; }
            set
            {
                if (!Directory.Exists(value))
                {
                    return;
                }
                string path = System.IO.Path.GetFullPath(value);
                string[] dirs;
                try
                {
                    dirs = Directory.GetDirectories(path);
                }
                catch (UnauthorizedAccessException)
                {
                    return;
                }
                _path = path;
                Items.Clear();
                if (Directory.GetParent(path) != null)
                {
                    Items.Add(PARENT);
                }
                foreach (string dir in dirs)
                {
                    Items.Add(System.IO.Path.GetFileName(dir));
                }
                PathChanged?.Invoke(this, EventArgs.Empty);
            }
        }

        private void DirListBox_MouseDoubleClick(object sender, MouseButtonEventArgs e)
        {
            if (SelectedItem is string name)
            {
                Path = name == PARENT ? Directory.GetParent(_path).FullName : System.IO.Path.Combine(_path, name);
            }
        }
    }
}
