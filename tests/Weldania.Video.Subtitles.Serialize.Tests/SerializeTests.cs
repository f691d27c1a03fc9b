/*
 * Round-trips each contract through ProtoBufHelper.Serialize and DeSerialize and checks which
 * values survive. The contracts covered are nested subtitles with per-language contents and
 * attachments, clip lists, accounts holding videos, team segments with members, merge selections,
 * message sets, links with a derived map type, marks, barrages and audio hashes. The tests also
 * pin down default values and one member that is not carried at all.
 */
using System;
using System.Collections.Generic;
using Xunit;

namespace Weldania.Video.Subtitles.Serialize.Tests
{
    /// <summary>
    /// Contracts saved with ProtoBufHelper and read back.
    /// </summary>
    public class SerializeTests
    {
        [Fact]
        public void VideoDataAndAccountDataRoundTrip()
        {
            VideoData video = new VideoData() { VideoId = "v1", LangFrom = "en", LangTo = "zh", CreatedAt = new DateTime(2024, 5, 6, 7, 8, 9), IsTeamWork = true };
            SubtitleData first = new SubtitleData() { Id = "s1", Start = 1, End = 2.5 };
            first.Append("en", "Hello");
            first.Append("zh", "你好");
            // This attachment sits on the subtitle itself; the next one sits on its English
            // content, so both levels get checked.
            first.Add(new Attachment() { Key = "speaker", Text = "Ann", Value = 1.5 });
            first["en"].Add(new Attachment() { Key = "tone", Text = "calm" });
            video.Add(first);
            // The second subtitle gets no content, so the test can check that a null Contents list
            // stays null.
            video.Add(new SubtitleData() { Id = "s2", Start = 3, End = 4 });
            video.SetAttach("HasSub", "True");
            video.EditableClips = new List<ClipData>() { new ClipData() { Start = 0, End = 10 }, new ClipData() { Start = 20, End = 30 } };

            VideoData loaded = ProtoBufHelper.DeSerialize<VideoData>(ProtoBufHelper.Serialize(video));

            Assert.Equal("v1", loaded.VideoId);
            Assert.Equal(new DateTime(2024, 5, 6, 7, 8, 9), loaded.CreatedAt);
            // FontColor was never set on this video, yet it reads back as 0xffffff.
            Assert.Equal(0xffffff, loaded.FontColor);
            Assert.Equal(2, loaded.Subtitles.Count);
            Assert.Equal(2.5, loaded.Find("s1").End);
            Assert.Equal("你好", loaded.Find("s1")["zh"].Value);
            Assert.Equal("calm", loaded.Find("s1")["en"].Attachments[0].Text);
            Assert.Equal(1.5, loaded.Find("s1").Attachments[0].Value);
            // Contents comes back null rather than as an empty list.
            Assert.Null(loaded.Find("s2").Contents);
            Assert.Equal("True", loaded.GetAttach("HasSub"));
            Assert.Equal(20, loaded.EditableClips[1].Start);

            AccountData account = new AccountData();
            // The same video object is nested here, so its subtitles have to serialize inside the
            // account as well.
            account.Videos.Add(video);
            account.Videos.Add(new VideoData() { VideoId = "v2", FontColor = 0x112233 });
            account.Videos.Add(new VideoData() { VideoId = "v3", FontColor = 0 });
            AccountData loadedAccount = ProtoBufHelper.DeSerialize<AccountData>(ProtoBufHelper.Serialize(account));
            Assert.Equal(3, loadedAccount.Videos.Count);
            Assert.Equal("Hello", loadedAccount.Videos[0].Find("s1")["en"].Value);
            Assert.Equal(0x112233, loadedAccount.Videos[1].FontColor);
            Assert.Equal(0, loadedAccount.Videos[2].FontColor);
        }

