/*
 * Drives the main player window by connecting a Player, a PlaylistManager (PLM), a DynamicLyric
 * and a separate LyricWindow to the WPF controls and to the settings held by settingPanel. The
 * constructor loads settings, hooks player and folder-browser events, applies the saved window,
 * playback and playlist state, and then opens the lyric window; closing the window writes that
 * state back. Player state changes go through UpdatePlayerState into the ChangeUITo methods, which
 * swap button resources and start or stop a 100 ms timer that moves the progress bar and feeds
 * lyric lines. The load and clear paths ask to save a modified list first.
 */
using RalnoBex.Playlists;
using RalnoBex.Settings;
using JTool;
using JTool.Helpers;
using JTool.Media;
using JTool.Media.Lyrics;
using Microsoft.Win32;
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text;
using System.Text.RegularExpressions;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Data;
using System.Windows.Input;
using System.Windows.Markup;
using System.Windows.Media;
using System.Windows.Threading;
using Application = System.Windows.Application;
using ComboBox = System.Windows.Controls.ComboBox;
using ContextMenu = System.Windows.Controls.ContextMenu;
using DriveComboBox = System.Windows.Controls.DriveComboBox;
using DirListBox = System.Windows.Controls.DirListBox;
using FileListBox = System.Windows.Controls.FileListBox;
using Label = System.Windows.Controls.Label;
using ListBox = System.Windows.Controls.ListBox;
using MenuItem = System.Windows.Controls.MenuItem;
using MessageBox = System.Windows.MessageBox;

namespace RalnoBex
{
    /// <summary>
    /// MainWindow.xaml 的互動邏輯
    /// </summary>
    public partial class MainWindow: Window
    {
        // 常數
        private static readonly Regex REMOVE_NUMBER = new Regex("^\\d*\\s?([ .-])?\\s?", RegexOptions.Compiled);
        /// <summary>
        /// Save dialog filter made of label and pattern pairs separated by '|'; FilterIndex on
        /// SAVE_DIALOG picks among these pairs, counting from 1.
        /// </summary>
        private const string SAVE_FILTER = "Advanced stream redirector|*.asx|Extended M3U|*.m3u;*.m3u8|MS Windows Media Player Playlist|*.wpl|XML Shareable Playlist|*.xspf|General Playlist|*.txt";
        /// <summary>
        /// The first pair joins every pattern, so the open dialog lists all supported playlist
        /// files by default; the remaining pairs repeat the save filter one format at a time.
        /// </summary>
        private const string LOAD_FILTER = "All supported formats|*.asx;*.m3u;*.m3u8;*.wpl;*.xspf;*.txt|Advanced stream redirector|*.asx|Extended M3U|*.m3u;*.m3u8|MS Windows Media Player Playlist|*.wpl|XML Shareable Playlist|*.xspf|General Playlist|*.txt";
        // 字串資源 / 檔案對話方塊
        private readonly ResourceDictionary RES = Application.Current.Resources;
        /// <summary>
        /// FilterIndex counts from 1, so 2 preselects the Extended M3U entry; this single dialog
        /// instance is reused for every Save As.
        /// </summary>
        private readonly SaveFileDialog SAVE_DIALOG = new SaveFileDialog() { Filter = SAVE_FILTER, FilterIndex = 2 };
        /// <summary>
        /// Shared open dialog used by LoadPlaylist(); its FileName is read only when ShowDialog
        /// returns true.
        /// </summary>
        private readonly OpenFileDialog LOAD_DIALOG = new OpenFileDialog() { Filter = LOAD_FILTER };
        // 各類功能實體
        private readonly PlaylistManager PLM = new PlaylistManager();
        /// <summary>
        /// Holds the lyric for the current media; TryLoadLyric reloads it and each timer tick reads
        /// it, but only while _hasLyric is true.
        /// </summary>
        private readonly DynamicLyric LYRIC = new DynamicLyric();
        /// <summary>
        /// Gate for every lyric use: the tick display and the save, offset and adjust requests all
        /// check it, so a disabled or unsuccessful load silences them.
        /// </summary>
        private bool _hasLyric = false;
        /// <summary>
        /// Path of the .lrc file beside the current media, set by TryLoadLyric and reused as the
        /// target when the lyric window asks to save.
        /// </summary>
        private string _lyricFile;
        /// <summary>
        /// Assigned in the constructor; ApplyTrayIconSetting later takes its Minimize and Close
        /// buttons away or gives them back.
        /// </summary>
        private readonly BorderlessWindowHelper HELPER;
        // 子視窗
        private LyricWindow _lyricWindow;
        // 播放裝置
        private readonly Player _player = new WindowsMediaPlayer();
        // 變數
        private bool _mute;
        /// <summary>
        /// Last volume chosen on volumeBar, kept while muted so unmuting can restore it; it starts
        /// at 1 until ApplySetting moves the bar.
        /// </summary>
        private float _volume = 1;
        /// <summary>
        /// True while the left mouse button is held on progressBar, so the timer does not move the
        /// bar under the user's drag.
        /// </summary>
        private bool _scrolling;
        /// <summary>
        /// Ticks every 100 ms; it is started only in ChangeUIToPlaying and stopped in the Ready and
        /// Paused states.
        /// </summary>
        private readonly DispatcherTimer _progress = new DispatcherTimer() { Interval = new TimeSpan(0, 0, 0, 0, 100) };
        /// <summary>
        /// Path of the playlist file that matches PLM; a null or blank value means the next save
        /// has to ask for a file name.
        /// </summary>
        private string _playlistFile;
        // 建構函式
        public MainWindow()
        {
            // The order matters: settings must be loaded before anything reads
            // settingPanel.Setting, and the event handlers are attached before ApplySetting can
            // raise events.
            InitializeComponent();
            settingPanel.LoadSetting();
            InitializeResource();
            InitializeEventHandler();
            // Built before ApplySetting, because ApplyTrayIconSetting assigns HELPER.Minimize and
            // HELPER.Close.
            HELPER = new BorderlessWindowHelper(this) { Title = titleBar, Minimize = minimizeButton, Maximize = maximizeButton, Close = closeButton };
            ApplySetting();
            // Binds the list control to PLM itself, so later changes to PLM appear after
            // Items.Refresh or a view refresh.
            playlist.ItemsSource = PLM;
            // Created last, after settings are applied; several UI updates reach _lyricWindow
            // through ?. because it can still be null before this call.
            InitializeLyricWindow();
        }
        // 事件、回呼函式 -------
        private void InitializeResource()
        {

        }

