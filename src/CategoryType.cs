namespace Obmero
{
    /// <summary>
    /// Stored in the files as its number.
    /// </summary>
    public enum CategoryType
    {
        Cost = 0,
        Revenue = 1
    }
}
