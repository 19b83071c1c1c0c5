/*
 * A bird's sex; any unrecognized sex text maps to unknown.
 */
namespace Obmero
{
    public enum Sex
    {
        male,
        female,
        unknown
    }
}
