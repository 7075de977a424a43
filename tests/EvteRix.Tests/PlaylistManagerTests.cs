using RalnoBex.Playlists;
using Xunit;

namespace EvteRix.Tests
{
    public class PlaylistManagerTests
    {
        [Fact]
        public void AddedFilesArePlayedInOrder()
        {
            var plm = new PlaylistManager();
            plm.AddMedia(new[] { "a.mp3", "b.mp3" });

            Assert.Equal("a.mp3", plm.NextMedia());
            Assert.Equal("b.mp3", plm.NextMedia());
        }
    }
}
