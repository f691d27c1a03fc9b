/*
 * Tests TeamVideoData with its segments, members, edit and review copies, and merge selections.
 * Team() builds a fixture whose segments are out of time order: g2 (10 to 20) comes before g1 (0
 * to 10). ann is in both segments and bob only in g2, so list-order lookups and sorting show up.
 * Each test calls Team() again because some of them change the team.
 */
using System;
using System.Collections.Generic;
using Xunit;

namespace Weldania.Video.Subtitles.Serialize.Tests
{
    /// <summary>
    /// Team segments, members, a member's or reviewer's copy, and selections.
    /// </summary>
    public class TeamTests
    {
        /// <summary>
        /// Members are added in the order given, and later tests index them by that order.
        /// </summary>
        private static SegmentData Segment(string id, double start, double end, params SegmentMemberData[] members)
        {
            SegmentData seg = new SegmentData() { Id = id, Start = start, End = end };
            foreach (SegmentMemberData member in members)
            {
                seg.Add(member);
            }
            return seg;
        }

        private static TeamVideoData Team()
        {
            // "owner" is the starting account and belongs to no segment.
            TeamVideoData team = new TeamVideoData() { VideoId = "v", Account = "owner", Title = "Talk", LangFrom = "en", FileHash = "f", CreatedAt = new DateTime(2024, 2, 3) };
            team.Segments = new List<SegmentData>()
            {
                Segment("g2", 10, 20, new SegmentMemberData() { Account = "ann", Status = 0 }, new SegmentMemberData() { Account = "bob", Status = 2 }),
                Segment("g1", 0, 10, new SegmentMemberData() { Account = "ann", Status = 1 })
            };
            return team;
        }

        [Fact]
        public void Segments()
        {
            TeamVideoData team = Team();
            // Duration is End minus Start: 20 − 10 = 10.
            Assert.Equal(10, team.Find("g2").Duration);
            Assert.Null(team.Find("x"));
            Assert.Equal("g2", team.Find(15.0).Id);
            // 10.0 is both g2's start and g1's end. g2 wins because bounds are inclusive and it
            // comes first in the list.
            Assert.Equal("g2", team.Find(10.0).Id);
            // 20.5 lies past every segment's end.
            Assert.Null(team.Find(20.5));
            Assert.Equal("g1", team.Find(0.0, 10.0).Id);
            // With an unknown id, the lookup falls back to exact start and end times. With a known
            // id, the zero times are ignored.
            Assert.Equal("g1", team.FindIdOrTime("x", 0, 10).Id);
            Assert.Equal("g2", team.FindIdOrTime("g2", 0, 0).Id);
            Assert.Equal(2, team.Find("g2").Members.Count);

            team.Sort();
            // Sort orders segments by start time, undoing the fixture's order.
            Assert.Equal(new[] { "g1", "g2" }, team.Segments.ConvertAll(s => s.Id));
            Assert.True(team.Remove("g1"));
            // Remove reports false once the id is gone.
            Assert.False(team.Remove("g1"));
            Assert.Equal("g2", team.Segments[0].Id);
            team.Clear();
            Assert.Empty(team.Segments);
            // A new team with no segments gives null without throwing.
            Assert.Null(new TeamVideoData().Find(1.0));
        }

        [Fact]
        public void Members()
        {
            TeamVideoData team = Team();
            Assert.True(team.ContainAccount("owner"));
            // ContainAccount counts the owner, but ContainMember counts only segment members.
            Assert.False(team.ContainMember("owner"));
            Assert.True(team.ContainAccount("bob"));
            Assert.True(team.ContainMember("ann"));
            Assert.False(team.ContainAccount("eve"));
            Assert.True(team.Find("g1").ContainsMember("ann"));
            Assert.False(team.Find("g1").ContainsMember("bob"));

            // ann becomes status 2 in both segments she is in. bob in g2 was already 2.
            team.SetMatchedSegmentsStatus("ann", 2);
            Assert.Equal(2, team.Find("g1").Members[0].Status);
            Assert.Equal(2, team.Find("g2").Members[0].Status);
            Assert.Equal(2, team.Find("g2").Members[1].Status);

            // The segment-level call changes only bob in g2; ann's entry there keeps status 2.
            team.Find("g2").SetMatchedSegmentsStatus("bob", 0);
            Assert.Equal(0, team.Find("g2").Members[1].Status);
            Assert.Equal(2, team.Find("g2").Members[0].Status);
            Assert.False(new SegmentData().ContainsMember("ann"));
        }

