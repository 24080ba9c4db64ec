/*
 * Collects the small shared types that the map and survey screens pass around. These include the
 * map operation and shared-node modes, the kind of feature being re-measured, track and record
 * modes, an angle held in several notations, and a screen-point buffer. Most of them are enums
 * whose values count up from 0 in declaration order; GPSRecordType and GpsState are byte-based.
 * BufferMyPoints is the only type with logic: it preallocates its points and copies a window of
 * them into a drawing array.
 */
using System.Drawing;

namespace QSurvey
{
    /// <summary>
    /// 当前地图操作（FrmDiffWork、CEDrawLayer）
    /// </summary>
    public enum MyOperation
    {
        None,
        ZoomIn,
        ZoomOut,
        Pan,
        SelectEntity,
        CollectByHand,
        CollectDtlPts,
        CollectSamePts,
        StakePoint,
        StakeLine,
        ToCurrentGPSPoint,
        FullCanvas,
        UseTool,
        AdaptArea_Length
    }

    /// <summary>
    /// 共点采集状态
    /// </summary>
    public enum ShareNode
    {
        None,
        Select
    }

    /// <summary>
    /// 共点在所选图形上的位置：首点、末点、方向点
    /// </summary>
    public enum ShareNodeIndex
    {
        None,
        First,
        End,
        Direction
    }

    /// <summary>
    /// 重测坐标的图形类型（CGbParas.m_updateType），None为新增
    /// </summary>
    public enum UpdateCoordType
    {
        None,
        Point,
        PolyLine,
        Polygon
    }

    /// <summary>
    /// 轨迹记录方式：按时间或按距离
    /// </summary>
    public enum GPSTrackType
    {
        Time,
        Distance
    }

    /// <summary>
    /// 公司类型
    /// </summary>
    public enum CompanyType
    {
        Q
    }

    /// <summary>
    /// 采集方式（XGPSInfo.RecordType）：0 GPS，1 手动，2 偏移设置，as FrmSltDwData reads them
    /// </summary>
    public enum GPSRecordType : byte
    {
        GPS = 0,
        Hand = 1,
        OffsetSetting = 2
    }

    /// <summary>
    /// 选中对象的类型（selectInfo.selectType）：点图层或码图点，with the names FrmDiffWork.Drawing draws
    /// the selection by
    /// </summary>
    public static class PointOrDtl
    {
        public const string IsPoint = "ptlayer";
        public const string IsDetail = "dtlpts";
    }

    /// <summary>
    /// 角度（CMathCalculateLibrary.AngleTrance）：弧度、十进制度、度分秒及其文字
    /// </summary>
    public struct AngleFormat
    {
        public double radian;
        public double Du;
        public int degree;
        public int minute;
        public double second;
        public string DuFengMiao;
    }

    /// <summary>
    /// CEDrawLayer的屏幕点缓冲：BufferPoints中自startIndex起的length个点
    /// </summary>
    public class BufferMyPoints
    {
        public MyPoint[] BufferPoints;
        /// <summary>
        /// startIndex and length select the slice that CopytToPointArray reads, so the caller must
        /// keep startIndex + length no greater than the array size.
        /// </summary>
        public int startIndex;
        public int length;

        /// <summary>
        /// Every slot gets its own MyPoint, so callers can write X and Y without null checks;
        /// startIndex and length both start at 0.
        /// </summary>
        public BufferMyPoints(int size)
        {
            BufferPoints = new MyPoint[size];
            for (int i = 0; i < size; i++)
            {
                BufferPoints[i] = new MyPoint();
            }
        }

        /// <summary>
        /// Copies only items startIndex through startIndex + length - 1 and drops any fraction, so
        /// 12.9 becomes 12. pts must hold at least length items, or the loop throws
        /// IndexOutOfRangeException.
        /// </summary>
        public void CopytToPointArray(Point[] pts)
        {
            for (int i = 0; i < length; i++)
            {
                pts[i] = new Point((int)BufferPoints[startIndex + i].X, (int)BufferPoints[startIndex + i].Y);
            }
        }
    }

    /// <summary>
    /// 上传图元包中的状态字节（FrmDwList）：None只有属性，Base带坐标
    /// </summary>
    public enum GpsState : byte
    {
        /// <summary>
        /// As a byte, None is 0 and Base is 1.
        /// </summary>
        None,
        Base
    }
}
