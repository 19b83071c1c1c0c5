/*
 * Keeps each form's position, size and window state in one XML tree, read once from
 * data/settings/forms.xml under db.Inst.curDir (or started empty) and shared through the single
 * instance Inst. Each form gets a child element named after frm.Name, so forms with the same Name
 * share one entry. SavePosAndSize updates the tree and writes the whole file on every call, while
 * both LoadPosAndSize overloads read only the in-memory tree, so a save is seen by later loads in
 * the same run. Every method swallows any exception.
 */
using System;
using System.Xml.Linq;
using System.Windows.Forms;
using System.Drawing;
using System.IO;

namespace Obmero
{
    public class Forms
    {
        #region static
        private static readonly Forms forms;
        /// <summary>
        /// The static constructor builds the single instance on first use of Forms, which is when
        /// forms.xml is read.
        /// </summary>
        static Forms()
        {
            forms = new Forms();
        }
        public static Forms Inst
        {
            get { return forms; }
        }
        #endregion


        /// <summary>
        /// Root settings element; changes reach disk only through SavePosAndSize.
        /// </summary>
        private XElement xml;
        private Forms()
        {
            db.CheckPath(db.Inst.curDir + "data/settings/");
            if (!System.IO.File.Exists(db.Inst.curDir + "data/settings/forms.xml"))
            {
                xml = new XElement("settings");
            }
            else
            {
                xml = XElement.Load(db.Inst.curDir + "data/settings/forms.xml");
            }
        }

        /// <summary>
        /// Zapisuje kordynaty i rozmiar podanego formularza.
        /// </summary>
        /// <param name="frm">Formularz do zapisania kordynatów i rozmiaru.</param>
        public void SavePosAndSize(Form frm)
        {
            try
            {
                XElement el = xml.Element(frm.Name);
                // The first save for a form name creates all five child elements empty, so the
                // writes below find each one; a Name that isn't a valid XML name makes XElement
                // throw, and nothing is saved.
                if (el == null)
                {
                    xml.Add(new XElement(frm.Name, new XElement("posX"), new XElement("posY"),
                        new XElement("width"), new XElement("height"), new XElement("windowState")));
                    el = xml.Element(frm.Name);
                }

                // A minimized or maximized form keeps its normal place and size in RestoreBounds.
                Rectangle bounds = frm.WindowState == FormWindowState.Normal ? frm.Bounds : frm.RestoreBounds;
                el.Element("posX").Value = bounds.X.ToString();
                el.Element("posY").Value = bounds.Y.ToString();
                el.Element("width").Value = bounds.Width.ToString();
                el.Element("height").Value = bounds.Height.ToString();
                // The state is stored as the enum's integer, which the loaders cast back.
                el.Element("windowState").Value = ((int)frm.WindowState).ToString();

                // If writing fails, the tree is already changed, so later loads in this run still
                // use the new values.
                xml.Save(db.Inst.curDir + "data/settings/forms.xml");
            }
            catch (Exception) { }
        }

        /// <summary>
        /// Wczytuje kordynaty i rozmiar formularza.
        /// </summary>
        /// <param name="frm">Formularz do odczytania kordynatów i rozmiaru.</param>
        public void LoadPosAndSize(Form frm)
        {
            try
            {
                XElement el = xml.Element(frm.Name);
                // A form never saved keeps its own location and size.
                if (el != null)
                {
                    XElement _el;
                    // A missing child leaves its value 0; windowState 0 is FormWindowState.Normal.
                    int posX = 0, posY = 0, width = 0, height = 0, windowState = 0;

                    _el = el.Element("posX");
                    if (_el != null)
                        posX = Convert.ToInt32(_el.Value.Trim());

                    _el = el.Element("posY");
                    if (_el != null)
                        posY = Convert.ToInt32(_el.Value.Trim());

                    _el = el.Element("width");
                    if (_el != null)
                        width = Convert.ToInt32(_el.Value.Trim());

                    _el = el.Element("height");
                    if (_el != null)
                        height = Convert.ToInt32(_el.Value.Trim());

                    _el = el.Element("windowState");
                    if (_el != null)
                        windowState = Convert.ToInt32(_el.Value.Trim());

                    // With a manual start position the form uses the Location set next instead of
                    // a place WinForms picks.
                    frm.StartPosition = FormStartPosition.Manual;
                    frm.Location = new Point(posX, posY);
                    frm.Size = new Size(width, height);
                    // The window state is applied after the bounds, which SavePosAndSize stored as
                    // the normal bounds even for a maximized form.
                    frm.WindowState = (FormWindowState)windowState;
                }
            }
            catch (Exception) { }
        }

        /// <summary>
        /// Wczytuje kordynaty formularza i opcjonalnie rozmiar formularza.
        /// </summary>
        /// <param name="frm">Formularz do odczytania kordynatów i rozmiaru.</param>
        /// <param name="readSize">True - odczytuje rozmiar formularza Flase - nie odczytuje rozmiaru formularza.</param>
        public void LoadPosAndSize(Form frm, bool readSize)
        {
            try
            {
                XElement el = xml.Element(frm.Name);
                if (el != null)
                {
                    XElement _el;
                    int posX = 0, posY = 0, width = 0, height = 0, windowState = 0;

                    _el = el.Element("posX");
                    if (_el != null)
                        posX = Convert.ToInt32(_el.Value.Trim());

                    _el = el.Element("posY");
                    if (_el != null)
                        posY = Convert.ToInt32(_el.Value.Trim());

                    // With readSize false only posX and posY are applied; the form keeps its own
                    // size and window state.
                    if (readSize)
                    {
                        _el = el.Element("width");
                        if (_el != null)
                            width = Convert.ToInt32(_el.Value.Trim());

                        _el = el.Element("height");
                        if (_el != null)
                            height = Convert.ToInt32(_el.Value.Trim());

                        _el = el.Element("windowState");
                        if (_el != null)
                            windowState = Convert.ToInt32(_el.Value.Trim());

                        frm.Size = new Size(width, height);
                        frm.WindowState = (FormWindowState)windowState;
                    }
                    frm.StartPosition = FormStartPosition.Manual;
                    frm.Location = new Point(posX, posY);
                }
            }
            catch (Exception) { }
        }

    }
}
