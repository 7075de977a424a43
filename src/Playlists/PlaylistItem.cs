/*
 * Wraps one media path with an ID from a static counter, a title from the file name without its
 * extension, and an error flag set when the file is absent at creation.
 */
using System;
using System.IO;

namespace RalnoBex.Playlists {
    public class PlaylistItem {
        private static uint _SID;

        public uint ID { get; private set; }

        public string Title { get; private set; }

        public string Path { get; private set; }

        public bool IsError { get; set; }

        public PlaylistItem(string path) {
            if (string.IsNullOrWhiteSpace(path)) {
                throw new ArgumentNullException("path");
            }
            // Two items for the same path still get different IDs.
            ID = _SID++;
            Path = path;
            IsError = !File.Exists(path);
            FindTitle(path);
        }

        private void FindTitle(string path) {
            if (string.IsNullOrWhiteSpace(Title)) {
                Title = System.IO.Path.GetFileNameWithoutExtension(path);
            }
        }
    }
}
