/*
 * Tests VideoData's subtitle list, covering add, lookup by id, time or both, sorting and removal.
 * It also covers how bilingual text is built through Append and the language indexer, and how
 * FindSubText joins it. The remaining tests cover keyed attachments at video, subtitle and content
 * level, the HasSub flag, and time edit rights for solo and team videos. Sub builds bare subtitles
 * with just an id and times.
 */
using System;
using System.Collections.Generic;
using Xunit;

namespace Weldania.Video.Subtitles.Serialize.Tests
{
    /// <summary>
    /// Editing a video's subtitles, bilingual text, attachments and edit rights.
    /// </summary>
    public class VideoDataTests
    {
        private static SubtitleData Sub(string id, double start, double end)
        {
            return new SubtitleData() { Id = id, Start = start, End = end };
        }

        [Fact]
        public void EditSubtitles()
        {
            VideoData video = new VideoData();
            // Subtitles are added out of time order to show that Add appends without sorting.
            video.Add(Sub("b", 5, 8));
            video.Add(Sub("a", 1, 3));
            video.Add(Sub("c", 10, 12));

            Assert.Equal("a", video.Find("a").Id);
            Assert.Null(video.Find("x"));
            Assert.Equal("b", video.Find(6.0).Id);
            // 4.0 falls in the gap between a's end (3) and b's start (5).
            Assert.Null(video.Find(4.0));
            Assert.Equal("c", video.Find(10.0, 12.0).Id);
            // A lookup by start and end needs both to match exactly, so 10 to 11 misses c's 10 to
            // 12.
            Assert.Null(video.Find(10.0, 11.0));
            Assert.Equal("c", video.FindIdOrTime("x", 10, 12).Id);
            Assert.Equal("a", video.FindIdOrTime("a", 0, 0).Id);

            video.Sort();
            Assert.Equal(new[] { "a", "b", "c" }, video.Subtitles.ConvertAll(s => s.Id));
            Assert.True(video.Remove("b"));
            Assert.False(video.Remove("b"));
            Assert.Equal(new[] { "a", "c" }, video.Subtitles.ConvertAll(s => s.Id));
            video.Clear();
            Assert.Empty(video.Subtitles);
        }

        [Fact]
        public void FindByTimeIncludesBothBoundsAndTakesTheFirstInListOrder()
        {
            VideoData video = new VideoData();
            Assert.Null(video.Find(1.0));
            video.Add(Sub("late", 5, 10));
            video.Add(Sub("early", 0, 5));

            // 5.0 lies in both subtitles; "late" was added first, so lookup follows list order,
            // not time order.
            Assert.Equal("late", video.Find(5.0).Id);
            Assert.Equal("late", video.Find(10.0).Id);
            Assert.Equal("early", video.Find(0.0).Id);
            // Just past the last end, nothing matches.
            Assert.Null(video.Find(10.001));
        }

        [Fact]
        public void BilingualText()
        {
            VideoData video = new VideoData() { LangFrom = "en", LangTo = "zh" };
            SubtitleData first = Sub("1", 0, 2);
            first.Append("en", "Good");
            // Appending an empty string adds nothing, so the result is "Good morning" with one
            // space, not two.
            first.Append("en", "");
            first.Append("en", "morning");
            first.Append("zh", "早上好");
            video.Add(first);
            SubtitleData second = Sub("2", 3, 4);
            second.Append("zh", "再见");
            // The indexer replaces the whole English content instead of appending to it.
            second["en"] = new SubtitleContentData() { Key = "en", Value = "Bye" };
            video.Add(second);

            Assert.Equal("Good morning", first["en"].Value);
            Assert.Equal("Good morning" + Environment.NewLine + "早上好", video.FindSubText(1));
            Assert.Equal("Bye" + Environment.NewLine + "再见", video.FindSubText(3.5));
            Assert.Null(video.FindSubText(2.5));
        }

        [Fact]
        public void FindSubTextNeedsBothLanguagesWithText()
        {
            VideoData video = new VideoData() { LangFrom = "en", LangTo = "zh" };
            SubtitleData missing = Sub("1", 0, 1);
            missing.Append("en", "only");
            SubtitleData empty = Sub("2", 2, 3);
            empty.Append("en", "text");
            empty["zh"] = new SubtitleContentData() { Key = "zh", Value = "" };
            video.Add(missing);
            video.Add(empty);

            // The first subtitle has no Chinese content and the second has an empty Chinese value;
            // both give null.
            Assert.Null(video.FindSubText(0.5));
            Assert.Null(video.FindSubText(2.5));
        }

