// Stands in for the JTool2019 library: XML Shareable Playlist Format, each path a file URI in <location>.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Xml.Linq;

namespace JTool.Media.Playlists.Formatters
{
    public class XspfFormatter : IFormatter
    {
        private static readonly XNamespace NS = "http://xspf.org/ns/0/";

        public IEnumerable<string> Read(Stream stream)
        {
            return XDocument.Load(stream).Descendants(NS + "location")
                .Select(e => e.Value.Trim())
                .Where(v => v.Length > 0)
                .Select(v => Uri.TryCreate(v, UriKind.Absolute, out Uri uri) && uri.IsFile ? uri.LocalPath : Uri.UnescapeDataString(v))
                .ToList();
        }

        public void Write(Stream stream, IEnumerable<string> paths)
        {
            new XDocument(new XElement(NS + "playlist", new XAttribute("version", "1"),
                new XElement(NS + "trackList",
                    paths.Select(p => new XElement(NS + "track",
                        new XElement(NS + "location", new Uri(Path.GetFullPath(p)).AbsoluteUri),
                        new XElement(NS + "title", Path.GetFileNameWithoutExtension(p)))))))
                .Save(stream);
        }
    }
}
