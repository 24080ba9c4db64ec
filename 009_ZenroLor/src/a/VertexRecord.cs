namespace a;

internal class VertexRecord
{
    /// <summary>
    /// The Kind flag is passed through unchanged by the constructor.
    /// </summary>
    public byte Kind;
    public double X;
    public double Y;
    public float Z;
    public VertexRecord()
    {
    }
    public VertexRecord(double x, double y, float z, byte kind)
    {
        this.Kind = kind;
        this.X = x;
        this.Y = y;
        this.Z = z;
    }
}
