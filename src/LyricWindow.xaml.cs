/*
 * Hosts the borderless lyric window. Its constructor places and sizes the window from a
 * LyricSetting, styles the lyric control, and maps the offset and adjust buttons to signed step
 * values. Toolbar clicks do no work here; each one only raises a Request event for a subscriber to
 * handle. Hovering shows the player, toolbar and border, and leaving starts a five-second timer
 * that hides them.
 */
using System;
using System.Collections.Generic;
using System.Windows;
using System.Windows.Input;
using System.Windows.Media;
using System.Windows.Threading;

using RalnoBex.Settings;
using RalnoBex.Debugs;

using JTool.Helpers;

namespace RalnoBex
{
	/// <summary>
	/// LyricWindow.xaml の相互作用ロジック
	/// </summary>
	public partial class LyricWindow : Window
	{
		/// <summary>
		/// Offsetボタンで使う用
		/// </summary>
		private readonly Dictionary<object, int> OFFSET;

		/// <summary>
		/// Adjustボタンで使う用
		/// </summary>
		private readonly Dictionary<object, int> ADJUST;

		/// <summary>
		/// 枠なしウィンドウ化情報管理用のヘルパー
		/// </summary>
		private readonly BorderlessWindowHelper HELPER;

		/// <summary>
		/// ツールバーとプレイヤーを隠す処理用のタイマー（5s）
		/// </summary>
		private readonly DispatcherTimer TIMER = new DispatcherTimer() { Interval = new TimeSpan(0, 0, 5) };
		

		#region イベント定義

		/// <summary>
		/// 再読み込みがリクエストされた際に発生する
		/// </summary>
		public event EventHandler RequestReload;
		/// <summary>
		/// 歌詞の保存がリクエストされた際に発生する
		/// </summary>
		public event EventHandler RequestSave;
		/// <summary>
		/// 歌詞のオフセットの変更がリクエストされた際に発生する
		/// </summary>
		public event EventHandler<EventArgs<int>> RequestOffset;
		/// <summary>
		/// 歌詞の位置調整がリクエストされた際に発生する
		/// </summary>
		public event EventHandler<EventArgs<int>> RequestAdjust;
		/// <summary>
		/// 前の曲への移動がリクエストされた際に発生する
		/// </summary>
		public event EventHandler RequestPrevious;
		/// <summary>
		/// 一時停止/再生がリクエストされた際に発生する
		/// </summary>
		public event EventHandler RequestPlay;
		/// <summary>
		/// 次の曲への移動がリクエストされた際に発生する
		/// </summary>
		public event EventHandler RequestNext;

		/// <summary>
		/// 再読み込みリクエストイベント発生用
		/// </summary>
		protected void OnRequestReload() => RequestReload?.Invoke(this, new EventArgs());
		/// <summary>
		/// 歌詞の保存リクエストイベント発生用
		/// </summary>
		protected void OnRequestSave() => RequestSave?.Invoke(this, new EventArgs());
		/// <summary>
		/// 歌詞のオフセットの変更リクエストイベント発生用
		/// </summary>
		/// <param name="offset">オフセットの変更値</param>
		protected void OnRequestOffset(int offset) => RequestOffset?.Invoke(this, new EventArgs<int>(offset));
		/// <summary>
		/// 歌詞の位置調整リクエストイベント発生用
		/// </summary>
		/// <param name="adjustment">±単位の調整値</param>
		protected void OnRequestAdjust(int adjustment) => RequestAdjust?.Invoke(this, new EventArgs<int>(adjustment));
		/// <summary>
		/// 前の曲への移動リクエストイベント発生用
		/// </summary>
		protected void OnRequestPrevious() => RequestPrevious?.Invoke(this, new EventArgs());
		/// <summary>
		/// 一時停止/再生のリクエストイベント発生用
		/// </summary>
		protected void OnRequestPlay() => RequestPlay?.Invoke(this, new EventArgs());
		/// <summary>
		/// 次の曲への移動リクエストイベント発生用
		/// </summary>
		protected void OnRequestNext() => RequestNext?.Invoke(this, new EventArgs());

		#endregion

		/// <param name="setting">歌詞ウィンドウ情報</param>
		public LyricWindow(LyricSetting setting)
		{
			InitializeComponent();

			// Backward buttons send positive values and forward buttons negative ones, 1000 for
			// the 10 buttons and 100 for the 1 buttons, so clicking backward10 raises
			// RequestOffset with 1000. The keys are the button objects themselves, matched against
			// the click sender.
			OFFSET = new Dictionary<object, int>()
			{
				{ backward10,  1000 },
				{ backward1,    100 },
				{ forward1,    -100 },
				{ forward10,  -1000 },
			};

			// Early buttons send negative values and late buttons positive ones, 100 for the 10
			// buttons and 10 for the 1 buttons.
			ADJUST = new Dictionary<object, int>()
			{
				{ early10, -100 },
				{ early1,   -10 },
				{ late1,    +10 },
				{ late10,  +100 },
			};

			// Position and size are applied only here. ApplySetting can be called again later, but
			// it only restyles the lyric control and never moves the window.
			Left = setting.WindowPosition.X;
			Top = setting.WindowPosition.Y;
			Width = setting.WindowSize.Width;
			Height = setting.WindowSize.Height;

			ApplySetting(setting);

			// The border element is given to the helper as the title area, along with the two
			// bottom corners lc and rc. This must come after InitializeComponent so that those
			// elements exist.
			HELPER = new BorderlessWindowHelper(this)
			{
				Title = border,
				BottomLeftCorner = lc,
				BottomRightCorner = rc,
			};

			TIMER.Tick += TIMER_Tick;
		}

