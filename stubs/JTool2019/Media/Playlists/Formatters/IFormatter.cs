// Stands in for the JTool2019 library: one playlist file format.
using System.Collections.Generic;
using System.IO;

namespace JTool.Media.Playlists.Formatters
{
    public interface IFormatter
    {
        /// <summary>The entries of the file, in order, as written in it.</summary>
        IEnumerable<string> Read(Stream stream);

        void Write(Stream stream, IEnumerable<string> paths);
    }
}
