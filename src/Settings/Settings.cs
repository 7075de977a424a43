/*
 * Holds the application's user settings in nested groups and persists them as one file.
 * GeneralSetting, PlaybackSetting and LyricSetting each start from property initializer defaults.
 * Each implements ISerializable by writing every property under a string key in GetObjectData and
 * reading the same keys back in a deserialization constructor. Setting nests these groups plus a
 * StyleSetting in the same way. Setting's static LoadFromFile and SaveToFile send the whole tree
 * through one shared property controller built on a JSON formatter, and they report failure as
 * null or false rather than throwing.
 */
using JTool.FileSystems;
using JTool.FileSystems.Formatters;
using JTool.FileSystems.PropertyControllers;
using System;
using System.IO;
using System.Runtime.Serialization;
using System.Text;
using System.Windows;
using System.Windows.Media;

namespace RalnoBex.Settings
{
    /// <summary>
    /// Window and application preferences. WindowState has no initializer, so a new instance starts
    /// at the enum's default value, and OutputLog starts false.
    /// </summary>
    public class GeneralSetting : ISerializable
    {
        public string Language { get; set; } = "en_US";
        public string Icon { get; set; } = "Dingbat";
        public bool Portable { get; set; } = true;
        public bool RememberWindowSize { get; set; } = true;
        public WindowState WindowState { get; set; }
        public Size WindowSize { get; set; } = new Size(800, 450);
        public bool RememberWindowPosition { get; set; } = true;
        public Point WindowPosition { get; set; } = new Point(200, 200);
        public bool MinimizeToTray { get; set; } = true;
        public bool CloseToTray { get; set; } = true;
        public bool OutputLog { get; set; }

        /// <summary>
        /// Used for plain construction and as the this() target of the deserialization constructor,
        /// so every initializer default is applied before any stored value.
        /// </summary>
        public GeneralSetting() : base() { }

        /// <summary>
        /// Chains to this() so the initializers run first, then overwrites every property from
        /// info. SerializationInfo throws when a requested key is absent, so each name read here
        /// must match a name written by GetObjectData exactly.
        /// </summary>
        public GeneralSetting(SerializationInfo info, StreamingContext context) :
            this()
        {
            Language = info.GetString("Language");
            Icon = info.GetString("Icon");
            Portable = info.GetBoolean("Portable");
            RememberWindowSize = info.GetBoolean("RememberWindowSize");
            WindowState = (WindowState)info.GetValue("WindowState", typeof(WindowState));
            WindowSize = (Size)info.GetValue("WindowSize", typeof(Size));
            RememberWindowPosition = info.GetBoolean("RememberWindowPosition");
            WindowPosition = (Point)info.GetValue("WindowPosition", typeof(Point));
            MinimizeToTray = info.GetBoolean("MinimizeToTray");
            CloseToTray = info.GetBoolean("CloseToTray");
            OutputLog = info.GetBoolean("OutputLog");
        }

        /// <summary>
        /// Writes one entry per property. These key names are the contract the deserialization
        /// constructor reads, so adding a property means adding it in both places.
        /// </summary>
        public void GetObjectData(SerializationInfo info, StreamingContext context)
        {
            info.AddValue("Language", Language);
            info.AddValue("Icon", Icon);
            info.AddValue("Portable", Portable);
            info.AddValue("RememberWindowSize", RememberWindowSize);
            info.AddValue("WindowState", WindowState);
            info.AddValue("WindowSize", WindowSize);
            info.AddValue("RememberWindowPosition", RememberWindowPosition);
            info.AddValue("WindowPosition", WindowPosition);
            info.AddValue("MinimizeToTray", MinimizeToTray);
            info.AddValue("CloseToTray", CloseToTray);
            info.AddValue("OutputLog", OutputLog);
        }
    }

    /// <summary>
    /// Lyric window placement and text appearance, with separate size, offset and colour values for
    /// the ruby text and a stroke colour and thickness, all persisted like the other groups.
    /// </summary>
    public class LyricSetting : ISerializable
    {
        public bool LoadLyric { get; set; } = true;
        public double Opacity { get; set; } = 1;
        public Size WindowSize { get; set; } = new Size(800, 150);
        public Point WindowPosition { get; set; } = new Point(600, 800);
        public string Font { get; set; } = "microsoft jhenghei";
        public FontStyle FontStyle { get; set; } = FontStyles.Normal;
        public FontWeight FontWeight { get; set; } = FontWeights.Normal;
        public FontStretch FontStretch { get; set; } = FontStretches.Normal;
        public double FontSize { get; set; } = 48;
        public Color FontColor { get; set; } = Colors.White;
        public double RubySize { get; set; } = 24;
        public double RubyOffset { get; set; } = 0;
        public Color RubyColor { get; set; } = Colors.White;
        public Color StrokeColor { get; set; } = Colors.Black;
        public double StrokeThickness { get; set; } = 4;

