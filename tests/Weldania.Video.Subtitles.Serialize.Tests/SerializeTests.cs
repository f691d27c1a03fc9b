using System;
using System.Collections.Generic;
using Xunit;

namespace Weldania.Video.Subtitles.Serialize.Tests
{
    /// <summary>
    /// Jobs 1 to 3: contracts saved with ProtoBufHelper and read back.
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
            first.Add(new Attachment() { Key = "speaker", Text = "Ann", Value = 1.5 });
            first["en"].Add(new Attachment() { Key = "tone", Text = "calm" });
            video.Add(first);
            video.Add(new SubtitleData() { Id = "s2", Start = 3, End = 4 });
            video.SetAttach("HasSub", "True");
            video.EditableClips = new List<ClipData>() { new ClipData() { Start = 0, End = 10 }, new ClipData() { Start = 20, End = 30 } };

            VideoData loaded = ProtoBufHelper.DeSerialize<VideoData>(ProtoBufHelper.Serialize(video));

            Assert.Equal("v1", loaded.VideoId);
            Assert.Equal(new DateTime(2024, 5, 6, 7, 8, 9), loaded.CreatedAt);
            Assert.Equal(0xffffff, loaded.FontColor);
            Assert.Equal(2, loaded.Subtitles.Count);
            Assert.Equal(2.5, loaded.Find("s1").End);
            Assert.Equal("你好", loaded.Find("s1")["zh"].Value);
            Assert.Equal("calm", loaded.Find("s1")["en"].Attachments[0].Text);
            Assert.Equal(1.5, loaded.Find("s1").Attachments[0].Value);
            Assert.Null(loaded.Find("s2").Contents);
            Assert.Equal("True", loaded.GetAttach("HasSub"));
            Assert.Equal(20, loaded.EditableClips[1].Start);

            AccountData account = new AccountData();
            account.Videos.Add(video);
            account.Videos.Add(new VideoData() { VideoId = "v2", FontColor = 0x112233 });
            AccountData loadedAccount = ProtoBufHelper.DeSerialize<AccountData>(ProtoBufHelper.Serialize(account));
            Assert.Equal(2, loadedAccount.Videos.Count);
            Assert.Equal("Hello", loadedAccount.Videos[0].Find("s1")["en"].Value);
            Assert.Equal(0x112233, loadedAccount.Videos[1].FontColor);
        }
    }
}
