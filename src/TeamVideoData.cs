/*
 * Models a team subtitling project and its messages as protobuf-net contracts. TeamVideoData keeps
 * the video's metadata, the owner Account and a list of SegmentData, and each SegmentData lists
 * member accounts with a status. Lookups scan Segments in list order and return the first match,
 * while the methods that read or change members hand off to SegmentData. ToEditVideoData and
 * ToReviewVideoData turn the project into a VideoData whose id prefix and EditableClips decide
 * what may be edited. ToMessage builds the TeamWorkMessage used for notices.
 */
using System;
using System.Collections.Generic;
using ProtoBuf;

namespace Weldania.Video.Subtitles.Serialize
{
    /// <summary>
    /// The field numbers form the wire format, so changing or reusing one breaks data that is
    /// already stored.
    /// </summary>
    [ProtoContract]
    public class TeamVideoData
    {
        /// <summary>
        /// 初始化
        /// </summary>
        public TeamVideoData()
        {
            // FontColor is marked IsRequired so it is always written. Without that, protobuf-net
            // would skip a stored 0, and because this constructor runs before reading, the value
            // would come back as 0xffffff.
            FontColor = 0xffffff;
        }


        /// <summary>
        /// 协议号
        /// </summary>
        [ProtoMember(1)]
        public string ProtoVersion { set; get; }
        /// <summary>
        /// 用户帐号
        /// </summary>
        [ProtoMember(2)]
        public string Account { set; get; }

        /// <summary>
        /// 视频Id
        /// </summary>
        [ProtoMember(3)]
        public string VideoId { set; get; }

        /// <summary>
        /// 视频路径
        /// </summary>
        [ProtoMember(4)]
        public string VideoPath { set; get; }

        /// <summary>
        /// 源语言
        /// </summary>
        [ProtoMember(5)]
        public string LangFrom { set; get; }

        /// <summary>
        /// 目标语言
        /// </summary>
        [ProtoMember(6)]
        public string LangTo { set; get; }

        /// <summary>
        /// 视频标题
        /// </summary>
        [ProtoMember(7)]
        public string Title { set; get; }


        /// <summary>
        /// 创建时间
        /// </summary>
        [ProtoMember(8)]
        public DateTime CreatedAt { set; get; }

        /// <summary>
        /// 合成状态 0：未合成 1：合成中 2：合成成功 3：合成失败
        /// </summary>
        [ProtoMember(9)]
        public int Status { set; get; }

        /// <summary>
        /// 是否有烧录字幕
        /// </summary>
        [ProtoMember(10)]
        public bool HasHardSub { get; set; }

        /// <summary>
        /// 音频哈希值
        /// </summary>
        [ProtoMember(11)]
        public string AudioHash { set; get; }

        /// <summary>
        /// 字体大小
        /// </summary>
        [ProtoMember(12)]
        public double FontSize { set; get; }

        /// <summary>
        /// 字体类型
        /// </summary>
        [ProtoMember(13)]
        public string FontFamily { set; get; }

        /// <summary>
        /// 当前局部编辑的类型 upload download
        /// </summary>
        [ProtoMember(14)]
        public string Action { set; get; }

        /// <summary>
        /// 字体颜色
        /// </summary>
        [ProtoMember(15, IsRequired = true)]
        public int FontColor { set; get; }

        /// <summary>
        /// 对齐方式
        /// </summary>
        [ProtoMember(16)]
        public string FontAlign { set; get; }

        /// <summary>
        /// 字幕编辑模式
        /// </summary>
        [ProtoMember(17)]
        public string SubMode { set; get; }


        /// <summary>
        /// 文件名
        /// </summary>
        [ProtoMember(18)]
        public string VideoFileName { set; get; }


        /// <summary>
        /// 文件的Sha1摘要
        /// </summary>
        [ProtoMember(19)]
        public string FileHash { set; get; }


        /// <summary>
        /// 组内所有成员听片段列表
        /// </summary>
        [ProtoMember(21, DataFormat = DataFormat.Group)]
        public List<SegmentData> Segments { set; get; }

        /// <summary>
        /// 视频链接
        /// </summary>
        [ProtoMember(31)]
        public string Url { set; get; }

        /// <summary>
        /// 备注
        /// </summary>
        [ProtoMember(32)]
        public string Note { set; get; }

        [ProtoMember(90)]
        public string AppName { set; get; }

