/*
 * Defines protobuf-net contracts for timed on-screen links, audio hash settings and per-video
 * marks. VideoLinkData is the base link type, and ProtoInclude makes a MapVideoLinkData travel as
 * a nested message under field 10000. Because of that nesting, the subclass can reuse field
 * numbers 1 and 2 without clashing with Type. VideoLinkAssets groups the links for one video, and
 * VideoMarkSetData keeps a list of VideoMarkData that it fetches, adds to and deletes from by mark
 * id.
 */
using System;
using System.Collections.Generic;
using ProtoBuf;

namespace Weldania.Video.Subtitles.Serialize
{
    /// <summary>
    /// 视频关联超链接
    /// </summary>
    [ProtoContract]
    [ProtoInclude(10000, typeof(MapVideoLinkData))]
    public class VideoLinkData
    {
       
        /// <summary>
        /// 类型:text地图
        /// </summary>
        [ProtoMember(1)]
        public string Type { set; get; }

        /// <summary>
        /// 开始时间
        /// </summary>
        [ProtoMember(11)]
        public double Start { set; get; }

        /// <summary>
        /// 结束时间
        /// </summary>
        [ProtoMember(12)]
        public double End { set; get; }

        /// <summary>
        /// X坐标占窗口比例
        /// </summary>
        [ProtoMember(13)]
        public double XPos { set; get; }

        /// <summary>
        /// Y坐标占窗口比例
        /// </summary>
        [ProtoMember(14)]
        public double YPos { set; get; }

        /// <summary>
        /// 显示文本
        /// </summary>
        [ProtoMember(15)]
        public string Text { set; get; }

        /// <summary>
        /// 跳转网址
        /// </summary>
        [ProtoMember(16)]
        public string Url { set; get; }

       
    }

    /// <summary>
    /// 地图关联超链接
    /// </summary>
    [ProtoContract]
    public class MapVideoLinkData : VideoLinkData
    {
        /// <summary>
        /// 中心点精度
        /// </summary>
        [ProtoMember(1)]
        public double Longitude { set; get; }

        /// <summary>
        /// 中心点纬度
        /// </summary>
        [ProtoMember(2)]
        public double Latitude { set; get; }
    }

    /// <summary>
    /// 音频哈希数据
    /// </summary>
    [ProtoContract]
    public class AudioHashData
    {
        /// <summary>
        /// Step and SampleRate default to 200 and 8000. They are not IsRequired, so a stored 0 is
        /// not written, and reading it back restores these defaults.
        /// </summary>
        public AudioHashData()
        {
           Step = 200;
           SampleRate = 8000;
        }

        /// <summary>
        /// 偏移量
        /// </summary>
        [ProtoMember(1)]
        public double Offset { set; get; }

        /// <summary>
        /// 步长
        /// </summary>
        [ProtoMember(2)]
        public int Step { set; get; }

        /// <summary>
        /// 采样率
        /// </summary>
        [ProtoMember(3)]
        public int SampleRate { set; get; }

        /// <summary>
        /// 音频采样哈希值
        /// </summary>
        [ProtoMember(10)]
        public int[] Hash { set; get; }
    }


    /// <summary>
    /// 视频关联超链接
    /// </summary>
    [ProtoContract]
    public class VideoLinkAssets
    {

        /// <summary>
        /// 视频Id
        /// </summary>
        [ProtoMember(1)]
        public string VideoId { set; get; }

        /// <summary>
        /// 资源集合
        /// </summary>
        [ProtoMember(11, DataFormat = DataFormat.Group)]
        public List<VideoLinkData> Assets { set; get; }
    }

    /// <summary>
    /// Marks is serialized as a plain list under field 10. It stays null until the first Add, or
    /// until the first Get on a set whose Marks is null.
    /// </summary>
    [ProtoContract]
    public class VideoMarkSetData
    {
        /// <summary>
        /// 视频号
        /// </summary>
        [ProtoMember(1)]
        public string Id { set; get; }

        /// <summary>
        /// 标记集合
        /// </summary>
        [ProtoMember(10)]
        public List<VideoMarkData> Marks { set; get; }


        /// <summary>
        /// Behaves differently depending on state. When Marks is null, it creates a mark with this
        /// id, adds it and returns it. When Marks exists, it only searches and returns the first
        /// mark with the id, or null. Example: Get("a") on a new set returns a new mark "a", and a
        /// later Get("b") returns null.
        /// </summary>
        public VideoMarkData Get(string id)
        {
            if (Marks == null)
            {
                VideoMarkData mark = new VideoMarkData();
                mark.Id = id;

                this.Add(mark);
                return mark;

            }
            else
            {
              
                VideoMarkData mark = null;
                foreach (VideoMarkData m in Marks)
                {
                    // Ids are compared ordinally, and the first match wins if ids repeat.
                    if (m.Id == id)
                    {
                        mark = m;
                        break;
                    }
                }
                return mark;
               
            }
        }
        /// <summary>
        /// 添加
        /// </summary>
        public void Add(VideoMarkData mark)
        {
            if (Marks == null)
            {
                // Add does not check for an existing mark with the same id, so Get and Delete then
                // reach only the first one.
                Marks = new List<VideoMarkData>();
            }
            Marks.Add(mark);
        }

        /// <summary>
        /// 删除
        /// </summary>
        public void Delete(string id)
        {
            // Removes only the first mark with the id. When none matches, mark stays null, and
            // List.Remove(null) removes nothing unless a null entry was added.
            if (Marks != null)
            {
                VideoMarkData mark = null;
                foreach (VideoMarkData m in Marks)
                {
                    if (m.Id == id)
                    {
                        mark = m;
                        break;
                    }
                }
                Marks.Remove(mark);
            }
        }
    }

    /// <summary>
    /// 视频标记
    /// </summary>
    [ProtoContract]
    public class VideoMarkData
    {
        /// <summary>
        /// 标记ID
        /// </summary>
        [ProtoMember(1)]
        public string Id { set; get; }

        /// <summary>
        /// 视频ID
        /// </summary>
        [ProtoMember(2)]
        public string VideoId { set; get; }

        /// <summary>
        /// 账号
        /// </summary>
        [ProtoMember(3)]
        public string Account { set; get; }

        /// <summary>
        /// 开始时间
        /// </summary>
        [ProtoMember(10)]
        public float Start { set; get; }

        /// <summary>
        /// 结束时间
        /// </summary>
        [ProtoMember(11)]
        public float End { set; get; }

        /// <summary>
        /// X坐标占窗口比例
        /// </summary>
        [ProtoMember(12)]
        public float XPos { set; get; }

        /// <summary>
        /// Y坐标占窗口比例
        /// </summary>
        [ProtoMember(13)]
        public float YPos { set; get; }

        /// <summary>
        /// 显示文本
        /// </summary>
        [ProtoMember(21)]
        public string Text { set; get; }

        /// <summary>
        /// 跳转网址
        /// </summary>
        [ProtoMember(22)]
        public string Url { set; get; }

        /// <summary>
        /// 类型
        /// </summary>
        [ProtoMember(23)]
        public int Type { set; get; }

        /// <summary>
        /// 状态：0：没有任何操作，1：修改，2：删除
        /// </summary>
        [ProtoMember(90)]
        public int Status { set; get; }
    }
}