        /// <summary>
        /// Subscribes to the player, timer and folder-browser events; the lambdas capture this
        /// window and stay attached for its lifetime.
        /// </summary>
        private void InitializeEventHandler()
        {
            // 播放組件事件
            _player.PlaybackCompleted += (object s, EventArgs e) =>
            {
                // Repeat-one mode restarts the same media by stopping and playing it again without
                // asking PLM for a new entry; every other mode asks PLM for the next entry with
                // auto set to true, unlike the Next button, which passes false.
                if (PLM.Loop == LoopMode.LoopMedia)
                {
                    _player.Stop();
                    _player.Play();
                }
                else { PlayNextMedia(true); }
            };
            _player.StateChanged += (object s, StateChangedEventArgs e) =>
            {
                // All state changes go through UpdatePlayerState, which also receives the previous
                // state so it can tell a finished load from other transitions.
                UpdatePlayerState(e.State, e.LastState);
            };
            _player.Error += (object s, JTool.Media.ErrorEventArgs e) =>
            {
                // Player errors only show their message in the status bar; nothing here stops or
                // skips the media.
                UpdateStatus("Error", e.Message);
            };
            _progress.Tick += (object s, EventArgs e) =>
            {
                // Position is in milliseconds, as ConvertIntToTime expects; for example, 83,500 is
                // shown as "01:23".
                mediaPosition.Content = ConvertIntToTime(_player.Position);
                // Skipped during a drag so the timer does not fight the thumb the user is moving.
                if (!_scrolling) { progressBar.Value = _player.Position; }
                // The lyric lookup takes the position divided by 10, the same unit later passed to
                // AdjustTime; for example, 83,500 ms becomes 8350.
                if (_hasLyric) { _lyricWindow.ShowLyric(LYRIC[_player.Position / 10]); }
            };
            // 資料夾瀏覽：磁碟機 → 資料夾 → 檔案
            drive.SelectionChanged += (object s, SelectionChangedEventArgs e) => { dirList.Path = drive.Drive; };
            // Chained selection: a drive change sets dirList.Path, which raises PathChanged, which
            // then points fileList at the same folder.
            dirList.PathChanged += (object s, EventArgs e) => { fileList.Path = dirList.Path; };
        }

        /// <summary>
        /// Creates the lyric window from the saved lyric settings and routes each of its requests
        /// back into this window's playback and lyric methods.
        /// </summary>
        private void InitializeLyricWindow()
        {
            _lyricWindow = new LyricWindow(settingPanel.Setting.Lyric);
            _lyricWindow.RequestReload += (object s, EventArgs e) =>
            {
                // Reload reads the .lrc file of the current media into LYRIC again through the
                // same path used when a new media starts.
                TryLoadLyric();
            };
            _lyricWindow.RequestSave += (object s, EventArgs e) =>
            {
                // Writes back to the same path the lyric was loaded from.
                if (_hasLyric) { LYRIC.SaveToLrc(_lyricFile); }
            };
            _lyricWindow.RequestOffset += (object s, EventArgs<int> e) =>
            {
                // Shifts the whole lyric by the amount that arrives with the event.
                if (_hasLyric) { LYRIC.Offset += e.Value; }
            };
            _lyricWindow.RequestAdjust += (object s, EventArgs<int> e) =>
            {
                // Retimes the line at the current playback position by e.Value, using the same
                // position divided by 10 unit as the timer lookup, with TimeConflictSolution.None
                // for overlapping times.
                if (_hasLyric) { LYRIC.AdjustTime(_player.Position / 10, e.Value, TimeConflictSolution.None); }
            };
            _lyricWindow.RequestPrevious += (object s, EventArgs e) =>
            {
                PlayPreviousMedia();
            };
            _lyricWindow.RequestPlay += (object s, EventArgs e) =>
            {
                PlayControl();
            };
            _lyricWindow.RequestNext += (object s, EventArgs e) =>
            {
                // Passes auto as false, the same way the Next button does.
                PlayNextMedia(false);
            };
            _lyricWindow.Show();
        }
        // 主視窗事件
        private void Window_Closed(object sender, EventArgs e)
        {
            // Settings are collected before they are saved, and the lyric window is closed only
            // afterwards because CollectSetting reads its size and position.
            CollectSetting();
            settingPanel.SaveSetting();
            _lyricWindow.Close();
        }