        public LyricSetting() : base() { }

        public LyricSetting(SerializationInfo info, StreamingContext context) :
            this()
        {
            LoadLyric = info.GetBoolean("LoadLyric");
            Opacity = info.GetDouble("Opacity");
            WindowSize = (Size)info.GetValue("WindowSize", typeof(Size));
            WindowPosition = (Point)info.GetValue("WindowPosition", typeof(Point));
            Font = info.GetString("Font");
            // FontStyle, FontWeight, FontStretch and Color are WPF structs with no typed getter,
            // so they are read with GetValue and their type, then unboxed by a cast.
            FontStyle = (FontStyle)info.GetValue("FontStyle", typeof(FontStyle));
            FontWeight = (FontWeight)info.GetValue("FontWeight", typeof(FontWeight));
            FontStretch = (FontStretch)info.GetValue("FontStretch", typeof(FontStretch));
            FontSize = info.GetDouble("FontSize");
            FontColor = (Color)info.GetValue("FontColor", typeof(Color));
            RubySize = info.GetDouble("RubySize");
            RubyOffset = info.GetDouble("RubyOffset");
            RubyColor = (Color)info.GetValue("RubyColor", typeof(Color));
            StrokeColor = (Color)info.GetValue("StrokeColor", typeof(Color));
            StrokeThickness = info.GetDouble("StrokeThickness");
        }

        public void GetObjectData(SerializationInfo info, StreamingContext context)
        {
            info.AddValue("LoadLyric", LoadLyric);
            info.AddValue("Opacity", Opacity);
            info.AddValue("WindowSize", WindowSize);
            info.AddValue("WindowPosition", WindowPosition);
            info.AddValue("Font", Font);
            info.AddValue("FontStyle", FontStyle);
            info.AddValue("FontWeight", FontWeight);
            info.AddValue("FontStretch", FontStretch);
            info.AddValue("FontSize", FontSize);
            info.AddValue("FontColor", FontColor);
            info.AddValue("RubySize", RubySize);
            info.AddValue("RubyOffset", RubyOffset);
            info.AddValue("RubyColor", RubyColor);
            info.AddValue("StrokeColor", StrokeColor);
            info.AddValue("StrokeThickness", StrokeThickness);
        }
    }

    /// <summary>
    /// Playback preferences. Each Remember flag is stored next to a value of a matching name, and
    /// GetObjectData writes both unconditionally, whatever the flag's state.
    /// </summary>
    public class PlaybackSetting : ISerializable
    {
        public bool IgnoreBadMedia { get; set; } = true;
        public double PlaybackSpeed { get; set; } = 1;
        public double Volume { get; set; } = 0.5;
        public bool RememberUnsavedList { get; set; } = true;
        /// <summary>
        /// Starts as an empty array rather than null, whereas Playlist and Path have no initializer
        /// and start null.
        /// </summary>
        public string[] UnsavedList { get; set; } = new string[0];
        public bool RememberPlaylist { get; set; } = true;
        public string Playlist { get; set; }
        public bool RememberPath { get; set; } = true;
        public string Path { get; set; }
        public bool RememberLoopMode { get; set; } = true;
        public LoopMode LoopMode { get; set; }
        public bool RememberRandomMode { get; set; } = true;
        public RandomMode RandomMode { get; set; }
        public MediaTypeFilter MediaTypeFilter { get; set; } = MediaTypeFilter.All;

        public PlaybackSetting() : base() { }