        [Fact]
        public void MemberAndReviewerCopies()
        {
            TeamVideoData team = Team();

            // bob's copy takes "TEAM_" plus the team id and copies the owner, title and file hash.
            // It is editable only inside g2 (10 to 20), so 15 is allowed and 5 is not.
            VideoData edit = team.ToEditVideoData("bob");
            Assert.Equal("TEAM_v", edit.VideoId);
            Assert.Equal("owner", edit.Account);
            Assert.Equal("Talk", edit.Title);
            Assert.Equal("f", edit.FileHash);
            Assert.False(edit.IsTeamReview);
            Assert.True(edit.IsTimeEditable(15));
            Assert.False(edit.IsTimeEditable(5));

            // The review copy takes "TEAM_REVIEW_" plus the id, and any time can be edited in it,
            // even 99999.
            VideoData review = team.ToReviewVideoData();
            Assert.Equal("TEAM_REVIEW_v", review.VideoId);
            Assert.True(review.IsTeamReview);
            Assert.True(review.IsTimeEditable(99999));

            TeamWorkMessage message = team.ToMessage();
            Assert.Equal("v", message.VideoId);
            // The message takes CreatedTime from the team's CreatedAt, and Time holds the same
            // value.
            Assert.Equal(new DateTime(2024, 2, 3), message.CreatedTime);
            Assert.Equal(message.CreatedTime, message.Time);
            // The text is the title and a space, then full-width brackets around a fixed label and
            // the owner account.
            Assert.Equal("Talk （发起人：owner）", message.ToString());
        }

        [Fact]
        public void EditableClipsSkipMembersWaitingForReview()
        {
            TeamVideoData team = Team();
            // g3 has no members, so it can yield no clip for anyone.
            team.Segments.Add(new SegmentData() { Id = "g3", Start = 30, End = 40 });

            // ann's status-1 entry in g1 gives the 0 to 10 clip, while her status-0 entry in g2
            // gives none.
            List<ClipData> clips = team.GetEditableClips("ann");
            Assert.Single(clips);
            Assert.Equal(0, clips[0].Start);
            Assert.Equal(10, clips[0].End);
            Assert.Empty(team.GetEditableClips("eve"));
            // eve is in no segment, so her copy cannot be edited at any time.
            Assert.False(team.ToEditVideoData("eve").IsTimeEditable(5));
        }

        [Fact]
        public void SelectionsDecideWhoMayEditASubtitle()
        {
            TeamWorkMergeSelectData merge = new TeamWorkMergeSelectData();
            SubtitleData sub = new SubtitleData() { Start = 12, End = 14 };
            // With no Segments list, every subtitle is refused.
            Assert.False(merge.IsValid("ann", sub));

            merge.Segments = new List<SegmentSelectData>()
            {
                new SegmentSelectData() { Start = 0, End = 10, Account = "ann" },
                new SegmentSelectData() { Start = 10, End = 20, Account = "bob" }
            };
            // The subtitle spans 12 to 14, which lies within bob's 10 to 20 selection but outside
            // ann's 0 to 10.
            Assert.True(merge.IsValid("bob", sub));
            Assert.False(merge.IsValid("ann", sub));
            Assert.True(merge.IsValid("ann", new SubtitleData() { Start = 2, End = 3 }));
        }

        [Fact]
        public void SelectionBoundsAreInclusiveAndPartialOverlapIsRefused()
        {
            SegmentSelectData select = new SegmentSelectData() { Start = 10, End = 20, Account = "ann" };
            // Bounds are inclusive, so a subtitle exactly filling the selection is accepted.
            // Sticking out by 0.5 at either end is refused.
            Assert.True(select.IsValid("ann", new SubtitleData() { Start = 10, End = 20 }));
            Assert.False(select.IsValid("ann", new SubtitleData() { Start = 9.5, End = 20 }));
            Assert.False(select.IsValid("ann", new SubtitleData() { Start = 10, End = 20.5 }));
            // The account match is case-sensitive, so "Ann" does not match "ann".
            Assert.False(select.IsValid("Ann", new SubtitleData() { Start = 12, End = 13 }));
        }
    }
}
