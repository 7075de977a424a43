using System;
using System.Collections.Generic;
using System.Windows;
using System.Windows.Media;

using RalnoBex.Settings;

using JTool.Helpers;

namespace RalnoBex
{
	/// <summary>
	/// スタイルを管理するクラス
	/// </summary>
	[Obsolete]
	public class StyleManager
	{
		/// <summary>
		/// 指定色[輝度値]：128
		/// </summary>
		const byte GRAY = 128;

		/// <summary>
		/// この値より後を明るいとみなします
		/// </summary>
		const float LIGHT_BG_GATE = 0.97f;

		/// <summary>
		/// この値より前を暗いとみなします
		/// </summary>
		const float DARK_BG_GATE = 0.03f;

		/// <summary>
		/// スタイル情報
		/// </summary>
		private readonly StyleSetting SETTING;

		/// <summary>
		/// インスタンスを初期化する
		/// </summary>
		/// <param name="setting">スタイル情報</param>
		public StyleManager(StyleSetting setting)
		{
			SETTING = setting ?? throw new ArgumentNullException(nameof(setting));
		}

		/// <summary>
		/// スタイルを適応する
		/// </summary>
		public void ApplyStyle()
		{
			switch (SETTING.Type)
			{
				case StyleType.Classic:
					ApplyClassicStyle();
					break;
				case StyleType.Monochrome:
					ApplyMonochromeStyle();
					break;
				case StyleType.AutoColoration:
					ApplyAutoColorationStyle();
					break;
				case StyleType.AutoGradient:
					ApplyAutoGradientStyle();
					break;

				// Manual and any unlisted StyleType value both go to ApplyManualStyle.
				case StyleType.Manual:
				default:
					ApplyManualStyle();
					break;
			}
		}

		/// <summary>
		/// クラシックなスタイルを適応する
		/// </summary>
		private void ApplyClassicStyle()
		{

		}

		private void ApplyMonochromeStyle()
		{
			// Brushes are replaced in the application resources, so DynamicResource references
			// such as TitleBrush pick up the new values. Every key read here must exist in COLOR,
			// or the indexer throws.
			var RD = Application.Current.Resources;
			var COLOR = CalculateMonochromeColorList();

			RD["BackgroundBrush"] = COLOR["1b"];
			RD["BorderBrush"] = COLOR["1d"];
			RD["TitleBrush"] = COLOR["1"];
			RD["TitleContentBrush"] = COLOR["1t"];
			RD["TitleButtonBrush"] = COLOR["1"];
			RD["TitleButtonContentBrush"] = COLOR["1t"];
			RD["PlaylistBrush"] = COLOR["1b"];
			RD["PlaylistContentBrush"] = COLOR["1f"];
			RD["PlaylistHighlightBrush"] = COLOR["1h"];
			RD["PlaybackBrush"] = COLOR["1b"];
			RD["PlaybackContentBrush"] = COLOR["1f"];
			RD["StatusBrush"] = COLOR["1b"];
			RD["StatusContentBrush"] = COLOR["1f"];
			RD["SettingBrush"] = COLOR["1b"];
			RD["SettingContentBrush"] = COLOR["1f"];
			RD["SettingSelectionBrush"] = COLOR["1m"];
			RD["SettingHighlightBrush"] = COLOR["1h"];
			RD["SettingContentDisableBrush"] = COLOR["1d"];
			RD["ButtonHoverBrush"] = COLOR["mask"];
		}

		private void ApplyAutoColorationStyle()
		{

		}

		private void ApplyAutoGradientStyle()
		{

		}

		private void ApplyManualStyle()
		{

		}

		/// <summary>
		/// ルミナンスモードと背景色から、ダークテーマを使用するかを判定する
		/// </summary>
		/// <param name="mode">ルミナンスモード</param>
		/// <param name="main">背景色</param>
		/// <returns>true: ダークテーマ</returns>
		private bool CalculateDarkMode(LuminanceMode mode, Color main)
		{
			switch (mode)
			{
				case LuminanceMode.Light:
					return false;

				case LuminanceMode.Dark:
					return true;

				default:  /* 背景色の輝度値 */
					// Only the red channel of the grayscale colour is compared, and exactly 128
					// counts as light.
					return main.Grayscale(System.Windows.Media.AlphaCalculation.Ignore).R < GRAY;
			}
		}

		private Dictionary<string, Brush> CalculateMonochromeColorList()
		{
			// The names cross: middle holds LowBrightness, high holds MiddleBrightness and low
			// holds HighBrightness.
			var main = SETTING.PrimaryColor;
			var middle = SETTING.LowBrightness;
			var high = SETTING.MiddleBrightness;
			var low = SETTING.HighBrightness;

			var (H0, S0, L0, D0) = main.ToHsl();

			// 1t uses middle when the grayscale red exceeds 128 and low otherwise, so 128 itself
			// takes low.
			var brush = new Dictionary<string, Brush>(10)
			{
				{ "1", new SolidColorBrush(main) },
				{ "1m", new SolidColorBrush(
					ColorExtension.FromHsl(H0, S0, L0, high))
				},
				{ "1t", new SolidColorBrush(
					ColorExtension.FromHsl(H0, S0, L0, main.Grayscale(System.Windows.Media.AlphaCalculation.Ignore).R > GRAY ? middle : low))
				},
			};

			if (CalculateDarkMode(SETTING.LuminanceMode, main))
			{
				// In the dark branch 1b lowers the fourth component by 0.3 and 1f raises it by
				// 0.6; the light branch swaps both signs.
				brush.Add("1b", new SolidColorBrush(ColorExtension.FromHsl(H0, S0, L0 - .1, D0 - .3)));
				// Lightness drops by 0.1 only when L0 exceeds 0.05, so L0 0.5 gives 0.4 while L0
				// 0.03 stays 0.03.
				brush.Add("1f", new SolidColorBrush(ColorExtension.FromHsl(H0, S0, L0 > .05 ? L0 - .1 : L0, D0 + .6)));
				brush.Add("1h", new SolidColorBrush(ColorExtension.FromHsl(H0, S0, L0 - .5, middle)));
				brush.Add("1d", new SolidColorBrush(ColorExtension.FromHsl(H0, S0, L0, high)));
				// Alpha 0x20 is 32 of 255, about 12.5% opacity; the mask is white in the dark
				// branch and black in the light branch.
				brush.Add("mask", new SolidColorBrush(ColorExtension.FromArgb(0x20, Colors.White)));
			}
			else
			{
				brush.Add("1b", new SolidColorBrush(ColorExtension.FromHsl(H0, S0, L0 - .1, D0 + .3)));
				brush.Add("1f", new SolidColorBrush(ColorExtension.FromHsl(H0, S0, L0 > .05 ? L0 - .1 : L0, D0 - .6)));
				brush.Add("1h", new SolidColorBrush(ColorExtension.FromHsl(H0, S0, L0 - .5, low)));
				brush.Add("1d", new SolidColorBrush(ColorExtension.FromHsl(H0, S0, L0, high)));
				brush.Add("mask", new SolidColorBrush(ColorExtension.FromArgb(0x20, Colors.Black)));
			}

			return brush;
		}
	}
}
