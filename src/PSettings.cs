/*
 * Stores named settings as "value" attributes on child elements of one XML root element, kept in
 * data/settings/psettings.xml under db.Inst.curDir. A single shared instance is exposed through
 * Inst, but no settings are held in memory. Every load reads the file again, and every save
 * rewrites it. When the file or the element is missing, each loader returns its own fallback: an
 * empty string, null, -1 or the caller's default.
 */
using System;

namespace Obmero
{
    // Persistent Settings
    public class PSettings
    {
        /// <summary>
        /// The only instance, built once by the static constructor; the class has no other fields.
        /// </summary>
        static readonly PSettings psettings;

        static PSettings()
        {
            psettings = new PSettings();
        }

        public static PSettings Inst
        {
            get { return psettings; }
        }

        /// <summary>
        /// Adds or updates one element under the root, creating the root if the file does not exist
        /// yet. The name must be a valid XML name or the XElement constructor throws.
        /// </summary>
        public void SaveObject(string name, object value)
        {
            db.CheckPath(db.Inst.curDir + "data/settings/");
            System.Xml.Linq.XElement rootel;
            if (!System.IO.File.Exists(
                    db.Inst.curDir + "data/settings/psettings.xml"))
            {
                rootel = new System.Xml.Linq.XElement("psettings");
            }
            else
            {
                rootel =
                    System.Xml.Linq.XElement.Load(
                        db.Inst.curDir + "data/settings/psettings.xml");
            }
            System.Xml.Linq.XElement el = rootel.Element(name);
            if (el == null)
            {
                // A first write formats the value through XAttribute's own conversion, while later
                // writes use ToString, so types such as bool can be written differently, e.g.
                // "true" then "True".
                el = new System.Xml.Linq.XElement(
                    name,
                    new System.Xml.Linq.XAttribute("value",
                                                   value));
                rootel.Add(el);
            }
            else
            {
                // Assumes an existing element always carries a value attribute.
                el.Attribute("value").Value = value.ToString();
            }

            // The whole document is written back, so each save costs a full read and write of the
            // file.
            rootel.Save(db.Inst.curDir + "data/settings/psettings.xml");
        }

        /// <summary>
        /// Returns "" both when the file is absent and when the key is missing, so a stored empty
        /// string looks the same as no setting.
        /// </summary>
        public string LoadString(string name)
        {
            db.CheckPath(db.Inst.curDir + "data/settings/");
            System.Xml.Linq.XElement rootel;
            if (System.IO.File.Exists(
                    db.Inst.curDir + "data/settings/psettings.xml"))
            {
                rootel =
                    System.Xml.Linq.XElement.Load(
                        db.Inst.curDir + "data/settings/psettings.xml");
            }
            else
            {
                return "";
            }

            System.Xml.Linq.XElement el = rootel.Element(name);
            if (el != null)
            {
                return el.Attribute("value").Value;
            }
            else
            {
                return "";
            }
        }

        /// <summary>
        /// Gives back the stored text as a string, not the type originally saved; null means the
        /// file or key is missing.
        /// </summary>
        public object LoadObject(string name)
        {
            db.CheckPath(db.Inst.curDir + "data/settings/");
            System.Xml.Linq.XElement rootel;
            if (System.IO.File.Exists(
                    db.Inst.curDir + "data/settings/psettings.xml"))
            {
                rootel =
                    System.Xml.Linq.XElement.Load(
                        db.Inst.curDir + "data/settings/psettings.xml");
            }
            else
            {
                return null;
            }

            System.Xml.Linq.XElement el = rootel.Element(name);
            if (el != null)
            {
                return el.Attribute("value").Value;
            }
            else
            {
                return null;
            }
        }

        /// <summary>
        /// -1 marks a missing file or key, so a stored -1 cannot be told apart from no setting.
        /// </summary>
        public int LoadInt(string name)
        {
            db.CheckPath(db.Inst.curDir + "data/settings/");
            System.Xml.Linq.XElement rootel;
            if (System.IO.File.Exists(
                    db.Inst.curDir + "data/settings/psettings.xml"))
            {
                rootel =
                    System.Xml.Linq.XElement.Load(
                        db.Inst.curDir + "data/settings/psettings.xml");
            }
            else
            {
                return -1;
            }

            System.Xml.Linq.XElement el = rootel.Element(name);
            if (el != null)
            {
                // Convert.ToInt32 throws on text like "abc" or "3000000000" rather than returning
                // -1.
                return Convert.ToInt32(el.Attribute("value").Value);
            }
            else
            {
                return -1;
            }
        }

        /// <summary>
        /// Same lookup as LoadInt(name), but a missing file or key yields defaultValue; unparsable
        /// text still throws instead of falling back.
        /// </summary>
        public int LoadInt(string name, int defaultValue)
        {
            db.CheckPath(db.Inst.curDir + "data/settings/");
            System.Xml.Linq.XElement rootel;
            if (System.IO.File.Exists(
                    db.Inst.curDir + "data/settings/psettings.xml"))
            {
                rootel =
                    System.Xml.Linq.XElement.Load(
                        db.Inst.curDir + "data/settings/psettings.xml");
            }
            else
            {
                return defaultValue;
            }

            System.Xml.Linq.XElement el = rootel.Element(name);
            if (el != null)
            {
                return Convert.ToInt32(el.Attribute("value").Value);
            }
            else
            {
                return defaultValue;
            }
        }
    }
}