        /// <summary>
        /// 是否网络视频
        /// </summary>
        [ProtoMember(100)]
        public bool IsOnlineVideo { get; set; }

        /// <summary>
        /// Builds one clip for each matching member entry, copying the segment's Start and End. A
        /// member counts only when its Status is above zero, so entries with Status 0 add nothing.
        /// Example: segments [0,10] with the member at status 1 and [10,20] with it at status 0
        /// give one clip, 0 to 10. A member listed twice in one segment gives two equal clips. With
        /// no segments the result is an empty list, never null.
        /// </summary>
        public List<ClipData> GetEditableClips(string member)
        {
            List<ClipData> clips = new List<ClipData>();
            if (Segments != null)
            {
                foreach (SegmentData seg in Segments)
                {
                    if (seg.Members != null)
                    {
                        foreach (SegmentMemberData mem in seg.Members)
                        {
                            if (mem.Account == member && mem.Status>0)
                            {
                                clips.Add(new ClipData() { Start = seg.Start, End = seg.End });
                            }
                        }
                    }
                }

            }
            return clips;
        }

        /// <summary>
        /// Returns true for the project owner without looking at segments. Otherwise it returns
        /// true when any segment lists the account as a member, whatever that member's status.
        /// </summary>
        public bool ContainAccount(string account)
        {
            if (this.Account == account)
            {
                return true;
            }
            return ContainMember(account);
          
        }

        public bool ContainMember(string account)
        {
            if (this.Segments == null)
            {
                return false;
            }
            foreach (SegmentData seg in this.Segments)
            {
                if(seg.ContainsMember( account))
                {
                    return true;
                }
            } return false;
        }

        /// <summary>
        /// 设置匹配的Segment的状态
        /// </summary>
        /// <param name="account"></param>
        /// <param name="status"></param>
        public void SetMatchedSegmentsStatus(string account, int status)
        {
            // Sets the status on every member entry with this account across all segments; nothing
            // happens when Segments is null.
            if (this.Segments != null)
            {
                foreach (SegmentData seg in this.Segments)
                {
                    seg.SetMatchedSegmentsStatus(account, status);
                }
            }
        }

        /// <summary>
        /// 查找识别码
        /// </summary>
        /// <param name="segmentId"></param>
        /// <returns></returns>
        public SegmentData Find(string segmentId)
        {
            if (Segments == null)
            {
                return null;
            }
            // Returns the first segment whose Id equals segmentId, or null, so any later segments
            // with a duplicate id are never found.
            foreach (SegmentData obj in Segments)
            {
                if (obj.Id == segmentId)
                {
                    return obj;
                }
            }
            return null;
        }
        /// <summary>
        /// 查询字幕
        /// </summary>
        /// <param name="time"></param>
        /// <returns></returns>
        public SegmentData Find(double time)
        {
            if (Segments == null)
            {
                return null;
            }
            // The bounds are inclusive and the first hit in list order wins, so with [0,5] and
            // then [5,10] a time of 5 returns [0,5].
            for (int i = 0; i < Segments.Count; i++)
            {
                SegmentData tmp_seg = Segments[i];
                if (tmp_seg.Start <= time && tmp_seg.End >= time)
                {
                    return tmp_seg;
                }
            }
            return null;
        }

        /// <summary>
        /// 开始,结束时间查找
        /// </summary>
        /// <param name="start"></param>
        /// <param name="end"></param>
        /// <returns></returns>
        public SegmentData Find(double start, double end)
        {
            if (Segments == null)
            {
                return null;
            }
            foreach (SegmentData sub in Segments)
            {
                // Uses exact double equality, so a range that differs only by rounding, such as
                // 1.1 against 1.1000001, is not found.
                if (sub.Start == start && sub.End == end)
                {
                    return sub;
                }
            }
            return null;
        }


        /// <summary>
        /// ID开始时间，结束时间查找
        /// </summary>
        /// <param name="start"></param>
        /// <param name="end"></param>
        /// <returns></returns>
        public SegmentData FindIdOrTime(string id, double start, double end)
        {
            if (Segments == null)
            {
                return null;
            }
            foreach (SegmentData s in Segments)
            {
                // Returns the first segment that meets either test, so an earlier segment with the
                // same times wins over a later one with the matching id.
                if (s.Id == id || (s.Start == start && s.End == end))
                {
                    return s;
                }
            }
            return null;
        }

