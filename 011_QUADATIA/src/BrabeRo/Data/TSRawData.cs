/*
 * Pairs one HR_V_SD observation with the integer STAID it belongs to. HR, V and SlopeDist read
 * straight through to that observation, so this class holds no copies of the values.
 */
using QUADATIA.DataGeometry;

namespace BrabeRo.Data
{
    /// <summary>
    /// 测站数据
    /// </summary>
    public class TSRawData
    {
        public readonly int STAID;

        private readonly HR_V_SD rawObs;
        /// <summary>
        /// 原始观测值
        /// </summary>
        public HR_V_SD RawObs
        {
            get { return rawObs; }
        }

        public TSRawData(HR_V_SD obs, int STAID)
        {
            rawObs = obs;
            this.STAID = STAID;
        }

        /// <summary>
        /// 水平角
        /// </summary>
        public double HR
        {
            get { return rawObs.HR; }
        }
        /// <summary>
        /// 垂直角
        /// </summary>
        public double V
        {
            get { return rawObs.V; }
        }
        /// <summary>
        /// 斜距
        /// </summary>
        public double SlopeDist { get { return rawObs.SlopeDist; } }

        /// <summary>
        /// 输出观测数据信息
        /// </summary>
        /// <returns></returns>
        public override string ToString()
        {
            // Produces text such as "3 H:1.2 V:1.5 D:20", with each double in its default string
            // form.
            return STAID + " H:" + rawObs.HR + " V:" + rawObs.V + " D:" + rawObs.SlopeDist;
        }
    }
}
