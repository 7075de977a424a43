/*
 * Builds named brush sets and writes them into the application resources to restyle the program.
 * ApplyStyle chooses a builder from SETTING.Type: system colours, sets derived from one or three
 * base colours, those sets plus a vertical gradient background, or fully manual colours. Each
 * builder fills dictionaries keyed 1, 1t, 1b, 1f, 1m, 1h, 1d and mask. ApplyColorList then maps
 * the primary, secondary and decorative sets onto fixed resource keys, and UseBlackAndWhiteText
 * can force the text colours to black or white.
 */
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
			// A null setting fails here rather than at the first ApplyStyle call.
			SETTING = setting ?? throw new ArgumentNullException(nameof(setting));
		}

		/// <summary>
		/// スタイルを適応する
		/// </summary>
		public void ApplyStyle()
		{
			// Manual and any unlisted type both fall through to ApplyManualStyle.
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
			// Uses the current system brushes. The same set fills all three roles, so 1m and 1h
			// both give the highlight brush.
			var COLOR = new Dictionary<string, Brush>
			{
				{ "1", SystemColors.ActiveCaptionBrush },
				{ "1t", SystemColors.ActiveCaptionTextBrush },
				{ "1b", SystemColors.ControlBrush },
				{ "1f", SystemColors.ControlTextBrush },
				{ "1m", SystemColors.HighlightBrush },
				{ "1h", SystemColors.HighlightBrush },
				{ "1d", SystemColors.GrayTextBrush },
				{ "mask", SystemColors.ControlLightBrush },
			};
			ApplyColorList(COLOR, COLOR, COLOR);
		}

		private void ApplyMonochromeStyle()
		{
			// A single set derived from the primary colour serves all three roles.
			var COLOR = CalculateMonochromeColorList(SETTING.PrimaryColor);
			ApplyColorList(COLOR, COLOR, COLOR);
		}

		/// <summary>
		/// 配色組をリソースに適応する：タイトルと枠は基調、背景と文字は補助、強調は装飾の配色組
		/// </summary>
		private void ApplyColorList(Dictionary<string, Brush> primary, Dictionary<string, Brush> secondary, Dictionary<string, Brush> decorative)
		{
			// Brushes are replaced in the application resources, so DynamicResource references
			// such as TitleBrush pick up the new values. Every key read here must exist in each
			// list, or the indexer throws.
			var RD = Application.Current.Resources;

			RD["BackgroundBrush"] = secondary["1b"];
			RD["BorderBrush"] = primary["1d"];
			RD["TitleBrush"] = primary["1"];
			RD["TitleContentBrush"] = primary["1t"];
			RD["TitleButtonBrush"] = primary["1"];
			RD["TitleButtonContentBrush"] = primary["1t"];
			RD["PlaylistBrush"] = secondary["1b"];
			RD["PlaylistContentBrush"] = secondary["1f"];
			RD["PlaylistHighlightBrush"] = decorative["1h"];
			RD["PlaybackBrush"] = secondary["1b"];
			RD["PlaybackContentBrush"] = secondary["1f"];
			RD["StatusBrush"] = secondary["1b"];
			RD["StatusContentBrush"] = secondary["1f"];
			RD["SettingBrush"] = secondary["1b"];
			RD["SettingContentBrush"] = secondary["1f"];
			RD["SettingSelectionBrush"] = decorative["1m"];
			RD["SettingHighlightBrush"] = decorative["1h"];
			RD["SettingContentDisableBrush"] = secondary["1d"];
			RD["ButtonHoverBrush"] = decorative["mask"];
		}

		private void ApplyAutoColorationStyle()
		{
			// Each role gets its own set derived from its own base colour.
			ApplyColorList(CalculateMonochromeColorList(SETTING.PrimaryColor),
				CalculateMonochromeColorList(SETTING.SecondaryColor),
				CalculateMonochromeColorList(SETTING.DecorativeColor));
		}

		/// <summary>
		/// 背景は基調の背景色から補助の背景色への縦のグラデーション
		/// </summary>
		private void ApplyAutoGradientStyle()
		{
			var primary = CalculateMonochromeColorList(SETTING.PrimaryColor);
			var secondary = CalculateMonochromeColorList(SETTING.SecondaryColor);
			ApplyColorList(primary, secondary, CalculateMonochromeColorList(SETTING.DecorativeColor));

			var RD = Application.Current.Resources;
			// The casts hold because CalculateMonochromeColorList builds 1b as a SolidColorBrush.
			// An angle of 90 runs from top to bottom, from the primary 1b shade to the secondary
			// one. One brush instance is shared by the five background keys and overwrites what
			// ApplyColorList just set.
			var gradient = new LinearGradientBrush(((SolidColorBrush)primary["1b"]).Color, ((SolidColorBrush)secondary["1b"]).Color, 90);
			foreach (var key in new[] { "BackgroundBrush", "PlaylistBrush", "PlaybackBrush", "StatusBrush", "SettingBrush" })
				RD[key] = gradient;
		}

		private void ApplyManualStyle()
		{
			ApplyColorList(
				CalculateManualColorList(SETTING.PrimaryColor, SETTING.PrimaryText, SETTING.DarkPrimaryColor, SETTING.MiddlePrimaryColor, SETTING.BrightPrimaryColor),
				CalculateManualColorList(SETTING.SecondaryColor, SETTING.SecondaryText, SETTING.DarkSecondaryColor, SETTING.MiddleSecondaryColor, SETTING.BrightSecondaryColor),
				CalculateManualColorList(SETTING.DecorativeColor, SETTING.DecorativeText, SETTING.DarkDecorativeColor, SETTING.MiddleDecorativeColor, SETTING.BrightDecorativeColor));
		}

		/// <summary>
		/// 手動の色から配色組を作る：背景は暗、選択は中、強調は明の色
		/// </summary>
		private Dictionary<string, Brush> CalculateManualColorList(Color main, Color text, Color dark, Color middle, Color bright)
		{
			// Unlike the derived sets, 1t and 1f both use the given text colour, 1d repeats the
			// main colour, and mask is the text colour at alpha 0x20.
			return UseBlackAndWhiteText(new Dictionary<string, Brush>
			{
				{ "1", new SolidColorBrush(main) },
				{ "1t", new SolidColorBrush(text) },
				{ "1b", new SolidColorBrush(dark) },
				{ "1f", new SolidColorBrush(text) },
				{ "1m", new SolidColorBrush(middle) },
				{ "1h", new SolidColorBrush(bright) },
				{ "1d", new SolidColorBrush(main) },
				{ "mask", new SolidColorBrush(ColorExtension.FromArgb(0x20, text)) },
			}, main);
		}

		/// <summary>
		/// 白黒の文字のみを使う場合、文字の色を暗い背景には白、明るい背景には黒にする
		/// </summary>
		private Dictionary<string, Brush> UseBlackAndWhiteText(Dictionary<string, Brush> list, Color main)
		{
			// Both text keys get the same brush. The main colour, not the 1b background, decides
			// between white and black.
			if (SETTING.UseBlackAndWhiteTextOnly)
				list["1t"] = list["1f"] = CalculateDarkMode(SETTING.LuminanceMode, main) ? Brushes.White : Brushes.Black;
			return list;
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
					// Example of the auto case: a main colour whose grayscale red is 100 is below
					// 128, so the dark theme and white text apply; 128 or above counts as light.
					return main.Grayscale(AlphaCalculation.Ignore).R < GRAY;
			}
		}

		private Dictionary<string, Brush> CalculateMonochromeColorList(Color main)
		{
			var low = SETTING.LowBrightness;
			var middle = SETTING.MiddleBrightness;
			var high = SETTING.HighBrightness;

			// The four values from ToHsl are passed back into FromHsl unchanged, except where one
			// is offset or replaced below.
			var (H0, S0, L0, D0) = main.ToHsl();

			// 1t uses low when the grayscale red exceeds 128 and high otherwise, so 128 itself
			// takes high.
			var brush = new Dictionary<string, Brush>(10)
			{
				{ "1", new SolidColorBrush(main) },
				{ "1m", new SolidColorBrush(
					ColorExtension.FromHsl(H0, S0, L0, middle))
				},
				{ "1t", new SolidColorBrush(
					ColorExtension.FromHsl(H0, S0, L0, main.Grayscale(AlphaCalculation.Ignore).R > GRAY ? low : high))
				},
			};

			// The two branches mirror each other. Dark lowers the fourth value by .3 for 1b and
			// raises it by .6 for 1f, while light does the opposite. 1h takes the low brightness
			// when dark and the high brightness when light.
			if (CalculateDarkMode(SETTING.LuminanceMode, main))
			{
				brush.Add("1b", new SolidColorBrush(ColorExtension.FromHsl(H0, S0, L0 - .1, D0 - .3)));
				// L0 is lowered by .1 only when it is above .05, so small values stay as they are.
				brush.Add("1f", new SolidColorBrush(ColorExtension.FromHsl(H0, S0, L0 > .05 ? L0 - .1 : L0, D0 + .6)));
				brush.Add("1h", new SolidColorBrush(ColorExtension.FromHsl(H0, S0, L0 - .5, low)));
				brush.Add("1d", new SolidColorBrush(ColorExtension.FromHsl(H0, S0, L0, middle)));
				// The hover mask is white at alpha 0x20 on dark themes and black on light ones.
				brush.Add("mask", new SolidColorBrush(ColorExtension.FromArgb(0x20, Colors.White)));
			}
			else
			{
				brush.Add("1b", new SolidColorBrush(ColorExtension.FromHsl(H0, S0, L0 - .1, D0 + .3)));
				brush.Add("1f", new SolidColorBrush(ColorExtension.FromHsl(H0, S0, L0 > .05 ? L0 - .1 : L0, D0 - .6)));
				brush.Add("1h", new SolidColorBrush(ColorExtension.FromHsl(H0, S0, L0 - .5, high)));
				brush.Add("1d", new SolidColorBrush(ColorExtension.FromHsl(H0, S0, L0, middle)));
				brush.Add("mask", new SolidColorBrush(ColorExtension.FromArgb(0x20, Colors.Black)));
			}

			return UseBlackAndWhiteText(brush, main);
		}
	}
}
