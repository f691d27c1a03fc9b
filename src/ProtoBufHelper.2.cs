using System;
using System.IO;
using ProtoBuf;

namespace Weldania.Video.Subtitles.Serialize
{
    /// <summary>
    /// Thin protobuf-net wrappers that turn a contract object into a byte array and back.
    /// </summary>
    public class ProtoBufHelper
    {
        public static Byte[] Serialize<T>(T t)
        {
            using (MemoryStream ms = new MemoryStream())
            {
                ProtoBuf.Serializer.Serialize<T>(ms, t);
                // ToArray copies only the written bytes, so the result stays valid after the
                // stream is disposed.
                return ms.ToArray();
            }
        }

        public static T DeSerialize<T>(byte[] data)
        {
            using (MemoryStream ms = new MemoryStream())
            {
                // Throws on null data. The copy is rewound to 0 so that deserialization reads from
                // the start.
                ms.Write(data, 0, data.Length);
                ms.Position = 0;
                return ProtoBuf.Serializer.Deserialize<T>(ms);
            }
        }
    }
}
