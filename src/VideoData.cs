/*
 * Defines the subtitle document types stored with protobuf-net. VideoData holds the video
 * settings, a list of SubtitleData, attachments and team edit clips, and AccountData holds a list
 * of VideoData. Each SubtitleData carries one SubtitleContentData per language, reached through a
 * string indexer, and VideoData reaches its Attachment entries through an indexer keyed the same
 * way. The Add methods and indexer setters create their lists on first use, so a null list means
 * nothing has been stored yet. Lookups scan lists in order and return the first match, and
 * IsTimeEditable uses IsTeamWork and EditableClips to decide, by time, where edits are allowed.
 */
using System;
using System.Collections.Generic;
using ProtoBuf;

namespace Weldania.Video.Subtitles.Serialize
{
    /// <summary>
    /// 附属属性
    /// </summary>
    [ProtoContract]
    public class Attachment
    {
        /// <summary>
        /// 属性
        /// </summary>
        [ProtoMember(1)]
        public string Key { set; get; }

        /// <summary>
        /// 标签
        /// </summary>
        [ProtoMember(2)]
        public string Text { set; get; }

        /// <summary>
        /// 数值
        /// </summary>
        [ProtoMember(3)]
        public double Value { set; get; }
    }

    /// <summary>
    /// 局部编辑时间段
    /// </summary>
    [ProtoContract]
    public class ClipData
    {
        /// <summary>
        /// 开始时间
        /// </summary>
        [ProtoMember(1)]
        public double Start { get; set; }
        /// <summary>
        /// 结束时间
        /// </summary>
        [ProtoMember(2)]
        public double End { get; set; }

    }

    /// <summary>
    /// 字幕内容数据
    /// </summary>
    [ProtoContract]
    public class SubtitleContentData
    {
        /// <summary>
        /// 识别码
        /// </summary>
        [ProtoMember(1)]
        public string Id { get; set; }

        /// <summary>
        /// 类型
        /// </summary>
        [ProtoMember(2)]
        public string Key { get; set; }

        /// <summary>
        /// 值
        /// </summary>
        [ProtoMember(3)]
        public string Value { get; set; }

        /// <summary>
        /// 遮罩颜色
        /// </summary>
        [ProtoMember(4)]
        public int MaskColor { set; get; }

        /// <summary>
        /// 备注
        /// </summary>
        [ProtoMember(5)]
        public string Note { set; get; }

        /// <summary>
        /// 所有附属对象
        /// </summary>
        [ProtoMember(31, DataFormat = DataFormat.Group)]
        public List<Attachment> Attachments { set; get; }

        /// <summary>
        /// 加入
        /// </summary>
        /// <param name="item"></param>
        public void Add(Attachment item)
        {
            // Appends even when an attachment with the same Key already exists. The list is
            // created only on first add, so an object without attachments keeps Attachments null.
            if (this.Attachments == null)
            {
                this.Attachments = new List<Attachment>();
            }

            this.Attachments.Add(item);
        }
    }

    /// <summary>
    /// 字幕数据
    /// </summary>
    [ProtoContract]
    public class SubtitleData : IComparable<SubtitleData>
    {


        /// <summary>
        /// 识别码
        /// </summary>
        [ProtoMember(1)]
        public string Id { get; set; }

        /// <summary>
        /// 开始时间
        /// </summary>
        [ProtoMember(2)]
        public double Start { get; set; }

        /// <summary>
        /// 结束时间
        /// </summary>
        [ProtoMember(3)]
        public double End { get; set; }

        /// <summary>
        /// 遮罩颜色
        /// </summary>
        [ProtoMember(4)]
        public int MaskColor { set; get; }

        /// <summary>
        /// 备注
        /// </summary>
        [ProtoMember(5)]
        public string Note { set; get; }

        /// <summary>
        /// 时间长度
        /// </summary>
        public double Duration { get { return this.End - this.Start; } }

        /// <summary>
        /// 所有附属对象
        /// </summary>
        [ProtoMember(21, DataFormat = DataFormat.Group)]
        public List<SubtitleContentData> Contents { set; get; }

        /// <summary>
        /// 所有附属对象
        /// </summary>
        [ProtoMember(31, DataFormat = DataFormat.Group)]
        public List<Attachment> Attachments { set; get; }

        /// <summary>
        /// 加入
        /// </summary>
        /// <param name="item"></param>
        public void Add(SubtitleContentData item)
        {
            // Contents is created on first add. Unlike the indexer setter, Add does not check for
            // an entry with the same Key, so duplicates can arise and the indexer only ever sees
            // the first.
            if (this.Contents == null)
            {
                this.Contents = new List<SubtitleContentData>();
            }

            this.Contents.Add(item);
        }

