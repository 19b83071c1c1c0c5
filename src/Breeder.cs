/*
 * Contact record of one breeder, with a flag for archiving it.
 */
namespace Obmero
{
    public class Breeder
    {
        public string id;
        public bool archived;
        public string name;
        public string surName;
        public string email;
        public string note;
        public string phone;
    }
}