        private void CollectSetting()
        {
            GeneralSetting general = settingPanel.Setting.General;
            general.WindowSize = new Size(Width, Height);
            general.WindowState = WindowState;
            general.WindowPosition = new Point(Left, Top);
            PlaybackSetting playback = settingPanel.Setting.Playback;
            playback.Volume = volumeBar.Value;
            playback.Playlist = _playlistFile;
            // The list of paths is stored only when PLM is modified; otherwise an empty array is
            // written, so ApplySetting restores nothing from it.
            playback.UnsavedList = PLM.IsModified ? PLM.Select(item => item.Path).ToArray() : new string[0];
            playback.Path = dirList.Path;
            playback.LoopMode = PLM.Loop;
            playback.RandomMode = PLM.Random;
            // Lyric window geometry can only be read once that window exists.
            if (_lyricWindow != null)
            {
                LyricSetting lyric = settingPanel.Setting.Lyric;
                lyric.WindowSize = new Size(_lyricWindow.Width, _lyricWindow.Height);
                lyric.WindowPosition = new Point(_lyricWindow.Left, _lyricWindow.Top);
            }
        }
        // UI 相關事件
        private void ApplySetting()
        {
            // Language and icons are applied first, so the resource lookups for buttons later in
            // this method find the current dictionaries.
            GeneralSetting general = settingPanel.Setting.General;
            ApplyLanguage(general.Language);
            ApplyIconSet(general.Icon);
            ApplyTrayIconSetting(general.MinimizeToTray, general.CloseToTray);
            if (general.RememberWindowSize)
            {
                Width = general.WindowSize.Width;
                Height = general.WindowSize.Height;
                WindowState = general.WindowState;
            }
            if (general.RememberWindowPosition)
            {
                Left = general.WindowPosition.X;
                Top = general.WindowPosition.Y;
            }
            PlaybackSetting playback = settingPanel.Setting.Playback;
            ApplyPlaybackSpeed(playback.PlaybackSpeed);
            // Setting volumeBar.Value raises VolumeBar_ValueChanged, which copies the value into
            // _volume and into the player.
            ApplyPlaybackVolume(playback.Volume);
            // A remembered playlist file takes precedence; the unsaved list is restored only when
            // no playlist path is stored or remembering it is turned off.
            if (playback.RememberPlaylist && !string.IsNullOrEmpty(playback.Playlist))
            {
                LoadPlaylist(playback.Playlist);
            }
            else if (playback.RememberUnsavedList)
            {
                PLM.AddMedia(playback.UnsavedList);
            }
            if (playback.RememberPath)
            {
                // The same path feeds both controls, and setting dirList.Path also raises
                // PathChanged, which updates fileList.
                drive.Drive = playback.Path;
                dirList.Path = playback.Path;
            }
            if (playback.RememberLoopMode)
            {
                PLM.Loop = playback.LoopMode;
                // Resource keys are built from the enum name; for example, LoopMode.LoopMedia
                // reads "LoopButtonContent_LoopMedia".
                loopButton.Content = RES[$"LoopButtonContent_{PLM.Loop}"];
                loopButton.ToolTip = RES[$"LoopButtonTooltip_{PLM.Loop}"];
            }
            if (playback.RememberRandomMode)
            {
                PLM.Random = playback.RandomMode;
                randomButton.Content = RES[$"RandomButtonContent_{PLM.Random}"];
                randomButton.ToolTip = RES[$"RandomButtonTooltip_{PLM.Random}"];
            }
            ApplyFileListFilter(playback.MediaTypeFilter);
            settingPanel.ApplyStyle();
        }

        /// <summary>套用縮小至工具列相關設定</summary>
        /// <param name="minimize">點擊縮小按鈕時是否縮小到 Windows 工具列</param>
        /// <param name="close">點擊關閉按鈕時是否縮小到 Windows 工具列</param>
        private void ApplyTrayIconSetting(bool minimize, bool close)
        {
            // With tray mode on, the button is taken from HELPER so it no longer minimizes, and
            // its click hides the window instead. With tray mode off, the tray handler is removed
            // (a no-op if it was never added) and HELPER gets the button back.
            if (minimize)
            {
                HELPER.Minimize = null;
                minimizeButton.Click += MinimizeToTray_Click;
            }
            else
            {
                minimizeButton.Click -= MinimizeToTray_Click;
                HELPER.Minimize = minimizeButton;
            }
            // The close button follows the same swap, so with close-to-tray on, the button hides
            // the window instead of closing it, and Window_Closed does not run.
            if (close)
            {
                HELPER.Close = null;
                closeButton.Click += MinimizeToTray_Click;
            }
            else
            {
                closeButton.Click -= MinimizeToTray_Click;
                HELPER.Close = closeButton;
            }
        }

        /// <summary>套用播放速度至當前播放器</summary>
        /// <param name="speed">要套用的播放速度</param>
        private void ApplyPlaybackSpeed(double speed)
        {
            // The setting is stored as a double, but the player takes a float.
            _player.Speed = (float)speed;
        }

        /// <summary>套用播放音量至 UI 並觸發 <see cref="VolumeBar_ValueChanged(object, RoutedPropertyChangedEventArgs{double})"/></summary>
        /// <param name="volume">要套用的音量</param>
        private void ApplyPlaybackVolume(double volume)
        {
            volumeBar.Value = volume;
        }

        /// <summary>套用檔案列表的快速過濾選項</summary>
        /// <param name="type">要套用的過濾選項</param>
        private void ApplyFileListFilter(MediaTypeFilter type)
        {
            // Zero and All both give the full list of nine extensions.
            if (type == 0 || type == MediaTypeFilter.All)
            {
                fileList.Pattern = "*.mid;*.midi;*.mp2;*.mp3;*.pcm;*.wav;*.wma;*.oga;*.ogg";
            }
            else
            {
                // Flags are appended in a fixed order, each group ending in ';', and the last ';'
                // is then removed. For example, Midi|Wave builds "*.mid;*.midi;*.pcm;*.wav;" and
                // ends as "*.mid;*.midi;*.pcm;*.wav".
                StringBuilder pattern = new StringBuilder();
                if (type.HasFlag(MediaTypeFilter.Midi)) { pattern.Append("*.mid;*.midi;"); }
                if (type.HasFlag(MediaTypeFilter.Mpeg)) { pattern.Append("*.mp2;*.mp3;"); }
                if (type.HasFlag(MediaTypeFilter.Wave)) { pattern.Append("*.pcm;*.wav;"); }
                if (type.HasFlag(MediaTypeFilter.Wma)) { pattern.Append("*.wma;"); }
                if (type.HasFlag(MediaTypeFilter.Ogg)) { pattern.Append("*.oga;*.ogg;"); }
                pattern.Remove(pattern.Length - 1, 1);
                fileList.Pattern = pattern.ToString();
            }
        }

        private void SettingButton_Click(object sender, RoutedEventArgs e)
        {
            // Toggles the panel; settings are saved when the panel is hidden, and showing it saves
            // nothing.
            switch (settingPanel.Visibility)
            {
                case Visibility.Visible:
                    settingPanel.Visibility = Visibility.Hidden;
                    settingPanel.SaveSetting();
                    break;
                case Visibility.Hidden:
                case Visibility.Collapsed:
                    settingPanel.Visibility = Visibility.Visible;
                    break;
            }
        }

