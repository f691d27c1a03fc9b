/*
 * Builds a video with two subtitles, each holding English source text and Chinese target text, and
 * round-trips it through ProtoBufHelper. It then prints the byte count, the number of subtitles
 * read back, and the bilingual text found at 1 s and at 4 s.
 */
using System;
using Weldania.Video.Subtitles.Serialize;

namespace Example
{
    /// <summary>
    /// Builds a bilingual video, saves it, reads it back and prints a subtitle's text at two times.
    /// </summary>
    public class Program
    {
        public static void Main()
        {
            VideoData video = new VideoData() { LangFrom = "en", LangTo = "zh" };

            SubtitleData first = new SubtitleData() { Id = "1", Start = 0, End = 2.5 };
            // The two English parts are appended one after the other; VideoDataTests shows such
            // parts joined with a single space.
            first.Append("en", "Hello,");
            first.Append("en", "world.");
            first.Append("zh", "你好，世界。");
            video.Add(first);

            SubtitleData second = new SubtitleData() { Id = "2", Start = 3, End = 5 };
            second.Append("en", "Goodbye.");
            second.Append("zh", "再见。");
            video.Add(second);

            byte[] bytes = ProtoBufHelper.Serialize(video);
            VideoData loaded = ProtoBufHelper.DeSerialize<VideoData>(bytes);

            Console.WriteLine("Saved {0} bytes, read back {1} subtitles.", bytes.Length, loaded.Subtitles.Count);
            // Time 1 falls inside the first subtitle (0 to 2.5), so this prints its English line,
            // a newline and its Chinese line.
            Console.WriteLine(loaded.FindSubText(1));
            Console.WriteLine(loaded.FindSubText(4));
        }
    }
}
