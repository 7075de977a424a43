// Stands in for the JTool2019 library: Windows Media Player playlist (<smil><body><seq><media src=…/>).
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Xml.Linq;

namespace JTool.Media.Playlists.Formatters
{
    public class WplFormatter : IFormatter
    {
        public IEnumerable<string> Read(Stream stream)
        {
            return XDocument.Load(stream).Descendants("media")
                .Select(e => (string)e.Attribute("src"))
                .Where(src => !string.IsNullOrEmpty(src))
                .ToList();
        }

        public void Write(Stream stream, IEnumerable<string> paths)
        {
            new XDocument(new XProcessingInstruction("wpl", "version=\"1.0\""),
                new XElement("smil",
                    new XElement("head", new XElement("title", "Playlist")),
                    new XElement("body", new XElement("seq",
                        paths.Select(p => new XElement("media", new XAttribute("src", p)))))))
                .Save(stream);
        }
    }
}