        /// <summary>
        /// After the new language dictionary is merged, tooltips that were assigned earlier are set
        /// again from the current state: play or pause from the player state, mute or volume from
        /// _mute, and loop and random from PLM.
        /// </summary>
        private void SettingPanel_RequiringUpdateLanguage(object sender, EventArgs<string> e)
        {
            ApplyLanguage(e.Value);
            RefreshMenuText();
            var res = Application.Current.Resources;
            playButton.ToolTip = res[_player.State == PlayerState.Playing ? "PlayButtonTooltip_Pause" : "PlayButtonTooltip_Play"];
            _lyricWindow?.ChangePlayButton(res[_player.State == PlayerState.Playing ? "LyricPlayButtonContent_Pause" : "LyricPlayButtonContent_Play"],
                                           res[_player.State == PlayerState.Playing ? "PlayButtonTooltip_Pause" : "PlayButtonTooltip_Play"].ToString());
            volumeButton.ToolTip = res[_mute ? "VolumeButtonTooltip_Mute" : "VolumeButtonTooltip_Volume"];
            loopButton.ToolTip = res[$"LoopButtonTooltip_{PLM.Loop}"];
            randomButton.ToolTip = res[$"RandomButtonTooltip_{PLM.Random}"];
        }

        /// <summary>
        /// Icons are handled the same way as language: each button content is looked up again after
        /// ApplyIconSet, using the current player, mute, loop and random state.
        /// </summary>
        private void SettingPanel_RequiringUpdateIconSet(object sender, EventArgs<string> e)
        {
            ApplyIconSet(e.Value);
            var res = Application.Current.Resources;
            playButton.Content = res[_player.State == PlayerState.Playing ? "PlayButtonContent_Pause" : "PlayButtonContent_Play"];
            _lyricWindow?.ChangePlayButton(res[_player.State == PlayerState.Playing ? "LyricPlayButtonContent_Pause" : "LyricPlayButtonContent_Play"],
                                           res[_player.State == PlayerState.Playing ? "PlayButtonTooltip_Pause" : "PlayButtonTooltip_Play"].ToString());
            volumeButton.Content = res[_mute ? "VolumeButtonContent_Mute" : "VolumeButtonContent_Volume"];
            loopButton.Content = res[$"LoopButtonContent_{PLM.Loop}"];
            randomButton.Content = res[$"RandomButtonContent_{PLM.Random}"];
        }

        private void SettingPanel_RequiringUpdateTraySetting(object sender, EventArgs<(bool minimize, bool close)> e)
        {
            ApplyTrayIconSetting(e.Value.minimize, e.Value.close);
        }

        private void SettingPanel_RequiringUpdateLyricSetting(object sender, EventArgs e)
        {
            // Passes the live lyric settings object; ?. skips the call when no lyric window exists
            // yet.
            _lyricWindow?.ApplySetting(settingPanel.Setting.Lyric);
        }

        private void SettingPanel_RequiringUpdatePlaybackSpeed(object sender, EventArgs<double> e)
        {
            ApplyPlaybackSpeed(e.Value);
        }

        private void SettingPanel_RequiringUpdateFileFilter(object sender, EventArgs<MediaTypeFilter> e)
        {
            ApplyFileListFilter(e.Value);
        }

        private void MinimizeToTray_Click(object sender, RoutedEventArgs e)
        {
            // Hides the window instead of minimizing it, so it leaves the taskbar until Show_Click
            // or ResetPosition_Click shows it again.
            Hide();
        }

        // 主視窗功能方法
        /// <summary>當播放器狀態改變時，更新 UI 元素</summary>
        /// <param name="current">播放器目前狀態</param>
        /// <param name="last">播放器上一個狀態</param>
        private void UpdatePlayerState(PlayerState current, PlayerState last = default(PlayerState))
        {
            // Two transitions depend on the previous state. Closed right after Loading is treated
            // as a failed load and skipped when IgnoreBadMedia is set, and Ready right after
            // Loading starts playback through PlayNewMedia. Other transitions only refresh the UI,
            // and a state without a case, such as Stopped, changes nothing.
            switch (current)
            {
                case PlayerState.Closed:
                    if (last == PlayerState.Loading && settingPanel.Setting.Playback.IgnoreBadMedia) { PlayNextMedia(); }
                    break;
                case PlayerState.NoMedia: ChangeUIToNoMedia(); break;
                case PlayerState.Loading: ChangeUIToLoading(); break;
                case PlayerState.Ready:
                    ChangeUIToReady();
                    if (last == PlayerState.Loading) { PlayNewMedia(); }
                    break;
                case PlayerState.Playing: ChangeUIToPlaying(); break;
                case PlayerState.Paused: ChangeUIToPaused(); break;
            }
        }
        /// <summary>更新 UI 元素至沒有媒體就緒的狀態</summary>
        private void ChangeUIToNoMedia()
        {
            UpdateStatus(nameof(ChangeUIToNoMedia), RES["NoMediaStatus"].ToString());
        }
        /// <summary>更新 UI 元素至正在載入媒體的狀態</summary>
        private void ChangeUIToLoading()
        {
            // PLM.CurrentMedia fills the placeholder in the localized LoadingStatus text.
            UpdateStatus(nameof(ChangeUIToLoading), string.Format(RES["LoadingStatus"].ToString(), PLM.CurrentMedia));
        }
        /// <summary>更新 UI 元素至媒體已就緒的狀態</summary>
        private void ChangeUIToReady()
        {
            UpdateStatus(nameof(ChangeUIToReady), RES["ReadyStatus"].ToString());
            // Ready means loaded but not playing, so the buttons offer Play and the progress timer
            // stops.
            playButton.Content = RES["PlayButtonContent_Play"];
            playButton.ToolTip = RES["PlayButtonTooltip_Play"];
            _lyricWindow?.ChangePlayButton(RES["LyricPlayButtonContent_Play"], RES["PlayButtonTooltip_Play"].ToString());
            _progress.Stop();
        }
        /// <summary>更新 UI 元素至正在播放媒體的狀態</summary>
        private void ChangeUIToPlaying()
        {
            // The title drops a leading track number. The pattern takes leading digits, an
            // optional space, one optional space, dot or dash, and another optional space, so "01
            // - Intro" becomes "Intro"; a name with no leading digits or separator is left as it
            // is.
            string title = REMOVE_NUMBER.Replace(Path.GetFileNameWithoutExtension(_player.Path), "");
            icon.ToolTipText = title;
            // The title bar label and the window Title get the same text with a fixed suffix; the
            // tray icon tooltip gets the bare title.
            titleBar.Content = this.Title = title + " § EvteRix";
            UpdateStatus(nameof(ChangeUIToPlaying), string.Format(RES["PlayingStatus"].ToString(), _player.Path));
            playButton.Content = RES["PlayButtonContent_Pause"];
            playButton.ToolTip = RES["PlayButtonTooltip_Pause"];
            _lyricWindow?.ChangePlayButton(RES["LyricPlayButtonContent_Pause"], RES["PlayButtonTooltip_Pause"].ToString());
            // This is the only place the progress timer starts.
            _progress.Start();
        }
        /// <summary>更新 UI 元素至暫停播放的狀態</summary>
        private void ChangeUIToPaused()
        {
            UpdateStatus(nameof(ChangeUIToPaused), RES["PausedStatus"].ToString());
            playButton.Content = RES["PlayButtonContent_Play"];
            playButton.ToolTip = RES["PlayButtonTooltip_Play"];
            _lyricWindow?.ChangePlayButton(RES["LyricPlayButtonContent_Play"], RES["PlayButtonTooltip_Play"].ToString());
            _progress.Stop();
        }
        // 播放清單 UI 事件
        private void Playlist_MouseDoubleClick(object sender, MouseButtonEventArgs e)
        {
            // SelectedIndex is -1 when nothing is selected; PlaySpecifiedMedia returns early when
            // PLM.JumpTo gives null for the index.
            PlaySpecifiedMedia(playlist.SelectedIndex);
        }
        // 播放控制 UI 事件
        private void PlayButton_Click(object sender, RoutedEventArgs e)
        {
            PlayControl();
        }

