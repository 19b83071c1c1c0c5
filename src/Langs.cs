using System;
using System.Linq;
using System.Windows.Forms;
using System.Xml.Linq;

namespace Obmero {
	/// <summary>
	/// Class for storing and manipulating language (as language item is understood form "en", "pl", "fr", "de", etc.).
	/// Translations are loaded from an XML file in the program's data\languages directory.
	/// External interface is GetString() function with various overloads.
	/// </summary>
	public class Langs {
		/// <summary>
		/// Volatile keeps other threads from seeing an instance reference before its constructor
		/// has finished, as the double-checked lock below requires.
		/// </summary>
		private static volatile Langs instance;
		private static object syncRoot = new Object();
		private XDocument xml;

		public static Langs Inst {
			get {
				if (instance == null) {
					lock (syncRoot) {
						if (instance == null)
							instance = new Langs();
					}
				}
				return instance;
			}
		}

		public Langs() {
			LoadLanguage(db.Inst.curDir + @"data/languages/pl.xml");
		}

		public void LoadLanguage(string fileName) {
			try {
				xml = XDocument.Load(fileName);
			}
			catch(Exception ex) {
				// On failure the previous document is kept, which is null on first load, so every
				// lookup returns the fallback text.
				MessageBox.Show("Cannot load language. Exception message:\n" + ex.Message, "Loading language exception", MessageBoxButtons.OK, MessageBoxIcon.Error);
			}

		}

		public void SetControlsLangOnForm(Form form) {

		}

		/// <summary>
		/// Returning translation for specified name.
		/// </summary>
		/// <seealso cref="GetString(string, out string)"/>
		public string GetString(string stringName) {
			if(xml == null) return "Have no translation";
			// The key is used directly as an element name under translations/singleStrings, so it
			// must be a valid XML name.
			var translationElement = xml.Element("translations").Element("singleStrings").Element(stringName);
			if(translationElement != null)
				return translationElement.Value;
			return "Have no translation.";
		}

		public string GetString(string stringName, out string param) {
			if(xml == null) { param = ""; return "Have no translation"; }
			var translationElement = xml.Element("translations").Element("singleStrings").Element(stringName);
			if(translationElement != null) {
				// A found element must carry a "c" attribute.
				param = translationElement.Attribute("c").Value;
				return translationElement.Value;
			}
			param = "";
			return "Have no translation.";
		}

		public string GetString(string stringName, out int param) {
			// Without a document the number is -1, while a missing key gives 0.
			if(xml == null) { param = -1; return "Have no translation"; }
			var translationElement = xml.Element("translations").Element("singleStrings").Element(stringName);
			if(translationElement != null) {
				param = Convert.ToInt32(translationElement.Attribute("c").Value);
				return translationElement.Value;
			}
			param = 0;
			return "Have no translation.";
		}		
	}
}
