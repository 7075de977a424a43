/*
 * Holds a color style's settings and stores them through ISerializable: the constructor that takes
 * SerializationInfo reads each value by key, and GetObjectData writes the same keys, so the two
 * must stay in step. Colors come in three groups of eight stored values each, and none is derived
 * from another inside this class. The three brightness levels are clamped into adjacent bands,
 * 0.01 to 0.35, 0.35 to 0.65 and 0.65 to 0.99. Deserialization assigns through the same clamping
 * setters.
 */
using System;
using System.Runtime.Serialization;
using System.Windows.Media;

namespace RalnoBex.Settings {
    /// <summary>
    /// 管理<see cref="RalnoBex.Style"/>的設定檔。
    /// </summary>
    [Obsolete]
    public class StyleSetting : ISerializable {
        /// <summary>
        /// 取得或設定整體明度。
        /// </summary>
        public LuminanceMode LuminanceMode { get; set; }

        /// <summary>
        /// 控制顏色組中是否僅允許使用黑色與白色。
        /// </summary>
        public bool UseBlackAndWhiteTextOnly { get; set; }

        /// <summary>
        /// 取得 Style 的顏色風格類型。
        /// </summary>
        public StyleType Type { get; set; } = StyleType.Monochrome;

        #region 主色調

        /// <summary>
        /// 取得或設定基調色彩。
        /// </summary>
        public Color PrimaryColor { get; set; } = Colors.Gray;

        /// <summary>
        /// 取得或設定主要背景的色彩。
        /// </summary>
        public Color PrimaryDarkBackground { get; set; }

        /// <summary>
        /// 取得或設定主要背景的色彩。
        /// </summary>
        public Color PrimaryBrightBackground { get; set; }

        /// <summary>
        /// 取得或設定主要背景的灰階。
        /// </summary>
        public Color PrimaryGrayscale { get; set; }

        /// <summary>
        /// 取得或設定主要文字的色彩。
        /// </summary>
        public Color PrimaryText { get; set; }

        /// <summary>
        /// 取得或設定主要基調色。
        /// </summary>
        public Color DarkPrimaryColor { get; set; }

        /// <summary>
        /// 取得或設定主要基調色。
        /// </summary>
        public Color MiddlePrimaryColor { get; set; }

        /// <summary>
        /// 取得或設定主要基調色。
        /// </summary>
        public Color BrightPrimaryColor { get; set; }

        #endregion 主色調

        #region 輔助色

        /// <summary>
        /// 取得或設定次要的輔助色彩。
        /// </summary>
        public Color SecondaryColor { get; set; } = Colors.White;

        /// <summary>
        /// 取得或設定次要背景的色彩。
        /// </summary>
        public Color SecondaryDarkBackground { get; set; }

        /// <summary>
        /// 取得或設定次要背景的色彩。
        /// </summary>
        public Color SecondaryBrightBackground { get; set; }

        /// <summary>
        /// 取得或設定次要背景的灰階。
        /// </summary>
        public Color SecondaryGrayscale { get; set; }

        /// <summary>
        /// 取得或設定次要文字的色彩。
        /// </summary>
        public Color SecondaryText { get; set; }

        /// <summary>
        /// 取得或設定次要基調色。
        /// </summary>
        public Color DarkSecondaryColor { get; set; }

        /// <summary>
        /// 取得或設定次要基調色。
        /// </summary>
        public Color MiddleSecondaryColor { get; set; }

        /// <summary>
        /// 取得或設定次要基調色。
        /// </summary>
        public Color BrightSecondaryColor { get; set; }

        #endregion 輔助色

        #region 配色

        /// <summary>
        /// 取得或設定裝飾色彩。
        /// </summary>
        public Color DecorativeColor { get; set; }

        /// <summary>
        /// 取得或設定裝飾背景的色彩。
        /// </summary>
        public Color DecorativeDarkBackground { get; set; }

        /// <summary>
        /// 取得或設定裝飾背景的色彩。
        /// </summary>
        public Color DecorativeBrightBackground { get; set; }

        /// <summary>
        /// 取得或設定裝飾背景的灰階。
        /// </summary>
        public Color DecorativeGrayscale { get; set; }

        /// <summary>
        /// 取得或設定裝飾文字的色彩。
        /// </summary>
        public Color DecorativeText { get; set; }

        /// <summary>
        /// 取得或設定裝飾基調色。
        /// </summary>
        public Color DarkDecorativeColor { get; set; }

        /// <summary>
        /// 取得或設定裝飾基調色。
        /// </summary>
        public Color MiddleDecorativeColor { get; set; }

        /// <summary>
        /// 取得或設定裝飾基調色。
        /// </summary>
        public Color BrightDecorativeColor { get; set; }

