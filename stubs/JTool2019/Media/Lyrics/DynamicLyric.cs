// Stands in for the JTool2019 library: timed lyrics read from and written to .lrc files.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Text;
using System.Text.RegularExpressions;

namespace JTool.Media.Lyrics
{
    /// <summary>Times are in hundredths of a second; <see cref="Offset"/> is in milliseconds, as the [offset:] tag.</summary>
    public class DynamicLyric
    {
        private static readonly Regex TIME = new Regex(@"^\[(\d+):(\d+(?:\.\d+)?)\]");
        private static readonly Regex TAG = new Regex(@"^\[([A-Za-z]+):(.*)\]\s*$");

        private List<KeyValuePair<string, string>> _tags = new List<KeyValuePair<string, string>>();
        private List<KeyValuePair<int, string>> _lines = new List<KeyValuePair<int, string>>();

        /// <summary>A positive offset shows the lines earlier.</summary>
        public int Offset { get; set; }

        /// <summary>The line shown at <paramref name="time"/>; empty before the first line.</summary>
        public string this[int time]
        {
            get
            {
                int i = FindLine(time);
                return i < 0 ? string.Empty : _lines[i].Value;
            }
        }

        /// <summary>False, and nothing loaded, when the file is missing or holds no timed line.</summary>
        public bool LoadFromLrc(string file)
        {
            if (!File.Exists(file))
            {
                return false;
            }
            var tags = new List<KeyValuePair<string, string>>();
            var lines = new List<KeyValuePair<int, string>>();
            int offset = 0;
            foreach (string raw in File.ReadAllLines(file, Encoding.UTF8))
            {
                string text = raw.Trim();
                var times = new List<int>();
                Match m;
                while ((m = TIME.Match(text)).Success)
                {
                    times.Add(int.Parse(m.Groups[1].Value) * 6000 + (int)Math.Round(double.Parse(m.Groups[2].Value, CultureInfo.InvariantCulture) * 100));
                    text = text.Substring(m.Length);
                }
                if (times.Count > 0)
                {
                    lines.AddRange(times.Select(t => new KeyValuePair<int, string>(t, text)));
                }
                else if ((m = TAG.Match(text)).Success)
                {
                    if (m.Groups[1].Value.Equals("offset", StringComparison.OrdinalIgnoreCase))
                    {
                        int.TryParse(m.Groups[2].Value.Trim(), NumberStyles.AllowLeadingSign, CultureInfo.InvariantCulture, out offset);
                    }
                    else
                    {
                        tags.Add(new KeyValuePair<string, string>(m.Groups[1].Value, m.Groups[2].Value));
                    }
                }
            }
            if (lines.Count == 0)
            {
                return false;
            }
            _tags = tags;
            _lines = lines.OrderBy(l => l.Key).ToList();
            Offset = offset;
            return true;
        }

        /// <summary>Moves the line shown at <paramref name="time"/> by <paramref name="value"/> hundredths.</summary>
        public void AdjustTime(int time, int value, TimeConflictSolution solution)
        {
            int i = FindLine(time);
            if (i < 0)
            {
                return;
            }
            _lines[i] = new KeyValuePair<int, string>(Math.Max(0, _lines[i].Key + value), _lines[i].Value);
            _lines = _lines.OrderBy(l => l.Key).ToList();
        }

        public void SaveToLrc(string file)
        {
            var text = new StringBuilder();
            foreach (var tag in _tags)
            {
                text.AppendLine($"[{tag.Key}:{tag.Value}]");
            }
            if (Offset != 0)
            {
                text.AppendLine($"[offset:{Offset}]");
            }
            foreach (var line in _lines)
            {
                text.AppendLine($"[{line.Key / 6000:00}:{line.Key % 6000 / 100:00}.{line.Key % 100:00}]{line.Value}");
            }
            File.WriteAllText(file, text.ToString(), new UTF8Encoding(false));
        }

        /// <summary>The index of the last line at or before <paramref name="time"/> shifted by the offset, or -1.</summary>
        private int FindLine(int time)
        {
            int shifted = time + Offset / 10;
            int found = -1;
            for (int i = 0; i < _lines.Count && _lines[i].Key <= shifted; i++)
            {
                found = i;
            }
            return found;
        }
    }
}
