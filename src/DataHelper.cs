/*
 * Provides static helpers that make compact unique ids, split one buffer holding a spectrum part
 * and a PCM part into two files, and convert bytes to and from a Base64 form in which '/' and '+'
 * become '$' and '#'.
 */
using System;
using System.IO;

namespace Weldania.Video.Subtitles.Serialize
{
    public class DataHelper
    {
        /// <summary>
        /// 创建唯一编号
        /// </summary>
        /// <returns></returns>
        public static string CreateGuid()
        {
            // Gives 32 lowercase hexadecimal digits, which is the GUID with its hyphens removed.
            return Guid.NewGuid().ToString().ToLower().Replace("-", "");
        }

        ///  <summary>
        ///  保存数据
        ///  </summary>
        ///  <returns></returns>
        public unsafe static bool SavePcmData(byte[] data,string pcmPath,string spectrumPath)
        {
            if (data == null || data.Length < 8)
            {
                return false;
            }
            fixed (byte* p = data)
            {
                // The first eight bytes hold two Int32 lengths in the machine's byte order, the
                // spectrum length first and then the PCM length.
                Int32* pLen = (Int32*)p;
                int specLen = *pLen;
                int pcmLen = *(pLen + 1);
                if (specLen < 0 || pcmLen < 0)
                {
                    return false;
                }
                // Example: lengths 100 and 300 need exactly 408 bytes, with the spectrum in bytes
                // 8 to 107 and the PCM in bytes 108 to 407.
                if (data.Length != 8+pcmLen + specLen)
                {
                    return false;
                }
                // A zero length writes no file, so any file already at that path is left as it
                // was.
                if (specLen > 0)
                {
                    SaveData(spectrumPath, data, 8, specLen);
                }
                if (pcmLen > 0)
                {
                    SaveData(pcmPath, data, 8 + specLen, pcmLen);
                }
                return true;
            }
        }

        private static void  SaveData(string path,byte[] data,int offset,int length)
        {
            using (FileStream fs = new FileStream(path, FileMode.Create))
            {
                fs.Write(data, offset, length);
            }
        }

        public static byte[] ConvertFromBase64String(string dataStr)
        {
            dataStr = dataStr.Replace("$", "/");
            dataStr = dataStr.Replace("#", "+");
            return Convert.FromBase64String(dataStr);
        }

        public static string ConvertToBase64String(byte[] data)
        {
            return Convert.ToBase64String(data).Replace("/", "$").Replace("+", "#");
        }
    }
}
