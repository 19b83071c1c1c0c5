/*
 * Pairs a file path with a display name; ToString returns the name, so list controls show the name
 * while the path stays reachable.
 */
using System.Windows.Forms;

namespace Obmero
{
    public class ImageObj
    {
        public string fileName;
        public string name;

        public ImageObj(string fn, string n)
        {
            fileName = fn;
            name = n;
        }

        public override string ToString()
        {
            return name;
        }
    }
}
