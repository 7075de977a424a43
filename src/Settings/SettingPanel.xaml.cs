/*
 * Backs a WPF settings panel. It loads a Setting object from a file in the working directory, or
 * else from the user's application-data folder, copies its values into the controls, and writes
 * user changes back into that same object. Changes that other parts of the program must act on are
 * sent out through the Requiring* events. Style changes go to a StyleManager built over
 * Setting.Style. The host must call LoadSetting after construction and before any handler runs,
 * because every handler reads Setting, which stays null until then; INIT_UI keeps value and
 * selection events raised during construction away from the settings.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Security.Principal;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;

namespace RalnoBex.Settings
{
    public partial class SettingPanel : UserControl
    {
        /// <summary>
        /// Relative, so it resolves against the current working directory. This is the portable
        /// location: LoadSetting checks it first, and SaveSetting writes it when
        /// Setting.General.Portable is true.
        /// </summary>
        private const string SETTING_FILE = "EvteRix.jcfg";

        /// <summary>
        /// Where the settings are kept when portable mode is off: the user's application-data
        /// folder, under EvteRix.
        /// </summary>
        private static readonly string USER_SETTING_FILE = Path.Combine(
            Environment.GetFolderPath(Environment.SpecialFolder.ApplicationData), "EvteRix", SETTING_FILE);

        /// <summary>
        /// Relative like SETTING_FILE; what Console.WriteLine writes goes here while the debug log
        /// is on.
        /// </summary>
        private const string LOG_FILE = "EvteRix.log";

        /// <summary>
        /// The writer that Console output currently goes to while the debug log is on; null while
        /// it is off. ApplyOutputLog replaces it and disposes the previous one.
        /// </summary>
        private StreamWriter _log;

        /// <summary>
        /// False until the constructor's last step, so the SelectionChanged and ValueChanged events
        /// raised while InitializeComponent and InitializeLanguageAndIconSet set up the controls
        /// are ignored by the handlers that check it. After construction it stays true.
        /// </summary>
        private readonly bool INIT_UI;

        /// <summary>
        /// The twelve Manual-style palette buttons. GetStyleSetting pairs them by index with its
        /// colour array, so this order must match that array: the text row first, then the low,
        /// middle and high rows, each in primary, secondary, decorative order.
        /// </summary>
        private readonly List<Button> MANUAL_COLOR_BTNS;



        /// <summary>
        /// Builds the controls and the lists only; Setting and StyleManager stay null until
        /// LoadSetting is called.
        /// </summary>
        public SettingPanel()
        {
            this.InitializeComponent();

            // Fills the language and icon lists before INIT_UI is set, so any selection event this
            // causes is skipped.
            this.InitializeLanguageAndIconSet();

            MANUAL_COLOR_BTNS = new List<Button>()
            {
                primaryText, secondaryText, decorativeText,
                primaryLow, secondaryLow, decorativeLow,
                primaryMiddle, secondaryMiddle, decorativeMiddle,
                primaryHigh, secondaryHigh, decorativeHigh,
            };

            INIT_UI = true;
        }

        /// <summary>
        /// Collects candidate names from two sources and splits them by prefix. Names starting with
        /// "Language." go to the language list with that 9-character prefix removed, and names
        /// starting with "IconSet." go to the icon list with its 8-character prefix removed. For
        /// example, a file named Language.Foo.xaml adds "Foo" to the language list. Sorting on the
        /// full name gives the same order as sorting on the suffix, because every name in a list
        /// shares its prefix. Distinct drops a name that turns up both as a resource and as a file.
        /// </summary>
        private void InitializeLanguageAndIconSet()
        {
            var items = new List<string>();
            var res = Application.Current.Resources;
            // Keeps only application resource keys whose value is a ResourceDictionary.
            items.AddRange(res.Keys.Cast<string>().Where(k => res[k] is ResourceDictionary));
            // Adds the base names of *.xaml files in the current working directory, not
            // necessarily the program's own folder.
            items.AddRange(Directory.GetFiles(".", "*.xaml").Select(f => Path.GetFileNameWithoutExtension(f)));

            language.ItemsSource = items
                .Where(k => k.StartsWith("Language."))
                .OrderBy(k => k)
                .Select(k => k.Substring(9))
                .Distinct();
            icon.ItemsSource = items
                .Where(k => k.StartsWith("IconSet."))
                .OrderBy(k => k)
                .Select(k => k.Substring(8))
                .Distinct();
        }

        /// <summary>
        /// The one settings object that every Get*, Set* and handler method reads and writes;
        /// LoadSetting replaces it.
        /// </summary>
        public Setting Setting { get; private set; }

        public StyleManager StyleManager { get; private set; }

        /// <summary>
        /// Tries the portable file in the working directory first, then the file in application
        /// data, and creates a new Setting when both loads return null. It then builds a
        /// StyleManager over the loaded style, copies all values into the controls, and points
        /// Console output to match the debug-log choice. Calling it again replaces both Setting and
        /// StyleManager with new objects.
        /// </summary>
        public void LoadSetting()
        {
            Setting = Setting.LoadFromFile(SETTING_FILE) ?? Setting.LoadFromFile(USER_SETTING_FILE);
            if (Setting == null)
                Setting = new Setting();
            StyleManager = new StyleManager(Setting.Style);

            // Runs after INIT_UI is true. Setting a slider value or a list selection here can
            // therefore fire its handler, which writes that value back and raises its event.
            this.ApplySettingToUI();
            // Applies the stored debug-log choice. When the log is off, this still installs a new
            // standard-output writer for Console.
            this.ApplyOutputLog(this.Setting.General.OutputLog);
        }

        /// <summary>
        /// The Portable flag chooses the target: the relative file in the working directory, or the
        /// file under application data.
        /// </summary>
        public void SaveSetting()
        {
            string file = Setting.General.Portable ? SETTING_FILE : USER_SETTING_FILE;
            // CreateDirectory builds the EvteRix folder if it is missing and does nothing if it
            // already exists. GetFullPath is needed because the bare relative name has no
            // directory part, and an empty directory name would not be accepted.
            Directory.CreateDirectory(Path.GetDirectoryName(Path.GetFullPath(file)));
            Setting.SaveToFile(file, Setting);
        }

        /// <summary>
        /// Needs Setting to be loaded. Some steps also notify the host: a language or icon
        /// selection that actually changes fires its handler, and the playback speed is always
        /// sent.
        /// </summary>
        public void ApplySettingToUI()
        {
            this.GetLanguageSetting();
            this.GetIconSetting();

            this.GetPortableSetting();

            this.GetRememberWindowSetting();
            this.GetMinimizeTraySetting();
            this.GetOutputLogSetting();
            this.GetIgnoreErrorSetting();

            this.GetPlaybackSpeedSetting();
            this.GetRememberPlaylistSetting();
            this.GetRememberPathSetting();
            this.GetRememberPlayModeSetting();
            this.GetFileListFilterSetting();

            this.GetLoadLyricSetting();
            this.GetLyricOpacitySetting();
            this.GetLyricColorSetting();
            this.GetLyricFontSetting();
            this.GetRubySizeSetting();
            this.GetStrokeSizeSetting();
            this.GetRubyOffsetSetting();

            this.GetBrightnessStyle();
            this.GetBlackAndWhiteTextSetting();
            this.GetStyleSetting();
        }



        /// <summary>
        /// Carries the chosen language name without its "Language." prefix.
        /// </summary>
        public event EventHandler<EventArgs<string>> RequiringUpdateLanguage;

        protected void OnRequiringUpdateLanguage(EventArgs<string> e)
        {
            this.RequiringUpdateLanguage?.Invoke(this, e);
        }

        /// <summary>
        /// The selected item is already a name with its prefix removed. It is stored first and then
        /// sent out as the event's data.
        /// </summary>
        private void Language_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            if (!INIT_UI)
                return;

            this.SetLanguageSetting(language.SelectedItem.ToString());
            this.OnRequiringUpdateLanguage(new EventArgs<string>(Setting.General.Language));
        }

        private void SetLanguageSetting(string lang)
        {
            this.Setting.General.Language = lang;
        }

        /// <summary>
        /// If the stored name is not in the list, the first entry is selected instead. Because
        /// INIT_UI is already true, that selection change (if the selection actually changes)
        /// overwrites Setting.General.Language. For example, stored "Foo" with the list "Bar",
        /// "Baz" selects "Bar", and the setting becomes "Bar".
        /// </summary>
        private void GetLanguageSetting()
        {
            if (language.Items.Contains(Setting.General.Language))
                language.SelectedItem = Setting.General.Language;
            else
                language.SelectedIndex = 0;
        }

        /// <summary>
        /// Carries the chosen icon set name without its "IconSet." prefix.
        /// </summary>
        public event EventHandler<EventArgs<string>> RequiringUpdateIconSet;

        protected void OnRequiringUpdateIconSet(EventArgs<string> e)
        {
            this.RequiringUpdateIconSet?.Invoke(this, e);
        }

        private void Icon_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            if (!INIT_UI)
                return;

            this.SetIconSetting(icon.SelectedItem.ToString());
            this.OnRequiringUpdateIconSet(new EventArgs<string>(Setting.General.Icon));
        }

        private void SetIconSetting(string icon)
        {
            this.Setting.General.Icon = icon;
        }

        /// <summary>
        /// Uses the same fallback as GetLanguageSetting: an unknown name selects the first icon
        /// set, which the selection handler then stores.
        /// </summary>
        private void GetIconSetting()
        {
            if (icon.Items.Contains(Setting.General.Icon))
                icon.SelectedItem = Setting.General.Icon;
            else
                icon.SelectedIndex = 0;
        }



        /// <summary>
        /// Stores the radio choice and immediately moves the settings file to the matching
        /// location.
        /// </summary>
        private void Portable_Click(object sender, RoutedEventArgs e)
        {
            this.SetPortableSetting();
            this.ApplyPortable(this.Setting.General.Portable);
        }

        private void SetPortableSetting()
        {
            // Only portableOn is read. Any other state, including a null IsChecked, means not
            // portable.
            Setting.General.Portable = portableOn.IsChecked.GetValueOrDefault();
        }

        private void GetPortableSetting()
        {
            if (this.Setting.General.Portable)
                portableOn.IsChecked = true;
            else
                portableOff.IsChecked = true;
        }

        /// <summary>
        /// Saves to the place the mode names and removes the file at the other one.
        /// </summary>
        private void ApplyPortable(bool portable)
        {
            // Saving comes first so the settings exist at the new location before the old file is
            // deleted.
            this.SaveSetting();
            // For example, portable true saves to the working-directory file and deletes the
            // application-data file; false does the reverse.
            string old = portable ? USER_SETTING_FILE : SETTING_FILE;
            if (File.Exists(old))
                File.Delete(old);
        }



        /// <summary>
        /// The four window options map onto two flags. SetRememberWindowSetting takes position
        /// first, then size.
        /// </summary>
        private void RememberWindowBoth_Click(object sender, RoutedEventArgs e)
        {
            this.SetRememberWindowSetting(true, true);
        }

        private void RememberWindowSize_Click(object sender, RoutedEventArgs e)
        {
            // Size only, so this passes position false and size true.
            this.SetRememberWindowSetting(false, true);
        }

        private void RememberWindowPosition_Click(object sender, RoutedEventArgs e)
        {
            this.SetRememberWindowSetting(true, false);
        }

        private void RememberWindowNone_Click(object sender, RoutedEventArgs e)
        {
            this.SetRememberWindowSetting(false, false);
        }

        private void SetRememberWindowSetting(bool pos, bool size)
        {
            this.Setting.General.RememberWindowPosition = pos;
            this.Setting.General.RememberWindowSize = size;
        }

        /// <summary>
        /// Rebuilds the radio choice from both flags: size and position give Both, size alone gives
        /// Size, position alone gives Position, and neither gives None.
        /// </summary>
        private void GetRememberWindowSetting()
        {
            if (this.Setting.General.RememberWindowSize)
            {
                if (this.Setting.General.RememberWindowPosition)
                    rememberWindowBoth.IsChecked = true;
                else
                    rememberWindowSize.IsChecked = true;
            }
            else
            {
                if (this.Setting.General.RememberWindowPosition)
                    rememberWindowPosition.IsChecked = true;
                else
                    rememberWindowNone.IsChecked = true;
            }
        }



        /// <summary>
        /// Carries the pair (min, close) taken from the tray radios. In this panel it is raised
        /// only from MinimizeTray_Click.
        /// </summary>
        public event EventHandler<EventArgs<(bool min, bool close)>> RequiringUpdateTraySetting;

        protected void OnRequiringUpdateTraySetting(EventArgs<(bool min, bool close)> e)
        {
            this.RequiringUpdateTraySetting?.Invoke(this, e);
        }

        /// <summary>
        /// One handler serves all three tray radios. Each flag is true only when its own radio is
        /// checked, so the third choice gives (false, false).
        /// </summary>
        private void MinimizeTray_Click(object sender, RoutedEventArgs e)
        {
            this.SetMinimizeTraySetting(
                trayMinimize.IsChecked.GetValueOrDefault(),
                trayClose.IsChecked.GetValueOrDefault());
            this.ApplyMinimizeTraySetting();
        }

        private void SetMinimizeTraySetting(bool min, bool close)
        {
            this.Setting.General.MinimizeToTray = min;
            this.Setting.General.CloseToTray = close;
        }

        /// <summary>
        /// If both flags are true, MinimizeToTray takes precedence and the close option is not
        /// shown.
        /// </summary>
        private void GetMinimizeTraySetting()
        {
            if (this.Setting.General.MinimizeToTray)
                trayMinimize.IsChecked = true;
            else if (this.Setting.General.CloseToTray)
                trayClose.IsChecked = true;
            else
                trayNone.IsChecked = true;
        }

        private void ApplyMinimizeTraySetting()
        {
            this.OnRequiringUpdateTraySetting(new EventArgs<(bool min, bool close)>(
                (this.Setting.General.MinimizeToTray, this.Setting.General.CloseToTray)));
        }



        /// <summary>
        /// Stores the flag and switches Console output at once, so logging starts or stops without
        /// a restart.
        /// </summary>
        private void DebugLog_Click(object sender, RoutedEventArgs e)
        {
            this.SetOutputLogSetting();
            this.ApplyOutputLog(this.Setting.General.OutputLog);
        }

        private void SetOutputLogSetting()
        {
            this.Setting.General.OutputLog = debugLog.IsChecked.GetValueOrDefault();
        }

        private void GetOutputLogSetting()
        {
            if (this.Setting.General.OutputLog)
                debugLog.IsChecked = true;
            else
                debugNone.IsChecked = true;
        }

        /// <summary>
        /// On: Console output is appended to LOG_FILE. Off: it goes to the standard output again.
        /// </summary>
        private void ApplyOutputLog(bool enable)
        {
            // The new writer is created and installed before the old one is disposed, so Console
            // is not left pointing at a closed writer.
            var old = _log;
            // Opens LOG_FILE in append mode, so lines from earlier runs are kept. AutoFlush writes
            // out each Console call immediately.
            _log = enable ? new StreamWriter(LOG_FILE, true) { AutoFlush = true } : null;
            // With logging off, a new writer over standard output is installed, because the old
            // target may be the log file that is about to be closed.
            Console.SetOut(_log ?? new StreamWriter(Console.OpenStandardOutput()) { AutoFlush = true });
            old?.Dispose();
        }

        /// <summary>
        /// Only makes the about element visible.
        /// </summary>
        private void About_Click(object sender, RoutedEventArgs e)
        {
            about.Visibility = Visibility.Visible;
        }

        /// <summary>
        /// Passes a fixed web address to Process.Start.
        /// </summary>
        private void Website_Click(object sender, RoutedEventArgs e)
        {
            Process.Start("https://studio.example/software/ralnobex");
        }



        /// <summary>
        /// Carries the combined MediaTypeFilter flags built from the file-type checkboxes.
        /// </summary>
        public event EventHandler<EventArgs<MediaTypeFilter>> RequiringUpdateFileFilter;

        protected void OnRequiringUpdateFileFilter(EventArgs<MediaTypeFilter> e)
        {
            this.RequiringUpdateFileFilter?.Invoke(this, e);
        }

        /// <summary>
        /// Carries the slider's speed. It is raised on user change and also by
        /// GetPlaybackSpeedSetting during load.
        /// </summary>
        public event EventHandler<EventArgs<double>> RequiringUpdatePlaybackSpeed;

        protected void OnRequiringUpdatePlaybackSpeed(EventArgs<double> e)
        {
            this.RequiringUpdatePlaybackSpeed?.Invoke(this, e);
        }

        /// <summary>
        /// Only stores the choice; no event is raised.
        /// </summary>
        private void IgnoreError_Click(object sender, RoutedEventArgs e)
        {
            this.SetIgnoreErrorSetting();
        }

        private void SetIgnoreErrorSetting()
        {
            Setting.Playback.IgnoreBadMedia = errorIgnore.IsChecked.GetValueOrDefault();
        }

        private void GetIgnoreErrorSetting()
        {
            if (Setting.Playback.IgnoreBadMedia)
                errorIgnore.IsChecked = true;
            else
                errorStop.IsChecked = true;
        }

        /// <summary>
        /// The guard keeps the slider's initial value, set during construction, from being written
        /// into a Setting that is still null.
        /// </summary>
        private void PlaybackSpeed_ValueChanged(object sender, RoutedPropertyChangedEventArgs<double> e)
        {
            if (!INIT_UI)
                return;

            this.SetPlaybackSpeedSetting(e.NewValue);
            this.OnRequiringUpdatePlaybackSpeed(new EventArgs<double>(e.NewValue));
        }

        private void SetPlaybackSpeedSetting(double speed)
        {
            Setting.Playback.PlaybackSpeed = speed;
        }

        /// <summary>
        /// Moves the slider to the stored speed and sends it to the host so playback starts at the
        /// saved rate.
        /// </summary>
        private void GetPlaybackSpeedSetting()
        {
            // ValueChanged fires only when the value differs. The explicit raise below makes sure
            // the host receives the speed even when the slider already sits at it; when the value
            // does differ, the host receives it twice.
            playbackSpeed.Value = this.Setting.Playback.PlaybackSpeed;
            this.OnRequiringUpdatePlaybackSpeed(new EventArgs<double>(this.Setting.Playback.PlaybackSpeed));
        }

        /// <summary>
        /// Auto keeps both the saved and the unsaved lists. No choice keeps the unsaved list alone.
        /// </summary>
        private void RememberPlaylistAuto_Click(object sender, RoutedEventArgs e)
        {
            this.SetRememberPlaylistSetting(true, true);
        }

        private void RememberPlaylist_Click(object sender, RoutedEventArgs e)
        {
            this.SetRememberPlaylistSetting(true, false);
        }

        private void RememberPlaylistNone_Click(object sender, RoutedEventArgs e)
        {
            this.SetRememberPlaylistSetting(false, false);
        }

        private void SetRememberPlaylistSetting(bool saved, bool unsaved)
        {
            Setting.Playback.RememberPlaylist = saved;
            Setting.Playback.RememberUnsavedList = unsaved;
        }

        /// <summary>
        /// RememberUnsavedList matters only when RememberPlaylist is true. When RememberPlaylist is
        /// false, the None radio is checked whatever RememberUnsavedList holds.
        /// </summary>
        private void GetRememberPlaylistSetting()
        {
            if (Setting.Playback.RememberPlaylist)
            {
                if (Setting.Playback.RememberUnsavedList)
                    rememberPlaylistAuto.IsChecked = true;
                else
                    rememberPlaylist.IsChecked = true;
            }
            else
            {
                rememberPlaylistNone.IsChecked = true;
            }
        }

        private void RememberPath_Click(object sender, RoutedEventArgs e)
        {
            this.SetRememberPathSetting();
        }

        private void SetRememberPathSetting()
        {
            Setting.Playback.RememberPath = rememberPathOn.IsChecked.GetValueOrDefault();
        }

        private void GetRememberPathSetting()
        {
            if (Setting.Playback.RememberPath)
                rememberPathOn.IsChecked = true;
            else
                rememberPathOff.IsChecked = true;
        }

        /// <summary>
        /// SetRememberPlayModeSetting takes loop first, then random; for example,
        /// RememberRandomMode_Click passes (false, true).
        /// </summary>
        private void RememberBothMode_Click(object sender, RoutedEventArgs e)
        {
            this.SetRememberPlayModeSetting(true, true);
        }

        private void RememberLoopMode_Click(object sender, RoutedEventArgs e)
        {
            this.SetRememberPlayModeSetting(true, false);
        }

        private void RememberRandomMode_Click(object sender, RoutedEventArgs e)
        {
            this.SetRememberPlayModeSetting(false, true);
        }

        private void RememberNoMode_Click(object sender, RoutedEventArgs e)
        {
            this.SetRememberPlayModeSetting(false, false);
        }

        private void SetRememberPlayModeSetting(bool loop, bool random)
        {
            Setting.Playback.RememberLoopMode = loop;
            Setting.Playback.RememberRandomMode = random;
        }

        /// <summary>
        /// Uses the same four-way mapping as the window options: both, loop only, random only, or
        /// none.
        /// </summary>
        private void GetRememberPlayModeSetting()
        {
            if (Setting.Playback.RememberLoopMode)
            {
                if (Setting.Playback.RememberRandomMode)
                    rememberBothMode.IsChecked = true;
                else
                    rememberLoopMode.IsChecked = true;
            }
            else
            {
                if (Setting.Playback.RememberRandomMode)
                    rememberRandomMode.IsChecked = true;
                else
                    rememberNoMode.IsChecked = true;
            }
        }

        /// <summary>
        /// Shared by all file-type checkboxes. The setting is always updated, but the event is
        /// raised only once INIT_UI is true.
        /// </summary>
        private void MediaTypeFilter_Click(object sender, RoutedEventArgs e)
        {
            this.SetFileListFilterSetting();
            if (INIT_UI)
                this.OnRequiringUpdateFileFilter(new EventArgs<MediaTypeFilter>(this.Setting.Playback.MediaTypeFilter));
        }

        /// <summary>
        /// Starts from None and adds one flag for each checked box. For example, MIDI and Ogg
        /// checked give Midi | Ogg, and no boxes checked gives None.
        /// </summary>
        private void SetFileListFilterSetting()
        {
            var type = MediaTypeFilter.None;
            if (mediaTypeMidi.IsChecked.GetValueOrDefault())
                type |= MediaTypeFilter.Midi;
            if (mediaTypeMpeg.IsChecked.GetValueOrDefault())
                type |= MediaTypeFilter.Mpeg;
            if (mediaTypeWave.IsChecked.GetValueOrDefault())
                type |= MediaTypeFilter.Wave;
            if (mediaTypeWindowsMedia.IsChecked.GetValueOrDefault())
                type |= MediaTypeFilter.Wma;
            if (mediaTypeOgg.IsChecked.GetValueOrDefault())
                type |= MediaTypeFilter.Ogg;
            this.Setting.Playback.MediaTypeFilter = type;
        }

        /// <summary>
        /// Each box is set from its own flag with HasFlag, independently of the others.
        /// </summary>
        private void GetFileListFilterSetting()
        {
            var type = Setting.Playback.MediaTypeFilter;
            mediaTypeMidi.IsChecked = type.HasFlag(MediaTypeFilter.Midi);
            mediaTypeMpeg.IsChecked = type.HasFlag(MediaTypeFilter.Mpeg);
            mediaTypeWave.IsChecked = type.HasFlag(MediaTypeFilter.Wave);
            mediaTypeWindowsMedia.IsChecked = type.HasFlag(MediaTypeFilter.Wma);
            mediaTypeOgg.IsChecked = type.HasFlag(MediaTypeFilter.Ogg);
        }



        /// <summary>
        /// Carries no data. It is raised after opacity, colour, font, ruby size, stroke and ruby
        /// offset changes, but not after the LoadLyric toggle.
        /// </summary>
        public event EventHandler RequiringUpdateLyricSetting;

        protected void OnRequiringUpdateLyricSetting()
        {
            this.RequiringUpdateLyricSetting?.Invoke(this, new EventArgs());
        }

        private void LoadLyric_Click(object sender, RoutedEventArgs e)
        {
            this.SetLoadLyricSetting();
        }

        private void SetLoadLyricSetting()
        {
            Setting.Lyric.LoadLyric = lyricOn.IsChecked.GetValueOrDefault();
        }

        private void GetLoadLyricSetting()
        {
            if (Setting.Lyric.LoadLyric)
                lyricOn.IsChecked = true;
            else
                lyricOff.IsChecked = true;
        }

        /// <summary>
        /// The guard keeps the initial value set during construction away from a null Setting.
        /// After that, each slider move is stored and announced.
        /// </summary>
        private void LyricOpacity_ValueChanged(object sender, RoutedPropertyChangedEventArgs<double> e)
        {
            if (!INIT_UI)
                return;

            this.SetLyricOpacitySetting(e.NewValue);
            this.OnRequiringUpdateLyricSetting();
        }

        private void SetLyricOpacitySetting(double opacity)
        {
            Setting.Lyric.Opacity = opacity;
        }

        private void GetLyricOpacitySetting()
        {
            lyricOpacity.Value = Setting.Lyric.Opacity;
        }

        /// <summary>
        /// Shared by the three lyric colour buttons. It returns early unless the sender is a Button
        /// whose background is a SolidColorBrush. The dialog opens at the current colour, and
        /// Cancel changes nothing. On OK the button gets a new brush and the colour is stored
        /// according to the button's Name.
        /// </summary>
        private void LyricColor_Click(object sender, RoutedEventArgs e)
        {
            var btn = sender as Button;
            if (btn == null)
                return;
            var original = (btn.Background as SolidColorBrush);
            if (original == null)
                return;

            var dialog = new ColorPickerDialog
            {
                Owner = this.GetParentWindow(),
                Color = original.Color,
            };
            if (!dialog.ShowDialog().GetValueOrDefault())
                return;

            btn.Background = new SolidColorBrush(dialog.Color);
            this.SetLyricColorSetting(btn.Name, dialog.Color);
            this.OnRequiringUpdateLyricSetting();
        }

        /// <summary>
        /// nameof ties the cases to the generated control field names. A name not listed leaves
        /// Setting unchanged.
        /// </summary>
        private void SetLyricColorSetting(string name, Color color)
        {
            switch (name)
            {
                case nameof(lyricColor):
                    Setting.Lyric.FontColor = color;
                    break;
                case nameof(rubyColor):
                    Setting.Lyric.RubyColor = color;
                    break;
                case nameof(strokeColor):
                    Setting.Lyric.StrokeColor = color;
                    break;
                default:
                    break;
            }
        }

        private void GetLyricColorSetting()
        {
            lyricColor.Background = new SolidColorBrush(Setting.Lyric.FontColor);
            rubyColor.Background = new SolidColorBrush(Setting.Lyric.RubyColor);
            strokeColor.Background = new SolidColorBrush(Setting.Lyric.StrokeColor);
        }

        /// <summary>
        /// The dialog is given only the family and size, but on OK the stretch, style and weight
        /// are copied back as well. The label is then refreshed from the stored values.
        /// </summary>
        private void LyricFont_Click(object sender, RoutedEventArgs e)
        {
            var dialog = new FontDialog
            {
                Owner = this.GetParentWindow(),
                Font = Setting.Lyric.Font,
                FontSize = Setting.Lyric.FontSize,
            };
            if (!dialog.ShowDialog().GetValueOrDefault())
                return;

            this.SetLyricFontSetting(dialog);
            this.GetLyricFontSetting();
            this.OnRequiringUpdateLyricSetting();
        }

        private void SetLyricFontSetting(FontDialog f)
        {
            Setting.Lyric.Font = f.Font;
            Setting.Lyric.FontSize = f.FontSize;
            Setting.Lyric.FontStretch = f.FontStretch;
            Setting.Lyric.FontStyle = f.FontStyle;
            Setting.Lyric.FontWeight = f.FontWeight;
        }

        private void GetLyricFontSetting()
        {
            // Shows family and size; for example, a family whose string form is "X" at size 12
            // gives "X, 12pt". Style and weight are applied to the label itself, and stretch is
            // not shown.
            lyricFontLabel.Content = $"{this.Setting.Lyric.Font}, {this.Setting.Lyric.FontSize}pt";
            lyricFontLabel.FontStyle = this.Setting.Lyric.FontStyle;
            lyricFontLabel.FontWeight = this.Setting.Lyric.FontWeight;
        }

        /// <summary>
        /// Follows the same guard, store and notify steps as LyricOpacity_ValueChanged.
        /// </summary>
        private void RubySize_ValueChanged(object sender, RoutedPropertyChangedEventArgs<double> e)
        {
            if (!INIT_UI)
                return;

            this.SetRubySizeSetting(e.NewValue);
            this.OnRequiringUpdateLyricSetting();
        }

        private void SetRubySizeSetting(double size)
        {
            Setting.Lyric.RubySize = size;
        }

        private void GetRubySizeSetting()
        {
            rubySize.Value = Setting.Lyric.RubySize;
        }

        /// <summary>
        /// Follows the same guard, store and notify steps, for the stroke thickness.
        /// </summary>
        private void StrokeSize_ValueChanged(object sender, RoutedPropertyChangedEventArgs<double> e)
        {
            if (!INIT_UI)
                return;

            this.SetStrokeSizeSetting(e.NewValue);
            this.OnRequiringUpdateLyricSetting();
        }

        private void SetStrokeSizeSetting(double size)
        {
            Setting.Lyric.StrokeThickness = size;
        }

        private void GetStrokeSizeSetting()
        {
            strokeSize.Value = Setting.Lyric.StrokeThickness;
        }

        /// <summary>
        /// Follows the same guard, store and notify steps, for the ruby offset.
        /// </summary>
        private void RubyOffset_ValueChanged(object sender, RoutedPropertyChangedEventArgs<double> e)
        {
            if (!INIT_UI)
                return;

            this.SetRubyOffsetSetting(e.NewValue);
            this.OnRequiringUpdateLyricSetting();
        }

        private void SetRubyOffsetSetting(double offset)
        {
            Setting.Lyric.RubyOffset = offset;
        }

        private void GetRubyOffsetSetting()
        {
            lyricRubyOffset.Value = Setting.Lyric.RubyOffset;
        }

        /// <summary>
        /// Each style radio carries its StyleType in Tag, and the cast requires that exact type. A
        /// radio with no Tag is ignored.
        /// </summary>
        private void StyleButton_Click(object sender, RoutedEventArgs e)
        {
            var btn = sender as RadioButton;
            if (btn == null)
                return;
            if (btn.Tag == null)
                return;

            this.SetStyleSetting((StyleType)btn.Tag);
            this.ApplyStyle();
        }

        /// <summary>
        /// Also refreshes the style controls, so the colour buttons for the new type appear or
        /// disappear before ApplyStyle runs.
        /// </summary>
        private void SetStyleSetting(StyleType type)
        {
            this.Setting.Style.Type = type;
            this.GetStyleSetting();
        }

        /// <summary>
        /// Checks the radio for the stored type; a value outside the five cases leaves every radio
        /// as it was. The primary button is hidden only for Classic. The secondary and decorative
        /// buttons are hidden for Classic and Monochrome. The twelve palette buttons are shown only
        /// for Manual. For example, Monochrome shows only primary, while AutoGradient shows
        /// primary, secondary and decorative.
        /// </summary>
        private void GetStyleSetting()
        {
            var type = this.Setting.Style.Type;

            switch (type)
            {
                case StyleType.Classic:
                    classicStyle.IsChecked = true;
                    break;
                case StyleType.Monochrome:
                    monoStyle.IsChecked = true;
                    break;
                case StyleType.AutoColoration:
                    colorStyle.IsChecked = true;
                    break;
                case StyleType.AutoGradient:
                    gradientStyle.IsChecked = true;
                    break;
                case StyleType.Manual:
                    manualStyle.IsChecked = true;
                    break;
            }

            // The three base colour buttons have their colour written into their existing brush,
            // so each Background must be a SolidColorBrush that can still be modified.
            primaryColor.Visibility = (type == StyleType.Classic) ? Visibility.Collapsed : Visibility.Visible;
            (primaryColor.Background as SolidColorBrush).Color = this.Setting.Style.PrimaryColor;
            secondaryColor.Visibility = decorativeColor.Visibility =
                ((type == StyleType.Classic) || (type == StyleType.Monochrome)) ? Visibility.Collapsed : Visibility.Visible;
            (secondaryColor.Background as SolidColorBrush).Color = this.Setting.Style.SecondaryColor;
            (decorativeColor.Background as SolidColorBrush).Color = this.Setting.Style.DecorativeColor;

            // The palette colours, in the order of MANUAL_COLOR_BTNS; each button gets a brush of
            // its own, which StyleColorButton_Click needs.
            var style = this.Setting.Style;
            // The Low, Middle and High rows take the Dark, Middle and Bright colours.
            var colors = new[]
            {
                style.PrimaryText, style.SecondaryText, style.DecorativeText,
                style.DarkPrimaryColor, style.DarkSecondaryColor, style.DarkDecorativeColor,
                style.MiddlePrimaryColor, style.MiddleSecondaryColor, style.MiddleDecorativeColor,
                style.BrightPrimaryColor, style.BrightSecondaryColor, style.BrightDecorativeColor,
            };
            var v = (type == StyleType.Manual) ? Visibility.Visible : Visibility.Collapsed;
            for (int i = 0; i < MANUAL_COLOR_BTNS.Count; i++)
            {
                MANUAL_COLOR_BTNS[i].Visibility = v;
                MANUAL_COLOR_BTNS[i].Background = new SolidColorBrush(colors[i]);
            }
        }

        /// <summary>
        /// Needs the StyleManager, so LoadSetting must have run first. It is called after each
        /// style, brightness, black-and-white or colour change.
        /// </summary>
        public void ApplyStyle()
        {
            this.StyleManager.ApplyStyle();
        }

        /// <summary>
        /// Stores the checkbox state and restyles at once.
        /// </summary>
        private void BlackAndWhiteOnly_Click(object sender, RoutedEventArgs e)
        {
            this.SetBlackAndWhiteTextSetting(blackAndWhiteOnly.IsChecked.GetValueOrDefault());
            this.ApplyStyle();
        }

        private void SetBlackAndWhiteTextSetting(bool enable)
        {
            this.Setting.Style.UseBlackAndWhiteTextOnly = enable;
        }

        private void GetBlackAndWhiteTextSetting()
        {
            blackAndWhiteOnly.IsChecked = this.Setting.Style.UseBlackAndWhiteTextOnly;
        }

        /// <summary>
        /// As in StyleButton_Click, the radio's Tag must hold a LuminanceMode, and a missing Tag is
        /// ignored.
        /// </summary>
        private void BrightnessStyle_Click(object sender, RoutedEventArgs e)
        {
            var btn = sender as RadioButton;
            if (btn == null)
                return;
            if (btn.Tag == null)
                return;

            this.SetBrightnessStyle((LuminanceMode)btn.Tag);
            this.ApplyStyle();
        }

        private void SetBrightnessStyle(LuminanceMode mode)
        {
            this.Setting.Style.LuminanceMode = mode;
        }

        /// <summary>
        /// Any value other than Light or Dark, including Auto, checks the auto radio.
        /// </summary>
        private void GetBrightnessStyle()
        {
            switch (Setting.Style.LuminanceMode)
            {
                case LuminanceMode.Light:
                    lightStyle.IsChecked = true;
                    break;
                case LuminanceMode.Dark:
                    darkStyle.IsChecked = true;
                    break;
                case LuminanceMode.Auto:
                default:
                    autoStyle.IsChecked = true;
                    break;
            }
        }

        /// <summary>
        /// Follows the same flow as LyricColor_Click, but for the style colour buttons; the new
        /// colour takes effect through ApplyStyle right away.
        /// </summary>
        private void StyleColorButton_Click(object sender, RoutedEventArgs e)
        {
            var btn = sender as Button;
            if (btn == null)
                return;
            var original = (btn.Background as SolidColorBrush);
            if (original == null)
                return;

            var dialog = new ColorPickerDialog
            {
                Owner = this.GetParentWindow(),
                Color = original.Color,
            };
            if (!dialog.ShowDialog().GetValueOrDefault())
                return;

            btn.Background = new SolidColorBrush(dialog.Color);
            this.SetColorSetting(btn.Name, dialog.Color);
            this.ApplyStyle();
        }

        /// <summary>
        /// Maps fifteen button names: the three base colours plus the twelve palette buttons, with
        /// Low, Middle and High going to Dark, Middle and Bright. Any other name changes nothing.
        /// </summary>
        private void SetColorSetting(string name, Color color)
        {
            switch (name)
            {
                case nameof(primaryColor):
                    this.Setting.Style.PrimaryColor = color;
                    break;
                case nameof(primaryText):
                    this.Setting.Style.PrimaryText = color;
                    break;
                case nameof(primaryLow):
                    this.Setting.Style.DarkPrimaryColor = color;
                    break;
                case nameof(primaryMiddle):
                    this.Setting.Style.MiddlePrimaryColor = color;
                    break;
                case nameof(primaryHigh):
                    this.Setting.Style.BrightPrimaryColor = color;
                    break;
                case nameof(secondaryColor):
                    this.Setting.Style.SecondaryColor = color;
                    break;
                case nameof(secondaryText):
                    this.Setting.Style.SecondaryText = color;
                    break;
                case nameof(secondaryLow):
                    this.Setting.Style.DarkSecondaryColor = color;
                    break;
                case nameof(secondaryMiddle):
                    this.Setting.Style.MiddleSecondaryColor = color;
                    break;
                case nameof(secondaryHigh):
                    this.Setting.Style.BrightSecondaryColor = color;
                    break;
                case nameof(decorativeColor):
                    this.Setting.Style.DecorativeColor = color;
                    break;
                case nameof(decorativeText):
                    this.Setting.Style.DecorativeText = color;
                    break;
                case nameof(decorativeLow):
                    this.Setting.Style.DarkDecorativeColor = color;
                    break;
                case nameof(decorativeMiddle):
                    this.Setting.Style.MiddleDecorativeColor = color;
                    break;
                case nameof(decorativeHigh):
                    this.Setting.Style.BrightDecorativeColor = color;
                    break;
            }
        }
    }
}
