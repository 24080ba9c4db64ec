/*
 * A point made of an XCoord and an entity id. IsEmpty is true for a null Coord or for X and Y both
 * within 1E-09 of zero, so a point exactly at the origin reads as empty.
 */
using System;

namespace ZenroLor;

public class XPoint
{
    public XCoord Coord;

    public int EntityID;

    public bool IsEmpty
    {
        get
        {
            if (Coord == null || (Math.Abs(Coord.X - 0.0) <= 1E-09 && Math.Abs(Coord.Y - 0.0) <= 1E-09))
            {
                return true;
            }
            return false;
        }
    }

    public XPoint()
    {
        Coord = new XCoord();
    }

    public XPoint(double x, double y, float h)
    {
        Coord = new XCoord(x, y, h);
    }

    public XPoint(XPoint newPoint)
    {
        Coord = new XCoord(newPoint.Coord);
        EntityID = newPoint.EntityID;
    }
}
