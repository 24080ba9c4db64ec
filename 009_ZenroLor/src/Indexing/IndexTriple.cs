/*
 * Plain value pairing an Id with a Row and Column position, all set by the constructor.
 */
using System;

namespace Indexing
{
    internal struct IndexTriple
    {
        public Int32 Id;
        public Int32 Row;
        public Int32 Column;

        public IndexTriple(Int32 id, Int32 row, Int32 column)
        {
            Id = id;
            Row = row;
            Column = column;
        }
    }
}