        private void StopButton_Click(object sender, RoutedEventArgs e)
        {
            // Stop goes straight to the player, and the UI follows through the StateChanged event.
            _player.Stop();
        }

        private void PreviousButton_Click(object sender, RoutedEventArgs e)
        {
            PlayPreviousMedia();
        }

        private void NextButton_Click(object sender, RoutedEventArgs e)
        {
            // Uses the default auto value of false.
            PlayNextMedia();
        }

        private void LoopButton_Click(object sender, RoutedEventArgs e)
        {
            SwitchLoopMode();
        }

        private void RandomButton_Click(object sender, RoutedEventArgs e)
        {
            SwitchRandomMode();
        }

        private void VolumeButton_Click(object sender, RoutedEventArgs e)
        {
            // Muting only sets the player volume to zero; _volume keeps the bar value, so unmuting
            // restores it.
            _mute = !_mute;
            if (_mute)
            {
                volumeButton.Content = Application.Current.Resources["VolumeButtonContent_Mute"];
                volumeButton.ToolTip = Application.Current.Resources["VolumeButtonTooltip_Mute"];
                _player.Volume = 0;
            }
            else
            {
                volumeButton.Content = Application.Current.Resources["VolumeButtonContent_Volume"];
                volumeButton.ToolTip = Application.Current.Resources["VolumeButtonTooltip_Volume"];
                _player.Volume = _volume;
            }
        }

        private void VolumeBar_ValueChanged(object sender, RoutedPropertyChangedEventArgs<double> e)
        {
            // The value is stored even while muted, so moving the bar during mute takes effect
            // when sound is turned back on.
            _volume = (float)volumeBar.Value;
            if (!_mute) { _player.Volume = _volume; }
        }
        /// <summary>播放或暫停媒體</summary>
        private void PlayControl()
        {
            // With no media and a non-empty list, it starts the next entry. Ready and Paused
            // resume, Playing pauses, and any other state is left as it is.
            switch (_player.State)
            {
                case PlayerState.NoMedia:
                    if (!PLM.IsEmpty) { PlayNextMedia(); }
                    break;
                case PlayerState.Ready:
                case PlayerState.Paused:
                    _player.Play();
                    break;
                case PlayerState.Playing:
                    _player.Pause();
                    break;
            }
        }
        /// <summary>準備播放目前媒體</summary>
        private void PlayNewMedia()
        {
            // Called after a successful Open, either directly or from UpdatePlayerState on Ready
            // after Loading. ShowLyric(string.Empty) clears the previous media's line until the
            // next tick.
            TryLoadLyric();
            _lyricWindow.ShowLyric(string.Empty);
            progressBar.IsEnabled = true;
            // The bar range is the media length, in the same millisecond unit as Position.
            progressBar.Maximum = _player.Length;
            mediaLength.Content = ConvertIntToTime(_player.Length);
            // The volume is applied again for the newly opened media, and mute is honored.
            _player.Volume = _mute ? 0 : (float)volumeBar.Value;
            _player.Play();
        }
        /// <summary>嘗試讀取媒體相關歌詞</summary>
        private void TryLoadLyric()
        {
            // When lyric loading is off, _hasLyric is cleared so the timer and the lyric requests
            // do nothing. When PLM has no current media, the lyric state is left unchanged.
            if (settingPanel.Setting.Lyric.LoadLyric)
            {
                string file = PLM.CurrentMedia;
                if (file != null)
                {
                    // The lyric file sits beside the media with the same base name; for example,
                    // Music\song.mp3 gives Music\song.lrc.
                    _lyricFile = Path.Combine(Path.GetDirectoryName(file), Path.GetFileNameWithoutExtension(file) + ".lrc");
                    // The result of LoadFromLrc decides whether lyrics are shown and editable.
                    _hasLyric = LYRIC.LoadFromLrc(_lyricFile);
                }
            }
            else { _hasLyric = false; }
        }
        /// <summary>播放指定編號的媒體</summary>
        /// <param name="sequence">要播放的媒體編號</param>
        private void PlaySpecifiedMedia(int sequence)
        {
            // PLM moves to the requested entry first, and a null result leaves the current media
            // playing.
            string media = PLM.JumpTo(sequence);
            if (media == null) { return; }
            // The current media is closed before the new one is opened.
            _player.Close();
            if (_player.Open(media))
            {
                PlayNewMedia();
            }
        }
        /// <summary>播放上一首媒體</summary>
        private void PlayPreviousMedia()
        {
            // PLM.PreviousMedia() chooses the entry, and the player is closed before it opens the
            // result.
            _player.Close();
            if (_player.Open(PLM.PreviousMedia()))
            {
                PlayNewMedia();
            }
        }
        /// <summary>播放下一首媒體，或在沒有下一首媒體時重設播放器</summary>
        /// <param name="auto">指定是否為自動播放</param>
        private void PlayNextMedia(bool auto = false)
        {
            // The player is closed before PLM advances, and the result of Close is written to the
            // console.
            Console.WriteLine(_player.Close());
            // auto is true only when playback completes; manual skips pass false.
            string media = PLM.NextMedia(auto);
            if (media == null)
            {
                // With no next entry, the player stays closed and the progress bar is emptied and
                // disabled, so it cannot be dragged.
                progressBar.IsEnabled = false;
                progressBar.Maximum = progressBar.Value = 0;
            }
            else if (_player.Open(media))
            {
                PlayNewMedia();
            }
        }
        /// <summary>切換循環模式</summary>
        private void SwitchLoopMode()
        {
            // Cycles from None to LoopMedia to LoopPlaylist and back to None, then refreshes the
            // button from resources named after the new mode.
            switch (PLM.Loop)
            {
                case LoopMode.None:
                    PLM.Loop = LoopMode.LoopMedia;
                    break;
                case LoopMode.LoopMedia:
                    PLM.Loop = LoopMode.LoopPlaylist;
                    break;
                case LoopMode.LoopPlaylist:
                    PLM.Loop = LoopMode.None;
                    break;
            }
            loopButton.Content = Application.Current.Resources[$"LoopButtonContent_{PLM.Loop}"];
            loopButton.ToolTip = Application.Current.Resources[$"LoopButtonTooltip_{PLM.Loop}"];
        }
        /// <summary>切換隨機模式</summary>
        private void SwitchRandomMode()
        {
            // Cycles from Sequence to Random to Shuffle and back to Sequence; the button keys
            // follow the same naming as the loop button.
            switch (PLM.Random)
            {
                case RandomMode.Sequence:
                    PLM.Random = RandomMode.Random;
                    break;
                case RandomMode.Random:
                    PLM.Random = RandomMode.Shuffle;
                    break;
                case RandomMode.Shuffle:
                    PLM.Random = RandomMode.Sequence;
                    break;
            }
            randomButton.Content = Application.Current.Resources[$"RandomButtonContent_{PLM.Random}"];
            randomButton.ToolTip = Application.Current.Resources[$"RandomButtonTooltip_{PLM.Random}"];
        }