        [Fact]
        public void TeamDataRoundTrip()
        {
            TeamVideoData team = new TeamVideoData() { VideoId = "t1", Account = "owner", Url = "http://example.invalid/v", FontColor = 0 };
            SegmentData seg = new SegmentData() { Id = "g1", Start = 0, End = 10 };
            seg.Add(new SegmentMemberData() { Account = "ann", Status = 2, Reply = "ok" });
            // This member has status 0 and no Reply, so the round trip has to keep a zero status
            // and a missing reply.
            seg.Add(new SegmentMemberData() { Account = "bob", Status = 0 });
            team.Segments = new List<SegmentData>() { seg, new SegmentData() { Id = "g2", Start = 10, End = 20 } };
            TeamVideoData loadedTeam = ProtoBufHelper.DeSerialize<TeamVideoData>(ProtoBufHelper.Serialize(team));
            Assert.Equal("owner", loadedTeam.Account);
            // The team contract keeps an explicit zero FontColor too.
            Assert.Equal(0, loadedTeam.FontColor);
            Assert.Equal("http://example.invalid/v", loadedTeam.Url);
            Assert.Equal(2, loadedTeam.Segments.Count);
            Assert.Equal("ok", loadedTeam.Find("g1").Members[0].Reply);
            // The round trip keeps member order, so index 1 is still the second member added.
            Assert.Equal("bob", loadedTeam.Find("g1").Members[1].Account);
            Assert.Equal(20, loadedTeam.Find("g2").End);

            TeamWorkMergeSelectData merge = new TeamWorkMergeSelectData() { VideoId = "t1" };
            merge.Segments = new List<SegmentSelectData>()
            {
                new SegmentSelectData() { SegmentId = "g1", Start = 0, End = 10, Account = "ann" },
                new SegmentSelectData() { SegmentId = "g2", Start = 10, End = 20, Account = "bob" }
            };
            TeamWorkMergeSelectData loadedMerge = ProtoBufHelper.DeSerialize<TeamWorkMergeSelectData>(ProtoBufHelper.Serialize(merge));
            Assert.Equal("t1", loadedMerge.VideoId);
            Assert.Equal("bob", loadedMerge.Segments[1].Account);
            Assert.Equal(10, loadedMerge.Segments[1].Start);

            TeamWorkMessageSet messages = new TeamWorkMessageSet() { Account = "reader" };
            messages.Messages = new List<TeamWorkMessage>()
            {
                new TeamWorkMessage() { Title = "first", Account = "ann", Time = new DateTime(2024, 1, 2) },
                new TeamWorkMessage() { Title = "second", VideoId = "t1" }
            };
            TeamWorkMessageSet loadedMessages = ProtoBufHelper.DeSerialize<TeamWorkMessageSet>(ProtoBufHelper.Serialize(messages));
            // Account was set on the message set but reads back null, so this member is not part
            // of the serialized data.
            Assert.Null(loadedMessages.Account);
            Assert.Equal(2, loadedMessages.Messages.Count);
            Assert.Equal(new DateTime(2024, 1, 2), loadedMessages.Messages[0].Time);
            Assert.Equal("t1", loadedMessages.Messages[1].VideoId);
        }

        [Fact]
        public void LinksMarksBarragesAndAudioHashesRoundTrip()
        {
            VideoLinkAssets links = new VideoLinkAssets() { VideoId = "v1" };
            links.Assets = new List<VideoLinkData>()
            {
                new VideoLinkData() { Type = "text", Start = 1, End = 2, Text = "site", Url = "http://example.invalid" },
                new MapVideoLinkData() { Type = "map", XPos = 0.5, Longitude = 116.4, Latitude = 39.9 }
            };
            VideoLinkAssets loadedLinks = ProtoBufHelper.DeSerialize<VideoLinkAssets>(ProtoBufHelper.Serialize(links));
            Assert.IsType<VideoLinkData>(loadedLinks.Assets[0]);
            Assert.Equal("site", loadedLinks.Assets[0].Text);
            MapVideoLinkData map = Assert.IsType<MapVideoLinkData>(loadedLinks.Assets[1]);
            // Type and XPos are set on the map item and must survive on it.
            Assert.Equal("map", map.Type);
            Assert.Equal(0.5, map.XPos);
            Assert.Equal(116.4, map.Longitude);
            Assert.Equal(39.9, map.Latitude);

            VideoMarkSetData marks = new VideoMarkSetData() { Id = "v1" };
            marks.Add(new VideoMarkData() { Id = "m1", Start = 1.5f, Text = "look" });
            marks.Add(new VideoMarkData() { Id = "m2", Status = 2 });
            VideoMarkSetData loadedMarks = ProtoBufHelper.DeSerialize<VideoMarkSetData>(ProtoBufHelper.Serialize(marks));
            // Get finds the loaded mark, so the list read back is the one it searches.
            Assert.Equal(1.5f, loadedMarks.Get("m1").Start);
            Assert.Equal("look", loadedMarks.Get("m1").Text);
            Assert.Equal(2, loadedMarks.Get("m2").Status);

            BarrageDataSet barrages = new BarrageDataSet() { VideoHash = "h" };
            barrages.Add(new BarrageData() { Content = "one", EnterTime = 2.5f });
            // The second barrage sets only CreateAt, and the first sets only EnterTime.
            barrages.Add(new BarrageData() { Content = "two", CreateAt = new DateTime(2024, 3, 4) });
            BarrageDataSet loadedBarrages = ProtoBufHelper.DeSerialize<BarrageDataSet>(ProtoBufHelper.Serialize(barrages));
            Assert.Equal("h", loadedBarrages.VideoHash);
            Assert.Equal(2.5f, loadedBarrages.Barrages[0].EnterTime);
            Assert.Equal(new DateTime(2024, 3, 4), loadedBarrages.Barrages[1].CreateAt);

            // The hash includes a negative value and a zero; Assert.Equal compares the arrays
            // element by element.
            AudioHashData hash = new AudioHashData() { Offset = 0.25, Step = 100, SampleRate = 16000, Hash = new int[] { 7, -3, 0 } };
            AudioHashData loadedHash = ProtoBufHelper.DeSerialize<AudioHashData>(ProtoBufHelper.Serialize(hash));
            Assert.Equal(0.25, loadedHash.Offset);
            Assert.Equal(100, loadedHash.Step);
            Assert.Equal(16000, loadedHash.SampleRate);
            Assert.Equal(new int[] { 7, -3, 0 }, loadedHash.Hash);
        }
    }
}
