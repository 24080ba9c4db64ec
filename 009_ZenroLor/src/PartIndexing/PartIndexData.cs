/*
 * Value type grouping an Id, integer-array rows, unsigned indices and a flag byte; its copy
 * constructor shares the source's lists.
 */
using System;
using System.Collections.Generic;

namespace PartIndexing
{
    internal struct PartIndexData
    {
        public int Id;
        public List<int[]> Rows;
        public List<UInt32> Indices;
        public Byte Flags;

        public PartIndexData(PartIndexData source)
        {
            Flags = source.Flags;
            Indices = source.Indices;
            Rows = source.Rows;
            Id = source.Id;
        }
    }
}