        /// <summary>
        /// 加入
        /// </summary>
        /// <param name="item"></param>
        public void Add(Attachment item)
        {
            if (this.Attachments == null)
            {
                this.Attachments = new List<Attachment>();
            }

            this.Attachments.Add(item);
        }

        /// <summary>
        /// 追加
        /// </summary>
        /// <param name="sub"></param>
        public void Append(string lang, string sub)
        {
            // Null or empty text is ignored and does not create an entry for the language.
            if (string.IsNullOrEmpty(sub))
            {
                return;
            }
            SubtitleContentData content = this[lang];
            if (content == null)
            {
                content = new SubtitleContentData();
                content.Value = string.Empty;
                content.Key = lang;
                // Storing through the indexer adds the new entry at the end of Contents, creating
                // the list if needed, before the text is set on that same object.
                this[lang] = content;
            }
            // Pieces are joined by one space: Append("en","Hello") and then Append("en","world")
            // leave "Hello world". The first piece goes in as it is, with no leading space.
            if (string.IsNullOrEmpty(content.Value))
            {
                content.Value = sub;
            }
            else
            {
                content.Value = content.Value + " " + sub;
            }
        }

        /// <summary>
        /// Orders by Start only, which Sort relies on; End and Id do not affect the order.
        /// </summary>
        public int CompareTo(SubtitleData other)
        {
            return this.Start.CompareTo(other.Start);
        }

       
        public SubtitleContentData this[string lang]
        {
            // Replaces the first entry whose Key equals lang by adding the new value at the end of
            // the list, so a replaced entry moves to the last place. A null value removes that
            // entry. The stored value's own Key is not compared with lang, so a value with a
            // different Key cannot be found again under lang.
            set
            {
                if (this.Contents == null)
                {
                    if (value != null)
                    {
                        this.Contents = new List<SubtitleContentData>();
                        this.Contents.Add(value);
                    }
                    // With no list and a null value, nothing is created.
                    return;
                }

                SubtitleContentData found = null;
                foreach (SubtitleContentData con in this.Contents)
                {
                    // Keys are compared with ordinal string equality, so "EN" and "en" count as
                    // different languages.
                    if (con.Key == lang)
                    {
                        found = con;
                        break;
                    }
                }
                if (found != null)
                {
                    this.Contents.Remove(found);
                }
                if (value != null)
                {
                    this.Contents.Add(value);
                }
            }
            get
            {
                // Returns null when there is no list or no entry; with duplicate keys only the
                // first entry is returned.
                if (this.Contents == null)
                {
                    return null;
                }
                foreach (SubtitleContentData ch in this.Contents)
                {
                    if (ch.Key == lang)
                    {
                        return ch;
                    }
                }

                return null;
            }
        }
    }

