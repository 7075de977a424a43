// Stands in for the JTool2019 library: a list of media paths read from and written to playlist files.
using System.Collections;
using System.Collections.Generic;
using System.IO;
using JTool.Media.Playlists.Formatters;

namespace JTool.Media.Playlists
{
    public class Playlist : IEnumerable<string>
    {
        private readonly List<string> _items;

        public Playlist(IEnumerable<string> items)
        {
            _items = new List<string>(items);
        }

        /// <summary>Reads a playlist file; a relative entry is taken against the file's folder.</summary>
        public static Playlist Load(string filename, IFormatter formatter)
        {
            string folder = Path.GetDirectoryName(Path.GetFullPath(filename));
            var items = new List<string>();
            using (var stream = File.OpenRead(filename))
            {
                foreach (string entry in formatter.Read(stream))
                {
                    items.Add(Path.IsPathRooted(entry) ? entry : Path.GetFullPath(Path.Combine(folder, entry)));
                }
            }
            return new Playlist(items);
        }

        /// <summary>Writes a playlist file; false when the file exists and <paramref name="overwrite"/> is false.</summary>
        public static bool Save(string filename, Playlist playlist, IFormatter formatter, bool overwrite)
        {
            if (!overwrite && File.Exists(filename))
            {
                return false;
            }
            using (var stream = File.Create(filename))
            {
                formatter.Write(stream, playlist);
            }
            return true;
        }

        public IEnumerator<string> GetEnumerator()
        {
            return _items.GetEnumerator();
        }

        IEnumerator IEnumerable.GetEnumerator()
        {
            return GetEnumerator();
        }
    }
}