        private void ProgressBar_PreviewMouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            // Marks a drag in progress; preview events arrive before the slider handles the click.
            _scrolling = true;
        }

        private void ProgressBar_PreviewMouseLeftButtonUp(object sender, MouseButtonEventArgs e)
        {
            _scrolling = false;
            // The seek is applied only when the button is released, with the slider's double cast
            // to whole milliseconds.
            _player.Position = (int)progressBar.Value;
            // Passing Stopped as the previous state makes UpdatePlayerState refresh the UI for the
            // current state without the actions tied to Loading, such as starting new media.
            UpdatePlayerState(_player.State, PlayerState.Stopped);
        }

        private void ProgressBar_ValueChanged(object sender, RoutedPropertyChangedEventArgs<double> e)
        {
            // The status bar previews the target time only during a drag; for example, a value of
            // 61,000 shows the jump text with "01:01".
            if (_scrolling) { UpdateStatus("ProgressBar", string.Format(RES["JumpingStatus"].ToString(), ConvertIntToTime((int)progressBar.Value))); }
        }
        // 可用檔案清單事件
        private void FileList_MouseDoubleClick(object sender, MouseButtonEventArgs e)
        {
            // With no selection, it writes the element that was hit to the console and adds
            // nothing. Otherwise the selected names are copied, joined to the current folder,
            // appended to PLM, and the file selection is cleared.
            if (fileList.SelectedItems.Count == 0) { Console.WriteLine(VisualTreeHelper.HitTest(this, e.GetPosition(this)).VisualHit.ToString()); return; }
            string[] items = new string[fileList.SelectedItems.Count];
            fileList.SelectedItems.CopyTo(items, 0);
            PLM.AddMedia(GenerateMediaPaths(fileList.Path, items));
            fileList.SelectedIndex = -1;
            // Items.Refresh redraws the bound list after PLM has changed.
            playlist.Items.Refresh();
        }
        // 播放清單控制 UI 事件
        private void AddMedia_Click(object sender, RoutedEventArgs e)
        {
            // Does the same as a double-click on the file list, without the console output.
            if (fileList.SelectedItems.Count == 0) { return; }
            string[] items = new string[fileList.SelectedItems.Count];
            fileList.SelectedItems.CopyTo(items, 0);
            PLM.AddMedia(GenerateMediaPaths(fileList.Path, items));
            fileList.SelectedIndex = -1;
            playlist.Items.Refresh();
        }

        private void AddAllMedia_Click(object sender, RoutedEventArgs e)
        {
            // Adds every file listed in the current folder regardless of selection, copying the
            // items as strings.
            if (fileList.Items.Count <= 0) { return; }
            string[] items = new string[fileList.Items.Count];
            fileList.Items.CopyTo(items, 0);
            PLM.AddMedia(GenerateMediaPaths(fileList.Path, items));
            playlist.Items.Refresh();
        }

        private void RemoveMedia_Click(object sender, RoutedEventArgs e)
        {
            if (playlist.SelectedItems.Count <= 0) { return; }
            // Each selected item is turned back into its index with Items.IndexOf, which returns
            // the first equal item, and PLM removes entries by those indexes.
            PLM.RemoveMedia(playlist.SelectedItems.Cast<object>().Select(o => playlist.Items.IndexOf(o)).ToArray());
            playlist.SelectedIndex = -1;
            playlist.Items.Refresh();
        }

