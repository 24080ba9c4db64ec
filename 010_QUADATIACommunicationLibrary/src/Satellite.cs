/*
 * Holds per-satellite observations: PRN, elevation, azimuth, two signal-to-noise values and a
 * status. It also holds a heading-and-speed record, and two small structs for RMS error figures
 * with a time and for dilution-of-precision values. satellite sorts by PRN through IComparable.
 * satellite and velocity build their copies through their value constructors.
 */
using System;


namespace QUADATIA.CommunicationLibrary
{
    public class satellite
        : IComparable, ICloneable
    {
        public int Prn;
        public int Elevation;
        public int Azimuth;
        public int SignalToNoiseL1;
        public int SignalToNoiseL2;
        public SatelliteTrackStatus Status;

        /// <summary>
        /// Orders by Prn, ascending. Any argument that is not a satellite, including null, makes
        /// this instance compare as smaller by returning -1.
        /// </summary>
        public int CompareTo(object obj)
        {
            if (obj is satellite)
            {
                satellite s = obj as satellite;
                return this.Prn.CompareTo(s.Prn);
            }
            else
                return -1;
        }

        public satellite()
        {
        }

        /// <summary>
        /// Azimuth comes before elevation in the parameters, while ToString prints elevation first.
        /// Clone passes the values in this constructor's order.
        /// </summary>
        public satellite(int P, int A, int E, int snL1, int snL2)
        {
            this.Prn = P;
            this.Azimuth = A;
            this.Elevation = E;
            this.SignalToNoiseL1 = snL1;
            this.SignalToNoiseL2 = snL2;
        }

        /// <summary>
        /// For example, PRN 5, EL 30, AZ 120, SNR1 45 and SNR2 38 print as "|-- PRN = 5, EL = 30,
        /// AZ = 120, SNR1 = 45, SNR2 = 38".
        /// </summary>
        public override string ToString()
        {
            return
            string.Format(
            "|-- PRN = {0}, EL = {1}, AZ = {2}, SNR1 = {3}, SNR2 = {4}",
                this.Prn.ToString(),
                this.Elevation.ToString(),
                this.Azimuth.ToString(),
                this.SignalToNoiseL1.ToString(),
                this.SignalToNoiseL2.ToString());
        }

        #region ICloneable 成员

        public object Clone()
        {
            satellite newSat = new satellite(
                Prn, Azimuth, Elevation, SignalToNoiseL1, SignalToNoiseL2);
            return newSat;
        }

        #endregion
    }


    public class velocity
        : ICloneable
    {
        public double dAziTrueNorth;

        public double dAziMagneticNorth;

        public double dVel;

        public velocity()
        { }

        public velocity(double aNorth,
            double aMagnetic, double v)
        {
            this.dAziTrueNorth = aNorth;
            this.dAziMagneticNorth = aMagnetic;
            this.dVel = v;
        }

        #region ICloneable 成员

        /// <summary>
        /// Passes all three fields to the value constructor, so the copy is a separate object with
        /// the same heading and speed.
        /// </summary>
        public object Clone()
        {
            velocity newVel = new velocity(dAziTrueNorth, dAziMagneticNorth, dVel);
            return newVel;
        }

        #endregion
    }

    public struct GST
    {
        public double utc;
        public double xrms;
        public double yrms;
        public double hrms;

        public GST(double u, double dx, double dy, double dh)
        {
            utc = u;
            xrms = dx;
            yrms = dy;
            hrms = dh;
        }
    }

    public struct Dop
    {
        public double PDop;
        public double HDop;
        public double VDop;

        public Dop(double p, double h, double v)
        {
            this.PDop = p;
            this.HDop = h;
            this.VDop = v;
        }
    }

}
