/*
 * A named race, shown in lists by its name. Both constructors give the race a fresh id.
 */
namespace Obmero
{
    public class Race
    {
        public string id;
        public string name;

        public Race()
        {
            id = dbHelper.GetID();
        }

        public Race(string name)
        {
            id = dbHelper.GetID();
            this.name = name;
        }

        public override string ToString()
        {
            return name;
        }
    }
}
