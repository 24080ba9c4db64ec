/*
 * A coordinate made of double X and Y and a float Z, tagged with a one-byte Kind.
 */
namespace a;

internal class LeveledCoord
{
    public byte Kind;
    public double X;
    public double Y;
    public float Z;
    public LeveledCoord()
    {
    }
    public LeveledCoord(double x, double y, float z, byte kind)
    {
        this.Kind = kind;
        this.X = x;
        this.Y = y;
        this.Z = z;
    }
}
