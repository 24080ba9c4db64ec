/*
 * Holds one integer point in 3D as three public, writable fields.
 */
using System;

namespace Geometry
{
    struct Point3D
    {
        public Int32 X;
        public Int32 Y;
        public Int32 Z;
        /// <summary>
        /// Arguments fill X, Y and Z in that order.
        /// </summary>
        public Point3D(Int32 h, Int32 x, Int32 y) { X = h; Y = x; Z = y; }
    }
}