        [Fact]
        public void SubtitleIndexerMovesReplacedEntryToEndAndRemovesOnNull()
        {
            SubtitleData sub = new SubtitleData();
            // Setting null when there is no list leaves Contents null and creates no empty list.
            sub["en"] = null;
            Assert.Null(sub.Contents);

            sub.Append("en", "one");
            sub.Append("zh", "一");
            // Replacing "en" moves it behind "zh", so a replaced entry goes to the end.
            sub["en"] = new SubtitleContentData() { Key = "en", Value = "two" };
            Assert.Equal(new[] { "zh", "en" }, sub.Contents.ConvertAll(c => c.Key));
            Assert.Equal("two", sub["en"].Value);

            // Assigning null removes the entry.
            sub["zh"] = null;
            Assert.Null(sub["zh"]);
            Assert.Single(sub.Contents);
        }

        [Fact]
        public void Attachments()
        {
            VideoData video = new VideoData();
            video.Add(new Attachment() { Key = "score", Text = "high", Value = 9 });
            video["speaker"] = new Attachment() { Key = "speaker", Text = "Ann" };
            video.SetAttach("HasSub", "True");
            Assert.Equal("high", video.GetAttach("score"));
            Assert.Equal("Ann", video["speaker"].Text);
            Assert.Null(video.GetAttach("none"));
            // HasSub set to exactly "True" turns ContainSub on, and DownloadSubStr then gives a
            // fixed label.
            Assert.True(video.ContainSub);
            Assert.Equal("下载字幕", video.DownloadSubStr);

            SubtitleData sub = new SubtitleData();
            sub.Add(new Attachment() { Key = "a" });
            // Subtitle attachments are not keyed on Add, so two with the same key are both kept.
            sub.Add(new Attachment() { Key = "a" });
            Assert.Equal(2, sub.Attachments.Count);
            SubtitleContentData content = new SubtitleContentData();
            content.Add(new Attachment() { Key = "x" });
            content.Add(new Attachment() { Key = "y" });
            Assert.Equal("y", content.Attachments[1].Key);
        }

        [Fact]
        public void AttachmentIndexerAndSetAttachKeepKeyedRules()
        {
            VideoData video = new VideoData();
            // Setting null with no list leaves Attachments null.
            video["a"] = null;
            Assert.Null(video.Attachments);

            video.Add(new Attachment() { Key = "score", Text = "old", Value = 7 });
            video.SetAttach("other", "x");
            // SetAttach on an existing key replaces its Text, keeps its Value of 7, and moves it
            // to the end: score, other becomes other, score.
            video.SetAttach("score", "new");
            Assert.Equal(new[] { "other", "score" }, video.Attachments.ConvertAll(a => a.Key));
            Assert.Equal(7, video["score"].Value);
            Assert.Equal("new", video.GetAttach("score"));

            // Assigning null removes the attachment.
            video["other"] = null;
            Assert.Single(video.Attachments);
        }

        [Fact]
        public void ContainSubHoldsOnlyForTrue()
        {
            VideoData video = new VideoData();
            video.SetAttach("HasSub", "true");
            // The flag is case-sensitive: "true" leaves ContainSub off, and DownloadSubStr is then
            // null.
            Assert.False(video.ContainSub);
            Assert.Null(video.DownloadSubStr);
        }

        [Fact]
        public void EditRights()
        {
            VideoData solo = new VideoData() { VideoId = "v" };
            // A video that is not team work is editable at any time.
            Assert.True(solo.IsTimeEditable(1234));
            Assert.False(solo.IsTeamReview);

            VideoData team = new VideoData() { VideoId = "TEAM_REVIEW_v", IsTeamWork = true };
            team.EditableClips = new List<ClipData>() { new ClipData() { Start = 0, End = 10 }, new ClipData() { Start = 20, End = 30 } };
            // This video carries the review prefix and reports IsTeamReview. Its edit rights still
            // come from its clips: 25 is inside 20 to 30, while 15 falls in the gap.
            Assert.True(team.IsTeamReview);
            Assert.True(team.IsTimeEditable(25));
            Assert.False(team.IsTimeEditable(15));
        }

        [Fact]
        public void TeamWorkClipBoundsAreInclusiveAndNoClipsMeansNowhere()
        {
            VideoData team = new VideoData() { IsTeamWork = true };
            // A team video with a null clip list can be edited nowhere, and an empty list gives
            // the same.
            Assert.False(team.IsTimeEditable(0));
            team.EditableClips = new List<ClipData>();
            Assert.False(team.IsTimeEditable(0));

            team.EditableClips.Add(new ClipData() { Start = 10, End = 20 });
            // Clip bounds are inclusive, while 20.001 and 9.999 fall just outside.
            Assert.True(team.IsTimeEditable(10));
            Assert.True(team.IsTimeEditable(20));
            Assert.False(team.IsTimeEditable(20.001));
            Assert.False(team.IsTimeEditable(9.999));
        }
    }
}
