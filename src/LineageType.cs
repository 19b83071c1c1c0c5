/*
 * Pedigree layouts; the pedigree command-line verb accepts exactly these names.
 */
namespace Obmero
{
    public enum LineageType
    {
        Rectangular,
        Pyramidal,
        RectangularWithHeader,
        Single
    }
}