        /// <summary>
        /// 取得或設定暗部亮度。
        /// </summary>
        public double LowBrightness {
            get {
                return _lowBrightness;
            }
            set {
                // Out-of-range input is clamped rather than rejected: 0.5 becomes 0.35 and 0
                // becomes 0.01, and the equality check then compares the clamped value. Each
                // setter checks only its own band, so Low and Middle can both hold 0.35.
                if (value < 0.01) {
                    value = 0.01;
                } else if (value > 0.35) {
                    value = 0.35;
                }
                if (value == _lowBrightness) {
                    return;
                }
                _lowBrightness = value;
            }
        }

        /// <summary>
        /// 取得或設定平均亮度。
        /// </summary>
        public double MiddleBrightness {
            get {
                return _middleBrightness;
            }
            set {
                // Band 0.35 to 0.65: 0.2 becomes 0.35 and 0.9 becomes 0.65. It shares 0.35 with
                // LowBrightness and 0.65 with HighBrightness.
                if (value < 0.35) {
                    value = 0.35;
                } else if (value > 0.65) {
                    value = 0.65;
                }
                if (value == _middleBrightness) {
                    return;
                }
                _middleBrightness = value;
            }
        }

        /// <summary>
        /// 取得或設定亮部亮度。
        /// </summary>
        public double HighBrightness {
            get {
                return _highBrightness;
            }
            set {
                // Band 0.65 to 0.99: 0.5 becomes 0.65 and 1.0 becomes 0.99, so the value never
                // reaches 1.
                if (value < 0.65) {
                    value = 0.65;
                } else if (value > 0.99) {
                    value = 0.99;
                }
                if (value == _highBrightness) {
                    return;
                }
                _highBrightness = value;
            }
        }

        /// <summary>
        /// 取得或設定配色組共用的預設透明度值。
        /// </summary>
        public byte Alpha { get; set; }

        /// <summary>
        /// 取得或設定配色組共用的亮澤度值。
        /// </summary>
        public byte Gloss { get; set; }

        /// <summary>
        /// 取得或設定配色組共用的陰影度值。
        /// </summary>
        public byte Shadow { get; set; }

        #endregion 配色

        /// <summary>
        /// The defaults 0.2, 0.5 and 0.8 lie inside their bands; they are set on the fields, so no
        /// clamping applies.
        /// </summary>
        private double _lowBrightness    = .2;

        private double _middleBrightness = .5;

        private double _highBrightness   = .8;

        /// <summary>
        /// Leaves every default in place: Monochrome, a gray primary, a white secondary and the
        /// brightness field values.
        /// </summary>
        public StyleSetting() { }

        /// <summary>
        /// Chaining to this() runs the default constructor first, then every property is
        /// overwritten from info. Each key read here must have been written by GetObjectData; the
        /// getters throw SerializationException for a missing key, so data lacking any one key
        /// cannot be read.
        /// </summary>
        public StyleSetting(SerializationInfo info, StreamingContext context)
            : this() {
            // Enums are written as boxed objects and come back through GetValue with the enum
            // type, then are cast.
            Type = (StyleType) info.GetValue("Type", typeof(StyleType));
            LuminanceMode = (LuminanceMode) info.GetValue("LuminanceMode", typeof(LuminanceMode));

            UseBlackAndWhiteTextOnly = info.GetBoolean("UseBlackAndWhiteTextOnly");

            // Colors are written as objects and read back with GetValue and a cast to Color.
            PrimaryColor = (Color) info.GetValue("PrimaryColor", typeof(Color));
            // The stored key "PrimaryBackground" maps to the Bright background; the Dark
            // background has a key of its own.
            PrimaryDarkBackground = (Color) info.GetValue("PrimaryDarkBackground", typeof(Color));
            PrimaryBrightBackground = (Color) info.GetValue("PrimaryBackground", typeof(Color));
            PrimaryGrayscale = (Color) info.GetValue("PrimaryGrayscale", typeof(Color));
            PrimaryText = (Color) info.GetValue("PrimaryText", typeof(Color));
            // The dark, middle and bright tone variants are separate stored values.
            DarkPrimaryColor = (Color) info.GetValue("DarkPrimaryColor", typeof(Color));
            MiddlePrimaryColor = (Color) info.GetValue("MiddlePrimaryColor", typeof(Color));
            BrightPrimaryColor = (Color) info.GetValue("BrightPrimaryColor", typeof(Color));

            // The secondary group reads with the same order and key pattern as the primary group.
            SecondaryColor = (Color) info.GetValue("SecondaryColor", typeof(Color));
            // The same mapping applies here: "SecondaryBackground" holds the Bright background.
            SecondaryDarkBackground = (Color) info.GetValue("SecondaryDarkBackground", typeof(Color));
            SecondaryBrightBackground = (Color) info.GetValue("SecondaryBackground", typeof(Color));
            SecondaryGrayscale = (Color) info.GetValue("SecondaryGrayscale", typeof(Color));
            SecondaryText = (Color) info.GetValue("SecondaryText", typeof(Color));
            DarkSecondaryColor = (Color) info.GetValue("DarkSecondaryColor", typeof(Color));
            MiddleSecondaryColor = (Color) info.GetValue("MiddleSecondaryColor", typeof(Color));
            BrightSecondaryColor = (Color) info.GetValue("BrightSecondaryColor", typeof(Color));

            // The decorative group follows the same pattern.
            DecorativeColor = (Color) info.GetValue("DecorativeColor", typeof(Color));
            // Here too "DecorativeBackground" holds the Bright background.
            DecorativeDarkBackground = (Color) info.GetValue("DecorativeDarkBackground", typeof(Color));
            DecorativeBrightBackground = (Color) info.GetValue("DecorativeBackground", typeof(Color));
            DecorativeGrayscale = (Color) info.GetValue("DecorativeGrayscale", typeof(Color));
            DecorativeText = (Color) info.GetValue("DecorativeText", typeof(Color));
            DarkDecorativeColor = (Color) info.GetValue("DarkDecorativeColor", typeof(Color));
            MiddleDecorativeColor = (Color) info.GetValue("MiddleDecorativeColor", typeof(Color));
            BrightDecorativeColor = (Color) info.GetValue("BrightDecorativeColor", typeof(Color));

            // These go through the clamping setters, so a stored value outside its band comes back
            // clamped; a LowBrightness of 0.5 reads as 0.35.
            LowBrightness = info.GetDouble("LowBrightness");
            MiddleBrightness = info.GetDouble("MiddleBrightness");
            HighBrightness = info.GetDouble("HighBrightness");
            // Alpha, Gloss and Shadow are bytes, 0 to 255, with no further range check.
            Alpha = info.GetByte("Alpha");
            Gloss = info.GetByte("Gloss");
            Shadow = info.GetByte("Shadow");
        }