		/// <summary>
		/// 歌詞の表示に関する情報（フォント、カラー、不透明度など）を適応する
		/// </summary>
		/// <param name="setting">歌詞ウィンドウ情報</param>
		public void ApplySetting(LyricSetting setting)
		{
			lyric.Opacity = setting.Opacity;

			// Every call creates a new FontFamily and new brushes, so calling ApplySetting again
			// replaces all lyric styling rather than merging with it.
			lyric.FontFamily = new FontFamily(setting.Font);
			lyric.FontStretch = setting.FontStretch;
			lyric.FontStyle = setting.FontStyle;
			lyric.FontSize = setting.FontSize;
			lyric.FontWeight = setting.FontWeight;
			lyric.RubyFontSize = setting.RubySize;

			lyric.Foreground = new SolidColorBrush(setting.FontColor);
			lyric.RubyForeground = new SolidColorBrush(setting.RubyColor);
			lyric.Stroke = new SolidColorBrush(setting.StrokeColor);

			lyric.StrokeThickness = setting.StrokeThickness;

			lyric.RubyBaselineOffset = setting.RubyOffset;
		}

		/// <summary>
		/// 歌詞の文字列を表示する
		/// </summary>
		/// <param name="text">歌詞の文字列</param>
		public void ShowLyric(string text)
		{
			lyric.Text = text;
		}

		/// <summary>
		/// プレイコントローラの再生/停止ボタンのコンテンツを変更する
		/// </summary>
		/// <param name="content">ボタンに表示する情報</param>
		/// <param name="tooltip">ボタンの説明</param>
		public void ChangePlayButton(object content, string tooltip)
		{
			play.Content = content;
			play.ToolTip = tooltip;
		}

		#region ウィンドウイベント

		private void Window_MouseEnter(object sender, MouseEventArgs e)
		{
			ShowMenu();
		}

		private void Window_MouseLeave(object sender, MouseEventArgs e)
		{
			HideMenu();
		}

		#endregion

		#region 便利なメソッド

		/// <summary>
		/// Stopping the timer first cancels a pending hide from an earlier mouse leave, so quickly
		/// re-entering keeps the controls visible.
		/// </summary>
		private void ShowMenu()
		{
			TIMER.Stop();
			ChangeVisibility(true);
		}

		private void HideMenu()
		{
			TIMER.Start();
		}

		/// <summary>
		/// Stopping the timer makes the hide happen once per leave instead of repeating every five
		/// seconds.
		/// </summary>
		private void TIMER_Tick(object sender, EventArgs e)
		{
			TIMER.Stop();
			ChangeVisibility(false);
		}

		/// <summary>
		/// Hidden, unlike Collapsed, keeps the layout space of the player, toolbar and border, so
		/// the lyric does not shift when they appear or vanish.
		/// </summary>
		public void ChangeVisibility(bool visible)
		{
			var visibility = visible ? Visibility.Visible : Visibility.Hidden;

			player.Visibility = toolbar.Visibility = border.Visibility = visibility;
		}

		#endregion

		#region コントローラーイベント

		/// <summary>
		/// Opens a dialog prefilled with a sample lyric and shows the entered text directly,
		/// without raising any request event.
		/// </summary>
		private void Test_PreviewMouseLeftButtonDown(object sender, MouseButtonEventArgs e)
		{
			var text = InputBox.Show(
				Application.Current.Resources["InputSampleLyricMessage"].ToString(),
				"",
				"これは五十鈴(いすず)の車(くるま)"
			);

			// An empty answer leaves the current lyric unchanged.
			if (text.Length > 0)
				ShowLyric(text);
		}

		private void Reload_Click(object sender, RoutedEventArgs e)
		{
			OnRequestReload();
		}

		private void Save_Click(object sender, RoutedEventArgs e)
		{
			OnRequestSave();
		}

		private void Offset_Click(object sender, RoutedEventArgs e)
		{
			// The sender must be one of the four offset buttons; any other sender makes the
			// dictionary lookup throw KeyNotFoundException.
			OnRequestOffset(OFFSET[sender]);
		}

		private void Adjust_Click(object sender, RoutedEventArgs e)
		{
			// As with offsets, only the four adjust buttons are valid senders.
			OnRequestAdjust(ADJUST[sender]);
		}

		private void Previous_Click(object sender, RoutedEventArgs e)
		{
			OnRequestPrevious();
		}

		private void Play_Click(object sender, RoutedEventArgs e)
		{
			OnRequestPlay();
		}

		private void Next_Click(object sender, RoutedEventArgs e)
		{
			OnRequestNext();
		}

		#endregion
	}
}