    /// <summary>
    /// 字幕材料数据
    /// </summary>
    [ProtoContract]
    public class VideoData
    {
        /// <summary>
        /// 初始化
        /// </summary>
        public VideoData()
        {
            // As in TeamVideoData, FontColor is IsRequired, so a stored 0 is written and is not
            // replaced by this constructor default when read back.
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
        /// 字幕列表
        /// </summary>
        [ProtoMember(21, DataFormat = DataFormat.Group)]
        public List<SubtitleData> Subtitles { set; get; }

        /// <summary>
        /// 附属属性
        /// </summary>
        [ProtoMember(31, DataFormat = DataFormat.Group)]
        public List<Attachment> Attachments { set; get; }

        /// <summary>
        /// 组内编辑
        /// </summary>
        [ProtoMember(41)]
        public bool IsTeamWork { set; get; }

        /// <summary>
        /// 组内所有成员听片段列表
        /// </summary>
        [ProtoMember(42, DataFormat = DataFormat.Group)]
        public List<ClipData> EditableClips { set; get; }

        /// <summary>
        /// 版本号
        /// </summary>
        [ProtoMember(43)]
        public int Version { set; get; }


        /// <summary>
        /// 是否使用全局字幕配置项
        /// </summary>
        [ProtoMember(80)]
        public bool EnableGlobalSubSetting { set; get; }

        [ProtoMember(90)]
        public string AppName { set; get; }

        /// <summary>
        /// 是否网络视频
        /// </summary>
        [ProtoMember(100)]
        public bool IsOnlineVideo { get; set; }

        /// <summary>
        /// Returns true for ids made by TeamVideoData.ToReviewVideoData. VideoId must be set,
        /// because a null VideoId throws NullReferenceException here.
        /// </summary>
        public bool IsTeamReview { get { return this.VideoId.StartsWith("TEAM_REVIEW"); } }

        /// <summary>
        /// 根据时间戳判断此时间区间本人是否有编辑权限
        /// </summary>
        /// <param name="seconds"></param>
        /// <returns></returns>
        public bool IsTimeEditable(double seconds)
        {
            // Outside team work every time is editable. In team work a time must fall inside some
            // clip, bounds included: with clips [0,10] and [20,30], the times 10 and 20 pass while
            // 15 fails.
            if (!IsTeamWork)
            {
                return true;
            }
            //是否有所有者编辑权限
            if (this.EditableClips != null)
            {
                foreach (ClipData cd in this.EditableClips)
                {
                    if (cd.Start <= seconds && cd.End >= seconds)
                    {
                        return true;
                    }
                }
            }
            // Reached when no clip covers the time, or when EditableClips is null or empty.
            return false;
        }

        /// <summary>
        /// 已经读取了所有的字幕
        /// </summary>
        public bool  SubtitlesFinished{ set; get; }

        #region 官转迁移

        /// <summary>
        /// 是否包含字幕
        /// </summary>
        public bool ContainSub
        {
            get
            {
                // Reads the HasSub attachment text and compares it exactly. Only "True", the text
                // bool.ToString gives for true, counts; "true" or a missing attachment gives
                // false.
                return GetAttach("HasSub") == "True";
            }
        }

        public string DownloadSubStr
        {
            get
            {
                // Returning null hides the label when there is no subtitle; otherwise a fixed
                // label text is returned.
                if (!ContainSub)
                {
                    return null;
                }
                return "下载字幕";
            }
        }

        #endregion

        /// <summary>
        /// 加入
        /// </summary>
        /// <param name="item"></param>
        public void Add(Attachment item)
        {
            // Appends even when an attachment with the same Key exists, whereas the indexer and
            // SetAttach replace the existing one.
            if (this.Attachments == null)
            {
                this.Attachments = new List<Attachment>();
            }

            this.Attachments.Add(item);
        }

        /// <summary>
        /// 加入
        /// </summary>
        /// <param name="item"></param>
        public void Add(SubtitleData item)
        {
            // Appends without checking Id or times, so duplicates are possible and the list stays
            // in insert order until Sort runs.
            if (this.Subtitles == null)
            {
                this.Subtitles = new List<SubtitleData>();
            }

            this.Subtitles.Add(item);
        }

        /// <summary>
        /// 查找识别码
        /// </summary>
        /// <param name="subtitleId"></param>
        /// <returns></returns>
        public SubtitleData Find(string subtitleId)
        {
            if (this.Subtitles == null)
            {
                return null;
            }
            // Returns the first subtitle with a matching Id, or null. Later duplicates stay
            // unreachable, and Remove deletes only this first one.
            foreach (SubtitleData obj in this.Subtitles)
            {
                if (obj.Id == subtitleId)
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
        public SubtitleData Find(double time)
        {
            if (this.Subtitles == null)
            {
                return null;
            }
            for (int i = 0; i < this.Subtitles.Count; i++)
            {
                SubtitleData tmp_sub = this.Subtitles[i];
                // Bounds are inclusive and the first match in list order wins: for [1,3] and
                // [3,5], a time of 3 returns [1,3]. Overlapping subtitles are therefore settled by
                // list order, so the result depends on whether Sort has run.
                if (tmp_sub.Start <= time && tmp_sub.End >= time)
                {
                    return tmp_sub;
                }
            }
            return null;
        }

        public string FindSubText(double time)
        {
            SubtitleData data = this.Find(time);
            if (data == null)
            {
                // When no subtitle covers the time the result is null, the same as when a subtitle
                // is missing one language.
                return null;
            }

            // The LangFrom and LangTo entries must both exist with non-empty text, otherwise the
            // result is null even if one side has text. Values "A" and "B" give "A", then
            // Environment.NewLine, then "B".
            SubtitleContentData fromLangData = data[LangFrom];
            SubtitleContentData toLangData= data[LangTo];
            if (fromLangData != null && toLangData != null
                && !string.IsNullOrEmpty(fromLangData.Value)
                && !string.IsNullOrEmpty(toLangData.Value))
            {
                return fromLangData.Value + Environment.NewLine + toLangData.Value;
            }
            return null;
        }

        /// <summary>
        /// 开始,结束时间查找
        /// </summary>
        /// <param name="start"></param>
        /// <param name="end"></param>
        /// <returns></returns>
        public SubtitleData Find(double start, double end)
        {
            if (this.Subtitles == null)
            {
                return null;
            }
            foreach (SubtitleData sub in this.Subtitles)
            {
                // Matches only when both times are exactly equal as doubles, so values that differ
                // by rounding are not found.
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
        public SubtitleData FindIdOrTime(string id, double start, double end)
        {
            if (this.Subtitles == null)
            {
                return null;
            }
            foreach (SubtitleData s in this.Subtitles)
            {
                // The first subtitle meeting either condition wins, so a subtitle earlier in the
                // list with the same times is returned before a later one with the id.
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
        /// <param name="subtitleId"></param>
        /// <returns></returns>
        public bool Remove(string subtitleId)
        {
            SubtitleData s = this.Find(subtitleId);
            if (s != null)
            {
                // Subtitles is non-null here because Find has returned a match.
                this.Subtitles.Remove(s);
                return true;
            }
            return false;
        }

        /// <summary>
        /// 排序
        /// </summary>
        public void Sort()
        {
            if (this.Subtitles != null)
            {
                // Sorts by Start through SubtitleData.CompareTo. List.Sort is not stable, so equal
                // Start values may change order.
                this.Subtitles.Sort();
            }
        }

        /// <summary>
        /// 清空
        /// </summary>
        public void Clear()
        {
            if (this.Subtitles != null)
            {
                // Keeps the list itself, and a null list stays null.
                this.Subtitles.Clear();
            }
        }

        /// <summary>
        /// 获取附属
        /// </summary>
        /// <param name="key"></param>
        /// <returns></returns>
        public Attachment this[string key]
        {
            // Works like the SubtitleData indexer: it replaces the first attachment with this key
            // by appending the value at the end, removes that attachment when the value is null,
            // and never checks the value's own Key against key.
            set
            {
                if (this.Attachments == null)
                {
                    if (value != null)
                    {
                        this.Attachments = new List<Attachment>();
                        this.Attachments.Add(value);
                    }
                    return;
                }

                Attachment found = null;
                foreach (Attachment con in this.Attachments)
                {
                    // Only the first attachment with this key is removed. A duplicate added
                    // earlier through Add(Attachment) stays in the list, and the getter then
                    // returns that duplicate instead of the new value.
                    if (con.Key == key)
                    {
                        found = con;
                        break;
                    }
                }
                if (found != null)
                {
                    this.Attachments.Remove(found);
                }
                if (value != null)
                {
                    this.Attachments.Add(value);
                }
            }
            get
            {
                if (this.Attachments == null)
                {
                    return null;
                }
                foreach (Attachment ch in this.Attachments)
                {
                    if (ch.Key == key)
                    {
                        return ch;
                    }
                }

                return null;
            }
        }

        /// <summary>
        /// 获取附属文本
        /// </summary>
        /// <param name="key"></param>
        /// <returns></returns>
        public string GetAttach(string key)
        {
            // Returns null when the key is missing. An attachment whose Text is null also gives
            // null, so callers cannot tell the two cases apart.
            Attachment attach = this[key];
            if (attach == null)
            {
                return null;
            }
            return attach.Text;
        }

        /// <summary>
        /// 设置附属文本
        /// </summary>
        /// <param name="key"></param>
        /// <param name="val"></param>
        public void SetAttach(string key, string val)
        {
            // An existing attachment keeps its Value and only its Text changes. Writing it back
            // through the indexer removes and re-adds it, so after SetAttach("HasSub","True") that
            // attachment is last in Attachments.
            Attachment attach = this[key];
            if (attach == null)
            {
                attach = new Attachment();
                attach.Key = key;
            }
            attach.Text = val;
            this[key] = attach;
        }
    }

    /// <summary>
    /// 账户数据
    /// </summary>
    [ProtoContract]
    public class AccountData
    {
        /// <summary>
        /// 初始化
        /// </summary>
        public AccountData()
        {
            // Videos starts as an empty list, so callers can add to it without a null check even
            // before any data is read.
            this.Videos = new List<VideoData>();
        }

        /// <summary>
        /// 视频列表
        /// </summary>
        [ProtoMember(21, DataFormat = DataFormat.Group)]
        public List<VideoData> Videos { set; get; }
    }
}
