/*
 * Plain mutable record grouping an index, width, height, a bounds object and a per-instance lock
 * object.
 */
using System;
using System.Data.SQLite;
using System.Windows.Forms;
using ZenroLor;

namespace Geometry.Edges
{
    internal class EdgeBoxState
    {
        // الحقل الأول
        public int Index;

        public double Width;

        public double Height;

        /// <summary>
        /// Created per instance, so two states start with separate bounds objects.
        /// </summary>
        public ZenroLor.EdgeBox Bounds = new ZenroLor.EdgeBox();

        public object SyncRoot = new object();
    }
}
