/*
 * Horizontal text alignment: either edge or centred between them.
 */
namespace Obmero
{
    public enum TextJustifyX
    {
        Left,
        Right,
        Center
    }
}
