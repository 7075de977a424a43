// Stands in for the JTool2019 library: Advanced Stream Redirector 3.0 (<asx><entry><ref href=…/></entry></asx>).
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Xml.Linq;

namespace JTool.Media.Playlists.Formatters
{
    public class AsxFormatter : IFormatter
    {
        public IEnumerable<string> Read(Stream stream)
        {
            // ASX tags and attributes are not case-sensitive.
            return XDocument.Load(stream).Descendants()
                .Where(e => string.Equals(e.Name.LocalName, "ref", StringComparison.OrdinalIgnoreCase))
                .SelectMany(e => e.Attributes().Where(a => string.Equals(a.Name.LocalName, "href", StringComparison.OrdinalIgnoreCase)))
                .Select(a => a.Value)
                .ToList();
        }

        public void Write(Stream stream, IEnumerable<string> paths)
        {
            new XDocument(new XElement("asx", new XAttribute("version", "3.0"),
                paths.Select(p => new XElement("entry",
                    new XElement("title", Path.GetFileNameWithoutExtension(p)),
                    new XElement("ref", new XAttribute("href", p))))))
                .Save(stream);
        }
    }
}
