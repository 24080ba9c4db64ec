/*
 * Holds one shape's index entry: entity id, offset and length of its data, its bounding box, and
 * RecordOffset, which is the entry's own position in the entry file. The four-argument constructor
 * leaves RecordOffset at zero.
 */
using ZenroLor;

namespace Records;

internal class ShapeRecord
{
    public int EntityId;
    public uint DataOffset;
    public uint DataLength;
    public uint RecordOffset;
    public EdgeBox Bounds = new EdgeBox();
    public ShapeRecord()
    {
    }

    public ShapeRecord(EdgeBox bounds, int entityId, uint dataOffset, uint dataLength)
    {
        this.Bounds = bounds;
        this.EntityId = entityId;
        this.DataOffset = dataOffset;
        this.DataLength = dataLength;
    }

    public ShapeRecord(ShapeRecord other)
    {
        this.DataOffset = other.DataOffset;
        this.DataLength = other.DataLength;
        this.EntityId = other.EntityId;
        this.Bounds = other.Bounds;
        this.RecordOffset = other.RecordOffset;
    }
}
