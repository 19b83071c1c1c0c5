/*
 * Vertical text alignment: either edge or centred between them.
 */
namespace Obmero
{
    public enum TextJustifyY
    {
        Top,
        Bottom,
        Center
    }
}