        public PlaybackSetting(SerializationInfo info, StreamingContext context) :
            this()
        {
            IgnoreBadMedia = info.GetBoolean("IgnoreBadMedia");
            PlaybackSpeed = info.GetDouble("PlaybackSpeed");
            Volume = info.GetDouble("Volume");
            RememberUnsavedList = info.GetBoolean("RememberUnsavedList");
            // Arrays have no typed getter either, so the value is fetched with the array type and
            // cast back.
            UnsavedList = (string[])info.GetValue("UnsavedList", typeof(string[]));
            RememberPlaylist = info.GetBoolean("RememberPlaylist");
            Playlist = info.GetString("Playlist");
            RememberPath = info.GetBoolean("RememberPath");
            Path = info.GetString("Path");
            RememberLoopMode = info.GetBoolean("RememberLoopMode");
            LoopMode = (LoopMode)info.GetValue("LoopMode", typeof(LoopMode));
            RememberRandomMode = info.GetBoolean("RememberRandomMode");
            RandomMode = (RandomMode)info.GetValue("RandomMode", typeof(RandomMode));
            MediaTypeFilter = (MediaTypeFilter)info.GetValue("MediaTypeFilter", typeof(MediaTypeFilter));
        }

        public void GetObjectData(SerializationInfo info, StreamingContext context)
        {
            info.AddValue("IgnoreBadMedia", IgnoreBadMedia);
            info.AddValue("PlaybackSpeed", PlaybackSpeed);
            info.AddValue("Volume", Volume);
            info.AddValue("RememberUnsavedList", RememberUnsavedList);
            info.AddValue("UnsavedList", UnsavedList);
            info.AddValue("RememberPlaylist", RememberPlaylist);
            info.AddValue("Playlist", Playlist);
            info.AddValue("RememberPath", RememberPath);
            info.AddValue("Path", Path);
            info.AddValue("RememberLoopMode", RememberLoopMode);
            info.AddValue("LoopMode", LoopMode);
            info.AddValue("RememberRandomMode", RememberRandomMode);
            info.AddValue("RandomMode", RandomMode);
            info.AddValue("MediaTypeFilter", MediaTypeFilter);
        }
    }

    /// <summary>
    /// Root of the settings tree. A new instance holds a fresh default instance of each group, so
    /// none of the four properties is null until a setter or deserialization assigns one.
    /// </summary>
    public class Setting : ISerializable
    {
        public GeneralSetting General { get; set; } = new GeneralSetting();
        public PlaybackSetting Playback { get; set; } = new PlaybackSetting();
        public LyricSetting Lyric { get; set; } = new LyricSetting();
        public StyleSetting Style { get; set; } = new StyleSetting();

        public Setting() : base() { }

        /// <summary>
        /// Each nested group comes back through GetValue with its declared type and replaces the
        /// default instance that this() created.
        /// </summary>
        public Setting(SerializationInfo info, StreamingContext context) :
            this()
        {
            General = (GeneralSetting)info.GetValue("General", typeof(GeneralSetting));
            Playback = (PlaybackSetting)info.GetValue("Playback", typeof(PlaybackSetting));
            Lyric = (LyricSetting)info.GetValue("Lyric", typeof(LyricSetting));
            Style = (StyleSetting)info.GetValue("Style", typeof(StyleSetting));
        }

        public void GetObjectData(SerializationInfo info, StreamingContext context)
        {
            info.AddValue("General", General);
            info.AddValue("Playback", Playback);
            info.AddValue("Lyric", Lyric);
            info.AddValue("Style", Style);
        }

        /// <summary>
        /// One controller is shared by every call to LoadFromFile and SaveToFile. Its JSON
        /// formatter is constructed for the Setting type, which makes Setting the root of what is
        /// read and written.
        /// </summary>
        private static readonly IPropertyController<Setting> PC = new PropertyController<Setting>(new JsonFormatter(typeof(Setting)));

        /// <summary>
        /// Returns null both when the file does not exist and when loading throws for any reason,
        /// so the two cases look the same to a caller. A caller that gets null can fall back to new
        /// Setting(), whose groups all hold their defaults.
        /// </summary>
        public static Setting LoadFromFile(string file)
        {
            if (!File.Exists(file))
                return null;
            try
            {
                return PC.LoadProperty(file);
            }
            catch (Exception)
            {
                return null;
            }
        }

        /// <summary>
        /// Any exception thrown while saving is caught and reported as false. True is returned only
        /// when SaveProperty returns normally.
        /// </summary>
        public static bool SaveToFile(string file, Setting setting)
        {
            try
            {
                PC.SaveProperty(setting, file);
            }
            catch (Exception)
            {
                return false;
            }
            return true;
        }
    }
}
