/*
 * Checks PlaylistManager's in-memory rules: the modified flag, keeping the current item when items
 * are removed or inserted before it, stepping and jumping with wrap-around, the end of an
 * automatic advance, and shuffle covering every item once a round. The position shows only through
 * its moves, so several tests step back and then forward and expect the item they started on.
 */
using System.Linq;
using RalnoBex;
using RalnoBex.Playlists;
using Xunit;

namespace EvteRix.Tests
{
    public class PlaylistManagerTests
    {
        private static PlaylistManager Build(int count)
        {
            var plm = new PlaylistManager();
            // Two-digit names such as 00.mp3 and 01.mp3 keep string order equal to list order for
            // up to 100 items.
            plm.AddMedia(Enumerable.Range(0, count).Select(i => $"{i:00}.mp3").ToArray());
            return plm;
        }

        [Fact]
        public void BuildingAListMarksItModified()
        {
            var plm = new PlaylistManager();
            Assert.False(plm.AddMedia(new string[0]));
            Assert.False(plm.IsModified);

            Assert.True(plm.AddMedia(new[] { "a.mp3", "c.mp3" }));
            Assert.True(plm.AddMedia(new[] { "b.mp3" }, 1));
            Assert.Equal(new[] { "a", "b", "c" }, plm.Select(i => i.Title));
            Assert.True(plm.IsModified);

            plm.Clear();
            Assert.True(plm.IsEmpty);
            Assert.False(plm.IsModified);
            Assert.Null(plm.NextMedia());
        }

        [Theory]
        [InlineData(RandomMode.Sequence)]
        [InlineData(RandomMode.Shuffle)]
        public void RemovingASelectionKeepsTheCurrentItem(RandomMode mode)
        {
            var plm = Build(20);
            plm.Random = mode;
            plm.JumpTo(10);
            string current = plm.CurrentMedia;

            // The indexes come unsorted, and two of them lie before the current 10.mp3, so its
            // index should drop from 10 to 8.
            Assert.True(plm.RemoveMedia(new[] { 2, 15, 5 }));
            Assert.Equal(17, plm.Count);
            Assert.DoesNotContain(plm, i => i.Path == "02.mp3" || i.Path == "05.mp3" || i.Path == "15.mp3");
            Assert.True(plm.IsModified);
            // One step back and forth lands on the same item when the position followed it.
            plm.PreviousMedia();
            Assert.Equal(current, plm.NextMedia());
        }

        [Fact]
        public void RemovingInRandomModeKeepsThePositionInsideTheList()
        {
            var plm = Build(20);
            plm.Random = RandomMode.Random;
            plm.JumpTo(19);
            // This leaves 10.mp3 to 19.mp3 at indexes 0 to 9, so 19.mp3 stays last and the item
            // before it is 18.mp3.
            plm.RemoveMedia(Enumerable.Range(0, 10).ToArray());

            plm.Random = RandomMode.Sequence;
            Assert.Equal("18.mp3", plm.PreviousMedia());
        }

        [Theory]
        [InlineData(RandomMode.Sequence)]
        [InlineData(RandomMode.Shuffle)]
        public void AddingBeforeTheCurrentItemKeepsIt(RandomMode mode)
        {
            var plm = Build(20);
            plm.Random = mode;
            // The last place in the playing order, so new items land before it.
            string current = plm.PreviousMedia();

            // Ten items go in at index 0, ahead of the current item, whose index should grow by
            // ten.
            plm.AddMedia(Enumerable.Range(20, 10).Select(i => $"{i}.mp3").ToArray(), 0);
            plm.PreviousMedia();
            Assert.Equal(current, plm.NextMedia());
        }

        [Fact]
        public void NextPreviousAndJumpFollowTheListAndWrap()
        {
            var plm = Build(3);
            // A fresh list stands before its first item, and a step back from the first item wraps
            // to the last.
            Assert.Equal("00.mp3", plm.NextMedia());
            Assert.Equal("02.mp3", plm.PreviousMedia());
            Assert.Equal("00.mp3", plm.NextMedia());
            Assert.Equal("01.mp3", plm.JumpTo(1));
            Assert.Equal(1, plm.PlaybackIndex);
            Assert.Null(plm.JumpTo(3));
            Assert.Null(plm.JumpTo(-1));
            Assert.Equal("01.mp3", plm.CurrentMedia);
        }

        [Theory]
        [InlineData(LoopMode.None, null)]
        [InlineData(LoopMode.LoopPlaylist, "00.mp3")]
        public void AutomaticAdvanceStopsAfterTheLastItemUnlessThePlaylistLoops(LoopMode loop, string expected)
        {
            var plm = Build(3);
            plm.Loop = loop;
            plm.JumpTo(2);

            // The true argument marks an automatic advance. Unlike manual steps, it passes the
            // last item only with LoopPlaylist; otherwise it ends at index -1, so the next advance
            // starts from the top.
            Assert.Equal(expected, plm.NextMedia(true));
            if (expected == null)
            {
                Assert.Equal(-1, plm.PlaybackIndex);
                Assert.Equal("00.mp3", plm.NextMedia(true));
            }
        }

        [Fact]
        public void ShufflePlaysEveryItemOnceARound()
        {
            var plm = Build(20);
            plm.Random = RandomMode.Shuffle;

            var round = Enumerable.Range(0, 20).Select(_ => plm.NextMedia(true)).ToList();
            // Sorted equality means twenty draws hit twenty distinct names, so none came twice.
            Assert.Equal(plm.Select(i => i.Path).OrderBy(p => p), round.OrderBy(p => p));
            Assert.Null(plm.NextMedia(true));
        }

        [Fact]
        public void SwitchingBetweenSequenceAndShuffleKeepsTheCurrentItem()
        {
            var plm = Build(20);
            plm.JumpTo(7);

            plm.Random = RandomMode.Shuffle;
            plm.PreviousMedia();
            // Shuffle keeps 07.mp3 as its current item, and back in Sequence the next step follows
            // list order from index 7.
            Assert.Equal("07.mp3", plm.NextMedia());

            plm.Random = RandomMode.Sequence;
            Assert.Equal("08.mp3", plm.NextMedia());
        }
    }
}
