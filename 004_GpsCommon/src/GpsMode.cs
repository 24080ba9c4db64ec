using GpsCommon;

namespace GpsCommon
{
    public enum GnssMode:byte
    {
        GpsL1 = 1,
        GpsSbas = 2,
        GpsGlonass1 = 3,
        GpsGlonass2 = 4,
        GpsGlonassSbas1 = 5,
        GpsGlonassSbas2 = 6,
        GpsGlonass3 = 7,
        Glonass = 8,
        GpsL1L2 = 9,
    }

    public enum QType : byte
    {
        Unknown = 0,
        Q1A = 1,
        Q1B = 2,
        Q5B = 3,
        QSeries = 4,
        QM1 = 5,
        QM3 = 6,
        QM3P = 7,
        IH10 = 8,
        Q6 = 9,
        Q8 = 10,
        A8 = 11,
        Q8H = 12,
        Q6H = 13,
        Q5H = 14,
        Q1H = 15,
        QM1H = 16,
        QM3H = 17,
        QMPH = 18,
        Q9H = 19
    }
}
