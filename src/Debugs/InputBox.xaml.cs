/*
 * Shows a modal prompt with one text box and returns the entered text. Show builds the window and
 * runs ShowDialog, and the OK and Cancel handlers set DialogResult before closing it.
 */
using System.Reflection;
using System.Windows;

namespace RalnoBex.Debugs {
    public partial class InputBox : Window {
        private static readonly string APP_NAME = Assembly.GetExecutingAssembly().GetName().Name;

        public string Value { get { return value.Text; } }

        private InputBox(string message, string title, string placeholder) {
            InitializeComponent();

            prompt.Text = message;
            // An empty title falls back to the executing assembly's name.
            Title = title.Length > 0 ? title : APP_NAME;
            value.Text = placeholder;
            value.Focus();
            value.SelectAll();
        }

        public static string Show(string prompt, string title = "", string placeholder = "") {
            InputBox ib = new InputBox(prompt, title, placeholder);
            // Cancel, or closing the window, yields an empty string.
            if ((bool) !ib.ShowDialog()) {
                return "";
            }
            return ib.Value;
        }

        private void Ok_Click(object sender, RoutedEventArgs e) {
            DialogResult = true;
            Close();
        }

        private void Cancel_Click(object sender, RoutedEventArgs e) {
            DialogResult = false;
            Close();
        }
    }
}