        private void ClearPlaylist_Click(object sender, RoutedEventArgs e)
        {
            // Clearing a modified list asks first: Yes saves (to a new file when none is set), No
            // discards the changes, and Cancel or closing the box keeps the list.
            if (PLM.IsModified)
            {
                switch (MessageBox.Show(RES["PlaylistModifiedMessage"].ToString(), "EvteRix", MessageBoxButton.YesNoCancel, MessageBoxImage.Question))
                {
                    case MessageBoxResult.Yes:
                        if (string.IsNullOrWhiteSpace(_playlistFile)) { SaveNewPlaylist(); }
                        else { SavePlaylist(); }
                        // A cancelled or failed save leaves the list as it is.
                        if (PLM.IsModified) { return; }
                        break;
                    case MessageBoxResult.No:
                        break;
                    default:
                        return;
                }
            }
            // Clearing the file name makes the next save go through SaveNewPlaylist.
            _playlistFile = string.Empty;
            PLM.Clear();
            playlist.Items.Refresh();
        }
        
        /// <summary>將指定路徑與檔案結合成完整路徑陣列</summary>
        /// <param name="path">完整路徑前綴</param>
        /// <param name="files">檔案名稱集合</param>
        /// <returns>結合後的路徑陣列</returns>
        private string[] GenerateMediaPaths(string path, IEnumerable<string> files)
        {
            // Null or empty input gives an empty array, and a blank folder returns the names
            // unchanged.
            if (files == null || files.Count() == 0) { return new string[0]; }
            if (string.IsNullOrWhiteSpace(path)) { return files.ToArray(); }
            var results = new string[files.Count()];
            int i = 0;
            foreach (string file in files)
            {
                // Joins with a backslash; for example, "C:\Music" and "a.mp3" give
                // "C:\Music\a.mp3".
                results[i++] = path + "\\" + file;
            }
            return results;
        }
        // 播放清單檔案控制 UI 事件
        private void LoadPlaylist_Click(object sender, RoutedEventArgs e)
        {
            // AskSavePlaylistFirst returns false on Cancel or when the chosen save did not
            // complete, and in that case loading is skipped.
            if (PLM.IsModified && !AskSavePlaylistFirst()) { return; }
            LoadPlaylist();
        }

        private void SavePlaylist_Click(object sender, RoutedEventArgs e)
        {
            // The checks run in order: empty list, unmodified list, then a missing file name,
            // which goes to Save As.
            if (PLM.IsEmpty) { UpdateStatus(nameof(SavePlaylist), RES["PlaylistEmptyStatus"].ToString()); return; }
            if (!PLM.IsModified) { UpdateStatus(nameof(SavePlaylist), RES["PlaylistNotModifiedStatus"].ToString()); return; }
            if (string.IsNullOrWhiteSpace(_playlistFile)) { SaveNewPlaylist(); return; }
            SavePlaylist();
        }

        private void SavePlaylistAs_Click(object sender, RoutedEventArgs e)
        {
            // Save As always shows the dialog, whatever the list state is.
            SaveNewPlaylist();
        }
        /// <summary>讀取新播放清單</summary>
        private void LoadPlaylist()
        {
            // Only a confirmed dialog leads to loading; cancelling does nothing.
            if (LOAD_DIALOG.ShowDialog() == true)
            {
                LoadPlaylist(LOAD_DIALOG.FileName);
            }
        }
        /// <summary>讀取新播放清單</summary>
        /// <param name="file">播放清單檔名</param>
        private void LoadPlaylist(string file)
        {
            // On success, PLM holds the new entries and _playlistFile switches to this file. On
            // failure, the old file name stays and only a status message is shown.
            if (PLM.Load(file))
            {
                _playlistFile = file;
                // Refreshes the default collection view over PLM so the bound list shows the
                // loaded items.
                CollectionViewSource.GetDefaultView(PLM).Refresh();
                UpdateStatus(nameof(LoadPlaylist), string.Format(RES["PlaylistLoadedStatus"].ToString(), file));
            }
            else { UpdateStatus(nameof(LoadPlaylist), string.Format(RES["PlaylistLoadFailedStatus"].ToString(), file)); }
        }
        /// <summary>覆蓋儲存播放清單</summary>
        private void SavePlaylist()
        {
            // Saves to the remembered file, and success or failure each show a localized status
            // that includes the path.
            if (PLM.Save(_playlistFile, true))
            {
                UpdateStatus(nameof(SavePlaylist), string.Format(RES["PlaylistSavedStatus"].ToString(), _playlistFile));
            }
            else { UpdateStatus(nameof(SavePlaylist), string.Format(RES["PlaylistSaveFailedStatus"].ToString(), _playlistFile)); }
        }
        /// <summary>另存新播放清單</summary>
        private void SaveNewPlaylist()
        {
            // _playlistFile changes only after a successful save; a failed save reports the chosen
            // name but keeps the old one.
            if (SAVE_DIALOG.ShowDialog() == true)
            {
                string saved = SAVE_DIALOG.FileName;
                if (PLM.Save(saved, true))
                {
                    _playlistFile = saved;
                    UpdateStatus(nameof(SaveNewPlaylist), string.Format(RES["PlaylistSavedStatus"].ToString(), _playlistFile));
                }
                else { UpdateStatus(nameof(SaveNewPlaylist), string.Format(RES["PlaylistSaveFailedStatus"].ToString(), saved)); }
            }
        }
        /// <summary>詢問是否存檔清單，沒有存檔時按下取消亦回傳 false</summary>
        /// <returns>是否可繼續下個動作</returns>
        private bool AskSavePlaylistFirst()
        {
            // Cancel and a closed box both fall through to default and return false.
            switch (MessageBox.Show(RES["PlaylistModifiedMessage"].ToString(), "EvteRix", MessageBoxButton.YesNoCancel, MessageBoxImage.Question))
            {
                case MessageBoxResult.Yes:
                    if (string.IsNullOrWhiteSpace(_playlistFile)) { SaveNewPlaylist(); }
                    else { SavePlaylist(); }
                    // A successful save clears IsModified; a cancelled or failed one does not.
                    return !PLM.IsModified;
                case MessageBoxResult.No:
                    return true;
                default:
                    return false;
            }
        }
        // 工作列托盤選單事件
        private void Show_Click(object sender, RoutedEventArgs e)
        {
            // Brings the window back from the tray, restores it if it is minimized, and gives it
            // focus.
            Show();
            if (WindowState == WindowState.Minimized) { WindowState = WindowState.Normal; }
            Focus();
        }