        /// <summary>
        /// Writes every property under the key the constructor reads. Renaming a key or adding a
        /// property needs the same change on both sides, or reading fails on a missing key.
        /// </summary>
        public void GetObjectData(SerializationInfo info, StreamingContext context) {
            // Enums go in through AddValue(string, object), matching the GetValue reads.
            info.AddValue("Type", Type);
            info.AddValue("LuminanceMode", LuminanceMode);

            info.AddValue("UseBlackAndWhiteTextOnly", UseBlackAndWhiteTextOnly);

            // Each Color struct goes in boxed through the object overload.
            info.AddValue("PrimaryColor", PrimaryColor);
            info.AddValue("PrimaryDarkBackground", PrimaryDarkBackground);
            // The Bright background is written under the key without Bright, the one the
            // deserializing constructor reads it from.
            info.AddValue("PrimaryBackground", PrimaryBrightBackground);
            info.AddValue("PrimaryGrayscale", PrimaryGrayscale);
            info.AddValue("PrimaryText", PrimaryText);
            info.AddValue("DarkPrimaryColor", DarkPrimaryColor);
            info.AddValue("MiddlePrimaryColor", MiddlePrimaryColor);
            info.AddValue("BrightPrimaryColor", BrightPrimaryColor);

            // Groups are written in the order the constructor reads them, though lookup by name
            // does not depend on order.
            info.AddValue("SecondaryColor", SecondaryColor);
            info.AddValue("SecondaryDarkBackground", SecondaryDarkBackground);
            // The same key pairing holds for the secondary Bright background.
            info.AddValue("SecondaryBackground", SecondaryBrightBackground);
            info.AddValue("SecondaryGrayscale", SecondaryGrayscale);
            info.AddValue("SecondaryText", SecondaryText);
            info.AddValue("DarkSecondaryColor", DarkSecondaryColor);
            info.AddValue("MiddleSecondaryColor", MiddleSecondaryColor);
            info.AddValue("BrightSecondaryColor", BrightSecondaryColor);

            info.AddValue("DecorativeColor", DecorativeColor);
            info.AddValue("DecorativeDarkBackground", DecorativeDarkBackground);
            // And for the decorative Bright background.
            info.AddValue("DecorativeBackground", DecorativeBrightBackground);
            info.AddValue("DecorativeGrayscale", DecorativeGrayscale);
            info.AddValue("DecorativeText", DecorativeText);
            info.AddValue("DarkDecorativeColor", DarkDecorativeColor);
            info.AddValue("MiddleDecorativeColor", MiddleDecorativeColor);
            info.AddValue("BrightDecorativeColor", BrightDecorativeColor);

            // The properties already hold clamped values, so these always lie in their bands.
            info.AddValue("LowBrightness", LowBrightness);
            info.AddValue("MiddleBrightness", MiddleBrightness);
            info.AddValue("HighBrightness", HighBrightness);
            // Written as bytes, matching GetByte on the read side.
            info.AddValue("Alpha", Alpha);
            info.AddValue("Gloss", Gloss);
            info.AddValue("Shadow", Shadow);
        }
    }
}
