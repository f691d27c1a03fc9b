using System;
using System.Collections.Generic;
using ProtoBuf;

namespace Weldania.Video.Subtitles.Serialize
{
    /// <summary>
    /// 弹幕数据
    /// </summary>
    [ProtoContract]
    public class BarrageData
    {
        /// <summary>
        /// 内容
        /// </summary>
        [ProtoMember(1)]
        public string Content { set; get; }

        /// <summary>
        /// 出现时间
        /// </summary>
        [ProtoMember(2)]
        public float EnterTime { set; get; }

        /// <summary>
        /// 创建时间
        /// </summary>
        [ProtoMember(3)]
        public DateTime CreateAt { set; get; }
      
    }
    /// <summary>
    /// 弹幕数据集合
    /// </summary>
    [ProtoContract]
    public class BarrageDataSet
    {
        /// <summary>
        /// 视频数据
        /// </summary>
        [ProtoMember(1)]
        public string VideoHash { set; get;}


        /// <summary>
        /// 所有附属对象
        /// </summary>
        [ProtoMember(2, DataFormat = DataFormat.Group)]
        public List<BarrageData> Barrages { set; get; }

        /// <summary>
        /// 加入
        /// </summary>
        /// <param name="item"></param>
        public void Add(BarrageData item)
        {
            // Barrages stays null until the first Add, and a deserialized set with no items also
            // arrives null, so every reader must check for null.
            if (this.Barrages == null)
            {
                this.Barrages = new List<BarrageData>();
            }

            // Duplicates are kept, and order is insertion order rather than EnterTime.
            this.Barrages.Add(item);
        }
    }
}
