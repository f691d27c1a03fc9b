/*
 * Tests the mark set, DataHelper's audio-buffer split, its Base64 variant and id maker, and
 * LangItem's Title2. Each test gets its own temporary folder, created in the constructor and
 * deleted with its contents in Dispose. xUnit builds a new instance for each test, so every file
 * test starts from an empty folder.
 */
using System;
using System.IO;
using Xunit;

namespace Weldania.Video.Subtitles.Serialize.Tests
{
    /// <summary>
    /// Video marks, the uploaded audio buffer, Base64 text, ids and the picker label.
    /// </summary>
    public class MarkAndHelperTests : IDisposable
    {
        /// <summary>
        /// The "N" format gives 32 hex digits without hyphens, so parallel test instances never
        /// share a folder.
        /// </summary>
        private readonly string folder = Path.Combine(Path.GetTempPath(), "subtitles-tests-" + Guid.NewGuid().ToString("N"));

        public MarkAndHelperTests()
        {
            Directory.CreateDirectory(folder);
        }

        public void Dispose()
        {
            Directory.Delete(folder, true);
        }

        [Fact]
        public void VideoMarks()
        {
            VideoMarkSetData set = new VideoMarkSetData();
            set.Add(new VideoMarkData() { Id = "m1", Text = "one" });
            set.Add(new VideoMarkData() { Id = "m2", Text = "two" });
            Assert.Equal("two", set.Get("m2").Text);

            set.Delete("m1");
            Assert.Null(set.Get("m1"));
            Assert.Single(set.Marks);
            // Deleting an id that is not in the set changes nothing and does not throw.
            set.Delete("none");
            Assert.Single(set.Marks);
        }

        [Fact]
        public void GetCreatesAMarkOnlyWhileThereIsNoList()
        {
            VideoMarkSetData set = new VideoMarkSetData();
            // The set has no list yet, so Get creates a mark with this id and stores it. Once the
            // list exists, an unknown id gives null.
            VideoMarkData created = set.Get("m1");
            Assert.Equal("m1", created.Id);
            Assert.Same(created, set.Marks[0]);
            Assert.Null(set.Get("m2"));
            Assert.Single(set.Marks);
        }

        /// <summary>
        /// Lays out the header SavePcmData reads: the spectrum length at offset 0 and the PCM
        /// length at offset 4, in the machine's byte order. Each body byte is set to its own
        /// offset, so the first body byte is 8.
        /// </summary>
        private static byte[] Buffer(int specLen, int pcmLen, int bodyLength)
        {
            byte[] data = new byte[8 + bodyLength];
            BitConverter.GetBytes(specLen).CopyTo(data, 0);
            BitConverter.GetBytes(pcmLen).CopyTo(data, 4);
            for (int i = 8; i < data.Length; i++)
            {
                data[i] = (byte)i;
            }
            return data;
        }

        [Fact]
        public void SavePcmDataWritesSpectrumThenPcm()
        {
            string pcm = Path.Combine(folder, "a.pcm");
            string spec = Path.Combine(folder, "a.spec");
            // With a 3-byte spectrum and 2-byte PCM over a 5-byte body, offsets 8 to 10 go to the
            // spectrum file and 11 to 12 go to the PCM file.
            Assert.True(DataHelper.SavePcmData(Buffer(3, 2, 5), pcm, spec));
            Assert.Equal(new byte[] { 8, 9, 10 }, File.ReadAllBytes(spec));
            Assert.Equal(new byte[] { 11, 12 }, File.ReadAllBytes(pcm));
        }

        [Fact]
        public void SavePcmDataRefusesBadBuffersAndSkipsEmptyParts()
        {
            string pcm = Path.Combine(folder, "b.pcm");
            string spec = Path.Combine(folder, "b.spec");
            Assert.False(DataHelper.SavePcmData(null, pcm, spec));
            // Seven bytes is shorter than the 8-byte header.
            Assert.False(DataHelper.SavePcmData(new byte[7], pcm, spec));
            Assert.False(DataHelper.SavePcmData(Buffer(-1, 3, 2), pcm, spec));
            // The lengths sum to 4 against a 5-byte body, and at the next line to 4 against 3.
            // Both are refused, so the sum must match the body length exactly.
            Assert.False(DataHelper.SavePcmData(Buffer(2, 2, 5), pcm, spec));
            Assert.False(DataHelper.SavePcmData(Buffer(2, 2, 3), pcm, spec));
            // A refused buffer writes no file at all.
            Assert.Empty(Directory.GetFiles(folder));

            // A zero spectrum length writes no spectrum file, and the whole body goes to the PCM
            // file.
            Assert.True(DataHelper.SavePcmData(Buffer(0, 2, 2), pcm, spec));
            Assert.False(File.Exists(spec));
            Assert.Equal(new byte[] { 8, 9 }, File.ReadAllBytes(pcm));
        }

        [Fact]
        public void Base64VariantAvoidsSlashAndPlusAndRoundTrips()
        {
            // These bytes are chosen so that standard Base64 contains both '+' and '/'.
            byte[] data = { 0xfb, 0xff, 0xbf, 0x01 };
            Assert.Equal("+/+/AQ==", Convert.ToBase64String(data));

            string text = DataHelper.ConvertToBase64String(data);
            // '+' becomes '#' and '/' becomes '$', while the '=' padding stays.
            Assert.Equal("#$#$AQ==", text);
            Assert.Equal(data, DataHelper.ConvertFromBase64String(text));
        }

        [Fact]
        public void CreateGuidGivesDistinctLowercaseHexIds()
        {
            string first = DataHelper.CreateGuid();
            Assert.Matches("^[0-9a-f]{32}$", first);
            Assert.NotEqual(first, DataHelper.CreateGuid());
        }

        [Fact]
        public void LangItemTitle2WrapsTheTitle()
        {
            Assert.Equal("（English）", new LangItem() { Key = "en", Title = "English" }.Title2);
            // A LangItem with no title still gives the wrapping brackets, not null.
            Assert.Equal("（）", new LangItem().Title2);
        }
    }
}
