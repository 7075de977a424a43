/*
 * Round-trips playlists through files, checking that PlaylistManager saves and loads the same
 * paths in each format, resolves relative M3U entries against the playlist's folder, and changes
 * nothing when a load fails or a save is refused. xUnit makes an instance per test, so each test
 * gets its own folder, which Dispose deletes with its contents.
 */
using System;
using System.IO;
using System.Linq;
using System.Text;
using RalnoBex.Playlists;
using Xunit;

namespace EvteRix.Tests
{
    public class PlaylistFileTests : IDisposable
    {
        private readonly string _folder = Path.Combine(Path.GetTempPath(), "EvteRix.Tests", Guid.NewGuid().ToString("N"));

        public PlaylistFileTests()
        {
            Directory.CreateDirectory(_folder);
        }

        public void Dispose()
        {
            Directory.Delete(_folder, true);
        }

        /// <summary>
        /// The My Music folder is never created, so these files don't exist. Their names mix
        /// non-ASCII letters, spaces, an ampersand and an apostrophe, which the XML, URI and UTF-8
        /// text formats must carry unchanged.
        /// </summary>
        private string[] Media => new[]
        {
            Path.Combine(_folder, "My Music", "01 - Ünïcode 曲.mp3"),
            Path.Combine(_folder, "My Music", "a & b's.wma"),
        };

        [Theory]
        [InlineData("list.asx")]
        [InlineData("list.m3u")]
        [InlineData("list.m3u8")]
        [InlineData("list.wpl")]
        [InlineData("list.xspf")]
        [InlineData("list.txt")]
        public void SavedListLoadsBackTheSamePaths(string name)
        {
            string file = Path.Combine(_folder, name);
            var plm = new PlaylistManager();
            plm.AddMedia(Media);

            Assert.True(plm.Save(file));
            Assert.False(plm.IsModified);

            var loaded = new PlaylistManager();
            Assert.True(loaded.Load(file));
            Assert.Equal(Media, loaded.Select(i => i.Path));
            Assert.False(loaded.IsModified);
        }

        [Fact]
        public void ExtendedM3UIsWrittenWithItsTagsAndRelativeEntriesAreReadAgainstItsFolder()
        {
            string file = Path.Combine(_folder, "list.m3u8");
            var plm = new PlaylistManager();
            plm.AddMedia(Media.Take(1).ToArray());
            plm.Save(file);
            Assert.Equal(new[] { "#EXTM3U", "#EXTINF:-1,01 - Ünïcode 曲", Media[0] }, File.ReadAllLines(file, Encoding.UTF8));

            // Encoding.UTF8 writes a byte order mark. The entry is relative, uses a forward slash
            // and follows a duration other than -1.
            File.WriteAllText(file, "#EXTM3U\n#EXTINF:10,Song\nMy Music/song.mp3\n", Encoding.UTF8);
            plm.AddMedia(Media);
            // The list now holds three items, with the position on the last one, index 2.
            plm.JumpTo(2);
            Assert.True(plm.Load(file));
            Assert.Equal(Path.Combine(_folder, "My Music", "song.mp3"), plm.Single().Path);
            // The shorter list starts from its top, not from the old position.
            Assert.Equal(plm.Single().Path, plm.PreviousMedia());
        }

        [Fact]
        public void FailedLoadAndRefusedSaveLeaveTheListAsItWas()
        {
            string file = Path.Combine(_folder, "list.m3u");
            File.WriteAllText(file, "old");
            var plm = new PlaylistManager();
            plm.AddMedia(Media);

            Assert.False(plm.Load(Path.Combine(_folder, "missing.m3u")));
            // The file already exists, so a save without overwrite is expected to fail.
            Assert.False(plm.Save(file));
            Assert.Equal(Media, plm.Select(i => i.Path));
            Assert.True(plm.IsModified);
            Assert.Equal("old", File.ReadAllText(file));

            Assert.True(plm.Save(file, true));
            Assert.False(plm.IsModified);
        }
    }
}
