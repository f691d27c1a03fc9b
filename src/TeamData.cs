using System;
using System.Collections.Generic;
using ProtoBuf;

namespace Weldania.Video.Subtitles.Serialize
{
    /// <summary>
    /// One team member's state on a segment. Field numbers are part of the wire format, so they
    /// must never be renumbered or reused.
    /// </summary>
    [ProtoContract]
    public class SegmentMemberData
    {
        /// <summary>
        /// 帐号
        /// </summary>
        [ProtoMember(1)]
        public string Account { set; get; }

        /// <summary>
        /// 编辑状态（0：等待审核 1：已完成默认 2：已被审核通过）
        /// </summary>
        [ProtoMember(2)]
        public int Status { set; get; }

        /// <summary>
        /// 审核回复
        /// </summary>
        [ProtoMember(3)]
        public string Reply { set; get; }


        /// <summary>
        /// 留言信息
        /// </summary>
        [ProtoMember(4)]
        public string Message { set; get; }
    }

    /// <summary>
    /// 任务听选
    /// A time range a member selected to work on, checked against subtitles by IsValid.
    /// </summary>
    [ProtoContract]
    public class SegmentSelectData
    {

        /// <summary>
        /// 时间段Id
        /// </summary>
        [ProtoMember(1)]
        public string SegmentId { set; get; }

        /// <summary>
        /// 开始时间
        /// </summary>
        [ProtoMember(2)]
        public double Start { set; get; }

        /// <summary>
        /// 结束时间
        /// </summary>
        [ProtoMember(3)]
        public double End { set; get; }

        /// <summary>
        /// 所属者
        /// </summary>
        [ProtoMember(4)]
        public string Account { set; get; }

        /// <summary>
        /// True only when this selection fully covers the subtitle and belongs to the account. Both
        /// bounds are inclusive: a selection of 10–20 covers a subtitle of 10–20 but not one of
        /// 9.5–20.
        /// </summary>
        public bool IsValid(string account, SubtitleData sub)
        {
            // The subtitle must lie inside the selection, and partial overlap counts as invalid.
            if (Start > sub.Start || End < sub.End)
            {
                return false;
            }

            // Exact, case-sensitive match; a null Account matches only a null account.
            return Account == account;
        }
    }

    /// <summary>
    /// 任务合并听选
    /// All selections for one video, used to decide whether an account may edit a given subtitle.
    /// </summary>
    [ProtoContract]
    public class TeamWorkMergeSelectData
    {
        /// <summary>
        /// 视频Id
        /// </summary>
        [ProtoMember(1)]
        public string VideoId { set; get; }


        /// <summary>
        /// 所有附属对象
        /// </summary>
        [ProtoMember(2, DataFormat = DataFormat.Group)]
        public List<SegmentSelectData> Segments { set; get; }

        /// <summary>
        /// True if any selection grants the account the whole subtitle span; an absent Segments
        /// list grants nothing.
        /// </summary>
        public bool IsValid(string account, SubtitleData sub)
        {
            if (Segments == null)
            {
                return false;
            }
            // Stops at the first match, so list order does not affect the result.
            foreach (SegmentSelectData segD in Segments)
            {
                if (segD.IsValid(account, sub))
                {
                    return true;
                }
            } return false;
        }
    }

    /// <summary>
    /// A time span assigned to team members. CompareTo orders by Start only, so spans with equal
    /// starts keep no defined order after List.Sort, which is not stable.
    /// </summary>
    [ProtoContract]
    public class SegmentData : IComparable<SegmentData>
    {
        /// <summary>
        /// 时间段Id
        /// </summary>
        [ProtoMember(1)]
        public string Id { set; get; }

        /// <summary>
        /// 开始时间
        /// </summary>
        [ProtoMember(2)]
        public double Start { set; get; }

        /// <summary>
        /// 结束时间
        /// </summary>
        [ProtoMember(3)]
        public double End { set; get; }
  
        /// <summary>
        /// 备注
        /// </summary>
        [ProtoMember(4)]
        public string Note { set; get; }

        /// <summary>
        /// 时间长度
        /// </summary>
        public double Duration { get { return this.End - this.Start; } }

        /// <summary>
        /// 所有附属对象
        /// </summary>
        [ProtoMember(31, DataFormat = DataFormat.Group)]
        public List<SegmentMemberData> Members { set; get; }

        /// <summary>
        /// 加入
        /// </summary>
        /// <param name="item"></param>
        public void Add(SegmentMemberData item)
        {
            // Members is lazily created here; a deserialized segment with no members has a null
            // list.
            if (this.Members == null)
            {
                this.Members = new List<SegmentMemberData>();
            }

            // The same account can be added twice; ContainsMember and SetMatchedSegmentsStatus
            // then act on every copy.
            this.Members.Add(item);
        }

        /// <summary>
        /// Throws if other is null; End and Id are ignored.
        /// </summary>
        public int CompareTo(SegmentData other)
        {
            return this.Start.CompareTo(other.Start);
        }
        /// <summary>
        /// 是否包含成员
        /// </summary>
        /// <param name="account"></param>
        /// <returns></returns>
        public bool ContainsMember(string account)
        {
            // A segment with no Members list contains no one.
            if (this.Members == null)
            {
                return false;
            }
            foreach (SegmentMemberData mb in this.Members)
            {
                if (mb.Account == account)
                {
                    return true;
                }
            }
            return false;
        }

        /// <summary>
        /// 设置匹配的Segment的状态
        /// </summary>
        /// <param name="account"></param>
        /// <param name="status"></param>
        public void SetMatchedSegmentsStatus(string account,  int status)
        {
            // Every entry with this account is updated, not just the first; with no list this does
            // nothing.
            if (this.Members != null)
            {
                foreach (SegmentMemberData mb in this.Members)
                {
                    if (mb.Account == account)
                    {
                        mb.Status = status;
                    }
                }
            }

        
        }
    }
}
