// Stands in for the JTool2019 library: a combo box of the machine's drives.
using System;
using System.IO;
using System.Linq;

namespace System.Windows.Controls
{
    public class DriveComboBox : ComboBox
    {
        public DriveComboBox()
        {
            ItemsSource = DriveInfo.GetDrives().Where(d => d.IsReady).Select(d => d.Name).ToList();
        }

        /// <summary>The root of the chosen drive; set takes a drive or any path on it, and null leaves it as it is.</summary>
        public string Drive
        {
            get { return SelectedItem as string; }
            set
            {
                if (string.IsNullOrEmpty(value))
                {
                    return;
                }
                string root = Path.GetPathRoot(Path.GetFullPath(value));
                SelectedItem = Items.Cast<string>().FirstOrDefault(d => string.Equals(d, root, StringComparison.OrdinalIgnoreCase)) ?? SelectedItem;
            }
        }
    }
}