        /// <summary>
        /// 删除
        /// </summary>
        /// <param name="segmentId"></param>
        /// <returns></returns>
        public bool Remove(string segmentId)
        {
            // Removes only the first segment with this id, and returns false when none matches or
            // Segments is null.
            SegmentData s = Find(segmentId);
            if (s != null)
            {
                this.Segments.Remove(s);
                return true;
            }
            return false;
        }

        /// <summary>
        /// 排序
        /// </summary>
        public void Sort()
        {
            if (this.Segments != null)
            {
                // Orders by Start through SegmentData.CompareTo. List.Sort is not stable, so
                // segments with the same Start may swap places.
                this.Segments.Sort();
            }
        }

        /// <summary>
        /// 清空
        /// </summary>
        public void Clear()
        {
            if (this.Segments != null)
            {
                // Empties the existing list but keeps the list itself, and leaves a null list
                // null.
                this.Segments.Clear();
            }
        }

        public TeamWorkMessage ToMessage()
        {
            // CreatedTime and Time both take CreatedAt, so the message time is the project's
            // creation time.
            return new TeamWorkMessage() { Title = Title, CreatedTime = CreatedAt, VideoId = VideoId, Account = this.Account, Time = CreatedAt};
        }

        public VideoData ToReviewVideoData()
        {
            // VideoData.IsTeamReview tests for the TEAM_REVIEW_ prefix. Subtitles are not copied,
            // so the result starts with none. A single clip from 0 to 100000 is added, so
            // IsTimeEditable passes for any time in that range.
            VideoData data = new VideoData()
            {
                VideoId = "TEAM_REVIEW_" + VideoId,
                VideoPath = VideoPath,
                VideoFileName = VideoFileName,
                IsTeamWork = true,
                Title = Title,
                LangFrom = LangFrom,
                FileHash = FileHash,
                IsOnlineVideo = IsOnlineVideo,
                Account= Account,
                EditableClips=new List<ClipData>()
            };
            //全部有编辑权限
            data.EditableClips.Add(new ClipData() { Start = 0, End = 100 * 1000 });
            return data;
        }

        public VideoData ToEditVideoData(string account)
        {
            // Uses the TEAM_ prefix and only the clips that GetEditableClips finds for the account
            // argument. Account still carries the owner's account, not that argument. With no
            // matching segments EditableClips is empty, so IsTimeEditable returns false for every
            // time.
            return new VideoData()
            {
                VideoId = "TEAM_" + VideoId,
                VideoPath = VideoPath,
                VideoFileName = VideoFileName,
                IsTeamWork = true,
                Title = Title,
                LangFrom = LangFrom,
                FileHash = FileHash,
                IsOnlineVideo = IsOnlineVideo,
                Account = Account,
                EditableClips = GetEditableClips(account)
            };
        }
    }

    /// <summary>
    /// 消息数据
    /// </summary>
    [ProtoContract]
    public class TeamWorkMessage
    {
        /// <summary>
        /// 标题
        /// </summary>
        [ProtoMember(1)]
        public string Title { set; get; }

        /// <summary>
        /// 发起人账户
        /// </summary>
        [ProtoMember(2)]
        public string Account { set; get; }

        /// <summary>
        /// 创建日期
        /// </summary>
        [ProtoMember(3)]
        public DateTime CreatedTime { set; get; }

        /// <summary>
        /// 视频Id
        /// </summary>
        [ProtoMember(4)]
        public string VideoId { set; get; }

        /// <summary>
        /// 事件日期
        /// </summary>
        [ProtoMember(5)]
        public DateTime Time { set; get; }

        public override string ToString()
        {
            // Formats the message as the title followed by the starter's account in full-width
            // parentheses.
            return string.Format("{0} （发起人：{1}）", this.Title, this.Account);
        }

    }

    /// <summary>
    /// Account has no ProtoMember, so it is not serialized and is lost after a round trip; only
    /// Messages is stored.
    /// </summary>
    [ProtoContract]
    public class TeamWorkMessageSet
    {
        /// <summary>
        /// 消息集合
        /// </summary>
        [ProtoMember(1, DataFormat = DataFormat.Group)]
        public List<TeamWorkMessage> Messages { set; get; }

        /// <summary>
        /// 接收人
        /// </summary>
        public string Account { set; get; }
    }
}
