// Stands in for the JTool2019 library: Extended M3U (#EXTM3U, an #EXTINF line before each path), UTF-8.
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text;

namespace JTool.Media.Playlists.Formatters
{
    public class ExtendedM3UFormatter : GeneralPlaylistFormatter
    {
        public override IEnumerable<string> Read(Stream stream)
        {
            return base.Read(stream).Where(line => !line.StartsWith("#")).ToList();
        }

        public override void Write(Stream stream, IEnumerable<string> paths)
        {
            using (var writer = new StreamWriter(stream, new UTF8Encoding(false)))
            {
                writer.WriteLine("#EXTM3U");
                foreach (string path in paths)
                {
                    writer.WriteLine("#EXTINF:-1," + Path.GetFileNameWithoutExtension(path));
                    writer.WriteLine(path);
                }
            }
        }
    }
}
