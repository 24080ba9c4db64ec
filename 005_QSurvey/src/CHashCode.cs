using System.IO;
using System.Security.Cryptography;

namespace QSurvey
{
    /// <summary>
    /// 码本文件的校验码，随作业文件名一起发给服务器
    /// </summary>
    static class CHashCode
    {
        /// <summary>
        /// MD5 of the dictionary file's bytes.
        /// </summary>
        public static byte[] ComputeHashForDictionary(string dicPath)
        {
            using (MD5 md5 = MD5.Create())
            using (FileStream fs = File.OpenRead(dicPath))
            {
                return md5.ComputeHash(fs);
            }
        }
    }
}
