/*
 * Keeps a playlist in two orders over the same PlaylistItem objects: _playlist in user order and
 * _shuffle as a random permutation of it, with items matched between them by ID. PlaybackIndex
 * points into _shuffle in Shuffle mode and into _playlist otherwise. Mode switches, insertions and
 * removals therefore adjust it so the same item stays current. NextMedia, PreviousMedia and JumpTo
 * move the index, and GetMediaByRandomMode turns it into CurrentMedia. Load and Save go through a
 * formatter chosen from the end of the file name.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;

using JTool;
using JTool.Media.Playlists;
using JTool.Media.Playlists.Formatters;

namespace RalnoBex.Playlists {
    public class PlaylistManager : IEnumerable<PlaylistItem> {
        /// <summary>
        /// Keys are four upper-case characters because lookups use filename.Right(4).ToUpper(), so
        /// matching ignores case; a name with no matching key gets the .TXT formatter.
        /// </summary>
        private readonly Dictionary<string, IFormatter> FMT_TABLE = new Dictionary<string, IFormatter> {
            { ".ASX",  new AsxFormatter()              },
            { ".M3U",  new ExtendedM3UFormatter()      },
            { "M3U8",  new ExtendedM3UFormatter()      },
            { ".WPL",  new WplFormatter()              },
            { "XSPF",  new XspfFormatter()             },
            { ".TXT",  new GeneralPlaylistFormatter()  }
        };
        private readonly Random               R         = new Random();
        private readonly List<PlaylistItem>   _playlist = new List<PlaylistItem>();

        private List<PlaylistItem> _shuffle      = new List<PlaylistItem>();
        private RandomMode         _random;

        public RandomMode Random {
            get {
                return _random;
            }
            set {
                if (_random == value) {
                    return;
                }
                // Sequence and Random both index _playlist, so only a switch into or out of
                // Shuffle translates the index, by finding the current item's ID in the other
                // list; this reads the old index before _random changes, and -1 is left alone.
                // Example: _playlist [A,B,C], _shuffle [C,A,B], Sequence at 1 (B); switching to
                // Shuffle gives 2.
                if (_random == RandomMode.Shuffle && PlaybackIndex != -1) {
                    PlaybackIndex = _playlist.FindIndex(f => { return f.ID == _shuffle[PlaybackIndex].ID; });
                } else if (value == RandomMode.Shuffle && PlaybackIndex != -1) {
                    PlaybackIndex = _shuffle.FindIndex(f => { return f.ID == _playlist[PlaybackIndex].ID; });
                }
                _random = value;
            }
        }
        public LoopMode Loop      { get; set; }

        /// <summary>
        /// -1 means no item is current, and the next NextMedia starts at 0.
        /// </summary>
        public int    PlaybackIndex { get; private set; } = -1;

        public int    Count         { get { return _playlist.Count; } }

        public bool   IsEmpty       { get { return Count <= 0; } }

        public bool   IsModified    { get; private set; }

        public string CurrentMedia  { get; private set; }

        public string NextMedia(bool auto = false) {
            if (IsEmpty) {
                return null;
            }

            // An automatic advance past the last item stops playback, returning null and resetting
            // the index to -1, unless the whole list loops or Random mode is on.
            if (auto && Loop != LoopMode.LoopPlaylist && Random != RandomMode.Random && PlaybackIndex == Count - 1) {
                PlaybackIndex = -1;
                return null;
            }

            // Wraps around: with 3 items, 2 goes to 0 and -1 goes to 0.
            PlaybackIndex = (PlaybackIndex + 1) % Count;
            return GetMediaByRandomMode();
        }

        public string PreviousMedia() {
            if (IsEmpty) {
                return null;
            }

            // From 0 or -1 the index wraps to the last item; there is no stop at the start.
            PlaybackIndex -= 1;
            if (PlaybackIndex < 0) {
                PlaybackIndex = Count - 1;
            }
            return GetMediaByRandomMode();
        }

        /// <summary>
        /// sequence is a position in _playlist order whatever the mode; Shuffle mode translates it
        /// to the item's place in _shuffle. Random mode plays exactly that item, not a random one,
        /// and out-of-range input leaves all state unchanged.
        /// </summary>
        public string JumpTo(int sequence) {
            // 超出範圍。
            if (sequence < 0 || sequence >= _playlist.Count) {
                return null;
            }

            if (Random == RandomMode.Shuffle) {
                PlaybackIndex = _shuffle.FindIndex(i => { return i.ID == _playlist[sequence].ID; });
                CurrentMedia = _shuffle[PlaybackIndex].Path;
            } else {
                PlaybackIndex = sequence;
                CurrentMedia = _playlist[PlaybackIndex].Path;
            }

            return CurrentMedia;
        }

        /// <summary>
        /// Random mode ignores PlaybackIndex and draws any item with R.Next(0, Count), so a track
        /// can repeat at once; the other modes read the list the index belongs to. Sets
        /// CurrentMedia as well as returning it.
        /// </summary>
        private string GetMediaByRandomMode() {
            switch (Random) {
                case RandomMode.Random:
                    CurrentMedia = _playlist[R.Next(0, Count)].Path;    break;
                case RandomMode.Shuffle:
                    CurrentMedia = _shuffle[PlaybackIndex].Path;        break;
                default:
                    CurrentMedia = _playlist[PlaybackIndex].Path;       break;
            }
            return CurrentMedia;
        }

        /// <summary>
        /// index &lt; 0 appends; otherwise items go before that position of _playlist. All items
        /// are built before either list changes, so a blank path throws from PlaylistItem with both
        /// lists untouched. Returns false only for a null or empty array.
        /// </summary>
        public bool AddMedia(string[] paths, int index = -1) {
            if (paths == null || paths.Length == 0) {
                return false;
            }

            PlaylistItem[] items = new PlaylistItem[paths.Length];
            for (int i = 0; i < paths.Length; i++) {
                items[i] = new PlaylistItem(paths[i]);
            }

            if (index < 0) {
                _playlist.AddRange(items);
            } else {
                // New items are inserted into the shuffle list at random positions, whatever the
                // insertion index. Outside Shuffle mode the position moves past the inserted items.
                _playlist.InsertRange(index, items);
                if (Random != RandomMode.Shuffle && index <= PlaybackIndex) {
                    // Example: current item at 3, two items inserted at 2, the index becomes 5 and
                    // still names the same item.
                    PlaybackIndex += items.Length;
                }
            }
            AddMediaToShuffledList(items);
            IsModified = true;
            return true;
        }

        /// <summary>
        /// 移除指定的媒體檔案。
        /// </summary>
        /// <returns>成功返回<c>true</c>，否則返回<c>false</c>。</returns>
        public bool RemoveMedia(int[] indexes) {
            // Indexes are _playlist positions. Sorting them descending, in place in the caller's
            // array, removes later positions first so earlier ones do not shift.
            Array.Sort(indexes);
            Array.Reverse(indexes);
            foreach (int i in indexes) {
                // Found before the removal, because the lambda reads _playlist[i].
                int d = _shuffle.FindIndex(p => { return p.ID == _playlist[i].ID; });
                switch (Random) {
                    // In Random mode the index only counts steps, but it must stay inside the list.
                    case RandomMode.Random:
                    case RandomMode.Sequence:
                        // Removing the current item or one before it moves the index back one.
                        // Example: [A,B,C,D] at 2 (C); removing 1 gives [A,C,D] at 1, still C,
                        // while removing 2 gives [A,B,D] at 1 (B), so NextMedia moves on to D.
                        if (i <= PlaybackIndex) {
                            PlaybackIndex--;
                        }
                        break;
                    case RandomMode.Shuffle:
                        // The same rule applies to the item's place in _shuffle.
                        if (d <= PlaybackIndex) {
                            PlaybackIndex--;
                        }
                        break;
                }
                _playlist.RemoveAt(i);
                _shuffle.RemoveAt(d);
            }
            IsModified = true;
            return true;
        }

        /// <summary>
        /// 清空播放清單。
        /// </summary>
        public void Clear() {
            PlaybackIndex = -1;
            _playlist.Clear();
            _shuffle.Clear();
            IsModified = false;
        }

        public IEnumerator<PlaylistItem> GetEnumerator() {
            return _playlist.GetEnumerator();
        }

        IEnumerator IEnumerable.GetEnumerator() {
            return GetEnumerator();
        }

        /// <summary>
        /// 從資料檔中讀取
        /// </summary>
        /// <param name="filename"></param>
        /// <returns></returns>
        public bool Load(string filename) {
            if (string.IsNullOrWhiteSpace(filename)) {
                return false;
            }

            // On success the contents are replaced, the index reset to -1 and a fresh shuffle
            // built. A null result or an exception returns false, and the exception and its inner
            // message go to the console rather than being thrown.
            try {
                Playlist playlist = Playlist.Load(filename, ConvertExtNameToFormatter(filename));
                if (playlist != null) {
                    IsModified = false;
                    PlaybackIndex = -1;
                    _playlist.Clear();
                    foreach (string o in playlist) {
                        _playlist.Add(new PlaylistItem(o));
                    }
                    GenerateShuffledList();
                    return true;
                }
                return false;
            } catch (Exception ex) {
                Console.WriteLine(ex.Message);
                if (ex.InnerException != null) {
                    Console.WriteLine(ex.InnerException.Message);
                }
                return false;
            }
        }

        /// <summary>
        /// 儲存為單一的播放清單檔。
        /// </summary>
        public bool Save(string filename, bool overwrite = false) {
            if (string.IsNullOrWhiteSpace(filename)) {
                return false;
            }

            try {
                // Writes paths in user order; IsModified is cleared only when the save reports
                // success.
                Playlist playlist = new Playlist(_playlist.Select(p => { return p.Path; }));
                if (Playlist.Save(filename, playlist, ConvertExtNameToFormatter(filename), overwrite)) {
                    IsModified = false;
                    return true;
                }

                return false;
            } catch (Exception ex) {
                Console.WriteLine(ex.Message);
                if (ex.InnerException != null) {
                    Console.WriteLine(ex.InnerException.Message);
                }
                return false;
            }
        }

        private void GenerateShuffledList() {
            if (_playlist == null) {
                return;
            }

            _shuffle = new List<PlaylistItem>();
            AddMediaToShuffledList(_playlist);
        }

        private void AddMediaToShuffledList(IEnumerable<PlaylistItem> items) {
            if (_shuffle == null) {
                return;
            }

            foreach (PlaylistItem item in items) {
                // The upper bound is exclusive, so Count + 1 allows the item to be placed at the
                // very end. In Shuffle mode an item placed at or before the position moves it on.
                int at = R.Next(0, _shuffle.Count + 1);
                // Example: a shuffle of 3 at index 1; an at of 0 or 1 puts the new item before the
                // current one, so the index becomes 2.
                if (Random == RandomMode.Shuffle && at <= PlaybackIndex) {
                    PlaybackIndex++;
                }
                _shuffle.Insert(at, item);
            }
        }

        private IFormatter ConvertExtNameToFormatter(string filename) {
            if (filename.Length < 4) {
                return FMT_TABLE[".TXT"];
            }

            string ext = filename.Right(4).ToUpper();
            if (FMT_TABLE.ContainsKey(ext)) {
                return FMT_TABLE[ext];
            } else {
                return FMT_TABLE[".TXT"];
            }
        }
    }
}
