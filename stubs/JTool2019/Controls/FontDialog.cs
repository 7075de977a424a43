// Stands in for the JTool2019 library: a dialog to choose a font among the installed families.
using System.Linq;
using System.Windows.Media;

namespace System.Windows.Controls
{
    /// <summary>Its font members hide the window's own, which keep the dialog's look.</summary>
    public class FontDialog : Window
    {
        private readonly ListBox _families = new ListBox { Height = 200 };
        private readonly ComboBox _styles = new ComboBox { ItemsSource = new[] { FontStyles.Normal, FontStyles.Italic, FontStyles.Oblique } };
        private readonly ComboBox _weights = new ComboBox
        {
            ItemsSource = new[] { FontWeights.Thin, FontWeights.ExtraLight, FontWeights.Light, FontWeights.Normal, FontWeights.Medium,
                                  FontWeights.SemiBold, FontWeights.Bold, FontWeights.ExtraBold, FontWeights.Black, FontWeights.ExtraBlack }
        };
        private readonly ComboBox _stretches = new ComboBox
        {
            ItemsSource = new[] { FontStretches.UltraCondensed, FontStretches.ExtraCondensed, FontStretches.Condensed, FontStretches.SemiCondensed, FontStretches.Normal,
                                  FontStretches.SemiExpanded, FontStretches.Expanded, FontStretches.ExtraExpanded, FontStretches.UltraExpanded }
        };
        private readonly TextBox _size = new TextBox { Tag = 12.0 };
        private readonly TextBlock _sample = new TextBlock { Text = "AaBbYyZz あア亜", Height = 80, Margin = new Thickness(0, 8, 0, 0) };

        public FontDialog()
        {
            _families.ItemsSource = Fonts.SystemFontFamilies.Select(f => f.Source).OrderBy(f => f).ToList();
            var panel = new StackPanel { Margin = new Thickness(10) };
            panel.Children.Add(_families);
            foreach (var (label, input) in new (string, Control)[] { ("Size", _size), ("Style", _styles), ("Weight", _weights), ("Stretch", _stretches) })
            {
                var row = new DockPanel { Margin = new Thickness(0, 4, 0, 0) };
                row.Children.Add(new TextBlock { Text = label, Width = 64 });
                row.Children.Add(input);
                panel.Children.Add(row);
            }
            panel.Children.Add(_sample);
            DialogLayout.Fill(this, "Font", 360, panel);
            _families.SelectionChanged += (s, e) => UpdateSample();
            _styles.SelectionChanged += (s, e) => UpdateSample();
            _weights.SelectionChanged += (s, e) => UpdateSample();
            _stretches.SelectionChanged += (s, e) => UpdateSample();
            _size.TextChanged += (s, e) => UpdateSample();
            FontStyle = FontStyles.Normal;
            FontWeight = FontWeights.Normal;
            FontStretch = FontStretches.Normal;
        }

        /// <summary>The family name.</summary>
        public string Font
        {
            get { return _families.SelectedItem as string ?? _families.Tag as string; }
            set { _families.Tag = value; _families.SelectedItem = _families.Items.Cast<string>().FirstOrDefault(f => string.Equals(f, value, StringComparison.OrdinalIgnoreCase)); _families.ScrollIntoView(_families.SelectedItem ?? ""); }
        }

        /// <summary>Keeps the last size given when the box holds no positive number.</summary>
        public new double FontSize
        {
            get { return double.TryParse(_size.Text, out double size) && size > 0 ? size : (double)_size.Tag; }
            set { _size.Tag = value; _size.Text = value.ToString(); }
        }

        public new FontStyle FontStyle
        {
            get { return (FontStyle)_styles.SelectedItem; }
            set { _styles.SelectedItem = value; }
        }

        public new FontWeight FontWeight
        {
            get { return (FontWeight)_weights.SelectedItem; }
            set { _weights.SelectedItem = value; }
        }

        public new FontStretch FontStretch
        {
            get { return (FontStretch)_stretches.SelectedItem; }
            set { _stretches.SelectedItem = value; }
        }

        private void UpdateSample()
        {
            if (Font != null) { _sample.FontFamily = new FontFamily(Font); }
            if (_styles.SelectedItem != null) { _sample.FontStyle = FontStyle; }
            if (_weights.SelectedItem != null) { _sample.FontWeight = FontWeight; }
            if (_stretches.SelectedItem != null) { _sample.FontStretch = FontStretch; }
            if (double.TryParse(_size.Text, out double size) && size > 0) { _sample.FontSize = size; }
        }
    }
}
