using System.Collections.Generic;
using System.Drawing;

namespace Obmero
{
    public class Pigeon
    {
        public string id;
        public bool archived;
        public bool visible;
        public string nationality;
        public string ringSize;
        public int year;
        public string number;
        /// <summary>
        /// "1.0" for a male and "0.1" for a female. The pedigree marks "10" and "01" are read the
        /// same way.
        /// </summary>
        public string sex;
        public string color;
        /// <summary>
        /// Id of the race in db.races.
        /// </summary>
        public string race;
        public string smallNote;
        public string bigNote;
        public string note;
        /// <summary>
        /// Paths relative to the program's folder, as returned by db.AddPhoto.
        /// </summary>
        public List<string> photos;

        /// <summary>
        /// For example "PL-0123-2014-456".
        /// </summary>
        public string ringNumber
        {
            get
            {
                return nationality + "-" + ringSize + "-" + year.ToString() + "-" + number;
            }
        }

        public Pigeon()
        {
            id = dbHelper.GetID();
            visible = true;
            photos = new List<string>();
        }

        public Sex GetSex()
        {
            if (sex == "1.0" || sex == "10")
                return Sex.male;
            if (sex == "0.1" || sex == "01")
                return Sex.female;
            return Sex.unknown;
        }

        public string GetSexString()
        {
            switch (GetSex())
            {
                case Sex.male:
                    return "Samiec";
                case Sex.female:
                    return "Samica";
                default:
                    return "Nieznana";
            }
        }

        /// <summary>
        /// Never null: it loads one of the shipped icons.
        /// </summary>
        public Image GetSexImage()
        {
            return Image.FromFile(db.Inst.curDir + "data/gfx/" + GetSex().ToString() + ".png");
        }

        /// <summary>
        /// List controls display items through ToString, so the ring number appears.
        /// </summary>
        public override string ToString()
        {
            return ringNumber;
        }
    }
}
