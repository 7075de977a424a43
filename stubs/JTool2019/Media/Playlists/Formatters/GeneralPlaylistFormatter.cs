// Stands in for the JTool2019 library: a plain text playlist, one path a line.
using System.Collections.Generic;
using System.IO;
using System.Text;

namespace JTool.Media.Playlists.Formatters
{
    public class GeneralPlaylistFormatter : IFormatter
    {
        public virtual IEnumerable<string> Read(Stream stream)
        {
            var items = new List<string>();
            using (var reader = new StreamReader(stream, Encoding.UTF8))
            {
                string line;
                while ((line = reader.ReadLine()) != null)
                {
                    line = line.Trim();
                    if (line.Length > 0)
                    {
                        items.Add(line);
                    }
                }
            }
            return items;
        }

        public virtual void Write(Stream stream, IEnumerable<string> paths)
        {
            using (var writer = new StreamWriter(stream, new UTF8Encoding(false)))
            {
                foreach (string path in paths)
                {
                    writer.WriteLine(path);
                }
            }
        }
    }
}
