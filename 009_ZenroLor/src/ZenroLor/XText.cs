/*
 * A text label with a centre coordinate, rotation angle, entity id, and text that defaults to
 * empty.
 */
namespace ZenroLor;

public class XText
{
    public XCoord Center = new XCoord();

    public float Angle;

    public int EntityID;
    public string Text = "";

    public XText()
    {
    }

    public XText(XCoord center, string text, float angle)
    {
        Center = center;
        Text = text;
        Angle = angle;
    }
}