        private void ResetPosition_Click(object sender, RoutedEventArgs e)
        {
            // Moves the window to the screen origin before showing it, which recovers a window
            // placed off-screen.
            Left = 0;
            Top = 0;
            Show();
            if (WindowState == WindowState.Minimized) { WindowState = WindowState.Normal; }
            Focus();
        }

        private void ResetSize_Click(object sender, RoutedEventArgs e)
        {
            // Sets a fixed size of 800 by 450 and leaves WindowState as it is.
            Height = 450;
            Width = 800;
            Focus();
        }

        private void ResetLyricPosition_Click(object sender, RoutedEventArgs e)
        {
            // Also forces the lyric window visible through ChangeVisibility(true) before calling
            // Show.
            _lyricWindow.Top = 0;
            _lyricWindow.Left = 0;
            _lyricWindow.ChangeVisibility(true);
            _lyricWindow.Show();
            _lyricWindow.Focus();
        }

        private void ResetLyricSize_Click(object sender, RoutedEventArgs e)
        {
            // Sets the lyric window to a fixed size of 800 by 160.
            _lyricWindow.Height = 160;
            _lyricWindow.Width = 800;
            _lyricWindow.Focus();
        }

        private void Exit_Click(object sender, RoutedEventArgs e)
        {
            // Close raises Window_Closed, which saves settings and closes the lyric window.
            Close();
        }
        // 主視窗功能方法
        /// <summary>載入指定代碼的 UI 語言</summary>
        /// <param name="code">指定的語言代碼</param>
        /// <returns>是否載入成功</returns>
        private bool ApplyLanguage(string code)
        {
            // Looks first for Language.<code>.xaml in the current working directory, then for a
            // dictionary stored under the key Language.<code> in application resources, and
            // finally under Language.en_US; a blank code means en_US.
            ResourceDictionary res = Application.Current.Resources;
            if (string.IsNullOrWhiteSpace(code)) { code = "en_US"; }
            try
            {
                string file = "Language." + code + ".xaml";
                if (File.Exists(file))
                {
                    ResourceDictionary resource = LoadResource(file);
                    if (resource != null)
                    {
                        // Each call merges another dictionary, and WPF searches merged
                        // dictionaries from the last one added, so the newest language overrides
                        // earlier ones.
                        res.MergedDictionaries.Add(resource);
                    }
                    // Once the file exists, this returns true even if the file could not be parsed
                    // and nothing was merged.
                    return true;
                }
            }
            catch { }
            string key = "Language." + code;
            // An unknown code falls back to the en_US key; false is returned only when neither key
            // holds a ResourceDictionary.
            if (!res.Contains(key)) { key = "Language.en_US"; }
            if (res.Contains(key))
            {
                if (res[key] is ResourceDictionary resource)
                {
                    res.MergedDictionaries.Add(resource);
                    return true;
                }
            }
            return false;
        }
        /// <summary>重新整理各選單項目的文字，通常用於語言改變時</summary>
        private void RefreshMenuText()
        {
            // Reassigns each tray menu header from the current resources.
            ResourceDictionary res = Application.Current.Resources;
            menuOpen.Header = res["MenuOpenText"];
            menuReset.Header = res["MenuResetText"];
            menuResetWindowSize.Header = res["MenuResetWindowSizeText"];
            menuResetWindowPosition.Header = res["MenuResetWindowPositionText"];
            menuResetLyricSize.Header = res["MenuResetLyricSizeText"];
            menuResetLyricPosition.Header = res["MenuResetLyricPositionText"];
            menuExit.Header = res["MenuExitText"];
        }
        /// <summary>載入指定名稱的按鈕圖示</summary>
        /// <param name="set">圖示組名稱</param>
        /// <returns>是否載入成功</returns>
        private bool ApplyIconSet(string set)
        {
            ResourceDictionary res = Application.Current.Resources;
            // Uses the same lookup order as ApplyLanguage, with Dingbat as the default and
            // fallback set: the file IconSet.<set>.xaml first, then the resource key.
            if (string.IsNullOrWhiteSpace(set)) { set = "Dingbat"; }
            try
            {
                string file = "IconSet." + set + ".xaml";
                if (File.Exists(file))
                {
                    ResourceDictionary resource = LoadResource(file);
                    if (resource != null)
                    {
                        res.MergedDictionaries.Add(resource);
                    }
                    // Returns true whenever the file exists, whether or not it parsed.
                    return true;
                }
            }
            catch { }
            string key = "IconSet." + set;
            if (!res.Contains(key)) { key = "IconSet.Dingbat"; }
            if (res.Contains(key))
            {
                if (res[key] is ResourceDictionary resource)
                {
                    res.MergedDictionaries.Add(resource);
                    return true;
                }
            }
            return false;
        }
        /// <summary>從檔案中載入字串資源字典</summary>
        /// <param name="file">要載入的檔案名稱</param>
        /// <returns>成功則回傳字串資源字典，否則回傳 null</returns>
        private ResourceDictionary LoadResource(string file)
        {
            // Any failure, whether opening the file, parsing the XAML or casting the root to
            // ResourceDictionary, gives null.
            try
            {
                using (var xaml = new FileStream(file, FileMode.Open, FileAccess.Read))
                {
                    return (ResourceDictionary)XamlReader.Load(xaml);
                }
            }
            catch { return null; }
        }
        /// <summary>將指定的毫秒數轉換成 mm:ss 的字串</summary>
        /// <param name="ms">指定的毫秒數</param>
        /// <returns>mm:ss 格式的字串</returns>
        private string ConvertIntToTime(int ms)
        {
            // Computes whole minutes and the remaining whole seconds, truncated; for example,
            // 125,999 ms gives 2 and 5, shown as "02:05", and more than 99 minutes prints with
            // extra digits.
            int minute = ms / 60000;
            int second = ms % 60000 / 1000;
            return string.Format("{0:00}:{1:00}", minute, second);
        }
        /// <summary>更新 UI 以顯示狀態訊息</summary>
        private void UpdateStatus(string source, string status)
        {
            statusBar.Content = status;
        }
    }
}
