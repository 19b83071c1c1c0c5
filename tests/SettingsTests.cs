/*
 * Checks the language strings, the persistent key-value settings, the saved window places and the
 * text filters against the shared singletons. The settings test deletes psettings.xml first so
 * that it starts from an empty store, and the window test saves a place under a form name and then
 * reads it back into a second form.
 */
using System;
using System.Drawing;
using System.IO;
using System.Windows.Forms;
using Xunit;

namespace Obmero.Tests
{
    public class SettingsTests
    {
        [Fact]
        public void TranslationsAreReadWithTheirCounts()
        {
            // The out int overload also reports a count (3 for col1); the out string overload
            // reports a parameter ("6" for classification).
            int count;
            string param;
            Assert.Equal("RASY", Langs.Inst.GetString("racesBig"));
            Assert.Equal("Wrażenie ogólne", Langs.Inst.GetString("col1", out count));
            Assert.Equal(3, count);
            // A key with no entry, such as brak, yields the fallback text, and the out int
            // overload gives a count of 0 for it.
            Assert.Equal("Have no translation.", Langs.Inst.GetString("brak"));
            Assert.Equal("Have no translation.", Langs.Inst.GetString("brak", out count));
            Assert.Equal(0, count);
            Langs.Inst.GetString("classification", out param);
            Assert.Equal("6", param);
        }

        [Fact]
        public void PersistentSettingsKeepValuesAndGiveDefaults()
        {
            // Deleting the file means no key exists yet, so the next line sees only defaults.
            File.Delete(db.Inst.curDir + "data/settings/psettings.xml");
            // On a missing key the loaders give -1, the supplied default (7), an empty string and
            // null.
            Assert.Equal(new object[] { -1, 7, "", null }, new object[] { PSettings.Inst.LoadInt("rok"), PSettings.Inst.LoadInt("rok", 7), PSettings.Inst.LoadString("rok"), PSettings.Inst.LoadObject("rok") });
            PSettings.Inst.SaveObject("rok", 2014);
            PSettings.Inst.SaveObject("rok", 2015);
            PSettings.Inst.SaveObject("nazwa", "Gołębnik");
            // The second save replaces 2014. The default 7 is ignored once the key exists,
            // LoadObject gives the value back as the string "2015", and the unknown key still
            // gives -1.
            Assert.Equal(new object[] { 2015, 2015, "Gołębnik", "2015", -1 }, new object[] { PSettings.Inst.LoadInt("rok"), PSettings.Inst.LoadInt("rok", 7), PSettings.Inst.LoadString("nazwa"), PSettings.Inst.LoadObject("rok"), PSettings.Inst.LoadInt("brak") });
        }

        [Fact]
        public void WindowPlaceIsRestoredWithOrWithoutSize()
        {
            Form unknown = new Form();
            unknown.Name = "frmNeverSaved";
            // A name that was never saved leaves the form at the default Windows location.
            Forms.Inst.LoadPosAndSize(unknown);
            Assert.Equal(FormStartPosition.WindowsDefaultLocation, unknown.StartPosition);

            Form saved = new Form();
            saved.Name = "frmSettingsTest";
            saved.Location = new Point(30, 40);
            saved.Size = new Size(500, 300);
            // Places are stored by Form.Name, so a different form with the same name reads them
            // back.
            Forms.Inst.SavePosAndSize(saved);
            Form positionOnly = new Form();
            positionOnly.Name = "frmSettingsTest";
            positionOnly.Size = new Size(200, 100);
            // With false only the location (30,40) is applied and the form keeps its own 200x100.
            // With true the saved 500x300 is applied too.
            Forms.Inst.LoadPosAndSize(positionOnly, false);
            Assert.Equal(new Rectangle(30, 40, 200, 100), positionOnly.Bounds);
            Forms.Inst.LoadPosAndSize(positionOnly, true);
            Assert.Equal(new Rectangle(30, 40, 500, 300), positionOnly.Bounds);
        }

        [Fact]
        public void FilteringMendsLineBreaksAndDecimalDots()
        {
            // Bare \n and \r\n are both turned into Environment.NewLine.
            Assert.Equal("a" + Environment.NewLine + "b" + Environment.NewLine + "c", Filtering.CheckNewLinesChars("a\nb\r\nc"));
            Assert.Equal(12.5, Convert.ToDouble(Filtering.DotsToCommas("12.5")));
        }
    }
}
