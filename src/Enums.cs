namespace RalnoBex {
    /// <summary>
    /// 整體明度。
    /// </summary>
    public enum LuminanceMode {
        /// <summary>
        /// 自動決定色彩是深或淺。
        /// </summary>
        Auto,
        /// <summary>
        /// 使用淺色主題配色。
        /// </summary>
        Light,
        /// <summary>
        /// 使用深色主題配色。
        /// </summary>
        Dark
    }

    /// <summary>
    /// 控制播放器的媒體檔播放次數與順序的隨機顯示方式。
    /// </summary>
    public enum LoopMode {
        /// <summary>
        /// 播放單媒體。
        /// </summary>
        None,
        /// <summary>
        /// 重複播放單媒體。
        /// </summary>
        LoopMedia,
        /// <summary>
        /// 重複播放播放清單。
        /// </summary>
        LoopPlaylist
    }

    /// <summary>
    /// 媒體檔類型的過濾器。
    /// </summary>
    [System.Flags]
    public enum MediaTypeFilter {
        None    = 0x0,
        Wave    = 0x1,
        Mpeg    = 0x2,
        Midi    = 0x4,
        Wma     = 0x8,
        Ogg     = 0x10,
        All     = Wave | Mpeg | Midi | Wma | Ogg
    }

    /// <summary>
    /// 控制播放器的媒體檔播放次數與順序的隨機顯示方式。
    /// </summary>
    public enum RandomMode {
        /// <summary>
        /// 依播放列表的次序播放。
        /// </summary>
        Sequence,
        /// <summary>
        /// 依播放列表隨機播放。
        /// </summary>
        Random,
        /// <summary>
        /// 依隨機播放列表隨機播放。
        /// </summary>
        Shuffle
    }

    /// <summary>
    /// 指出特定情況使用的配色方案。
    /// </summary>
    public enum StyleType {
        /// <summary>
        /// 傳統風格。
        /// </summary>
        Classic,
        /// <summary>
        /// 單色調。
        /// </summary>
        Monochrome,
        /// <summary>
        /// 自動風格（配色）。
        /// </summary>
        AutoColoration,
        /// <summary>
        /// 自動風格（漸層）。
        /// </summary>
        AutoGradient,
        /// <summary>
        /// 手動。
        /// </summary>
        Manual
    }
}
