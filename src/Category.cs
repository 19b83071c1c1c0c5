/*
 * A named cost or revenue category; list controls show its name.
 */
namespace Obmero
{
    public class Category
    {
        public string id;
        public string name;
        public CategoryType ct;

        public override string ToString()
        {
            return name;
        }
    }
}
