/*
 * Exercises the parameter dialog end to end. Each test prepares device parameters on a fresh
 * PlugInRunner and runs the dialog with steps that the runner executes one per timer tick. Inside
 * those steps it copies control state into strings, then asserts on the strings, the device
 * parameter values and the message boxes collected in m_alMeldungen. Control state has to be read
 * during the steps, because the closing button ends the dialog. Message boxes are answered Yes by
 * default; a test sets m_Antwort to No to take the other branch.
 */
using System;
using System.Collections;
using System.Windows.Forms;
using EIBA.Interop.EtecDOM;
using NUnit.Framework;

namespace ZALNOVIO.TSRTRPluginH0.Tests
{
    /// <summary>
    /// Jobs 3-8: Startbild, Einstellungsseite, Baum, Tabelle, Bearbeiten, Standard.
    /// </summary>
    [TestFixture]
    public class DialogTests
    {
        /// <summary>
        /// SetUp creates a new runner for each test, so each test starts from the device file's
        /// values and an empty message list.
        /// </summary>
        private PlugInRunner runner;

        [SetUp]
        public void SetUp()
        {
            runner = new PlugInRunner();
        }

        [Test]
        public void StartbildZeigtProduktUndVersion()
        {
            string sStartbild = "", sTitel = "";
            runner.Run("buttonOK", d =>
            {
                // The start screen is a separate FormStart rather than a child of the dialog, so
                // it is looked up among all open forms.
                foreach (Form form in Application.OpenForms)
                {
                    if (form is FormStart)
                    {
                        sStartbild = form.Text + "|" + PlugInRunner.Find<Label>(form, "labelProgress").Text;
                    }
                }
                sTitel = d.Text;
            });
            // The two spaces before "Version" are part of the expected progress text.
            Assert.AreEqual("TS RTR Plugin|TS RTR Plugin  Version: 1.0.0.0", sStartbild);
            Assert.AreEqual("TS RTR Plugin 1.0.0.0", sTitel);
        }

        [Test]
        public void EinstellungsseiteRichtetDialogEin()
        {
            string sErgebnis = "";
            runner.Run("buttonOK", d =>
            {
                // The Info page has no parameters, so the no-parameter label must be visible
                // there.
                PlugInRunner.Waehle(d, "Info");
                Label label = PlugInRunner.Find<Label>(d, "labelNoParameter");
                // Mono skaliert die Breite beim Anzeigen nach seiner Schrift (AutoScaleBaseSize)
                sErgebnis = d.Height + "|" + d.FormBorderStyle + "|" + PlugInRunner.Find<Splitter>(d, "splitterTree").Enabled
                    + "|" + Math.Round(100.0 * PlugInRunner.Find<Panel>(d, "panelTree").Width / d.Width) + "|" + label.Text + "|" + label.Visible
                    + "|" + PlugInRunner.Knopf(d, "buttonOK").Text + "|" + PlugInRunner.Knopf(d, "buttonCancel").Text
                    + "|" + PlugInRunner.Knopf(d, "buttonStandard").Text + "|" + PlugInRunner.Knopf(d, "buttonHelp").Text;
            });
            // The tree panel is compared as a rounded percentage of the dialog width, not in
            // pixels, because absolute widths depend on the font scaling noted above.
            Assert.AreEqual("640|Sizable|True|30|Auf dieser Seite gibt es keine Parameter.|True|Übernehmen|Verwerfen|Werkseinst.|Handbuch", sErgebnis);
        }

        [Test]
        public void UngueltigeSchalterWarnenUndNehmenDenStandard()
        {
            // Value 2 is outside 0 and 1 for these four switches, so each switch should warn and
            // fall back to false.
            foreach (string sName in new string[] { "ResizeParaColumns", "WindowSizable", "TreeViewSizable", "PlugInInit" })
            {
                runner.Para(sName).Value = 2;
            }
            string sErgebnis = "";
            runner.Run("buttonOK", d => sErgebnis = d.FormBorderStyle + "|" + PlugInRunner.Find<Splitter>(d, "splitterTree").Enabled);

            Assert.AreEqual("FixedSingle|False", sErgebnis);
            // There is one message box per invalid switch, and PlugInInit is reported last, as the
            // fourth.
            Assert.AreEqual(4, runner.m_alMeldungen.Count);
            StringAssert.Contains("Invalid Parameter Value for PlugInInit, assuming false", (string)runner.m_alMeldungen[3]);
            // Because PlugInInit falls back to false, no initialisation from the text conf runs
            // and the device name keeps its file value.
            Assert.AreEqual("Wohnzimmer", runner.Para("Geraetename").Value);
        }

        [Test]
        public void BaumZeigtSichtbareSeitenMitBildUndBautBeimAufklappen()
        {
            string sWurzel = "", sSeiten = "", sHeizen = "";
            runner.Run("buttonOK", d =>
            {
                TreeNode root = PlugInRunner.Baum(d).Nodes[0];
                sWurzel = root.Text;
                foreach (TreeNode node in root.Nodes)
                {
                    sSeiten += node.Text + ":" + node.ImageIndex + " ";
                }
                // Index 1 is Heizen, given the page order Allgemein, Heizen, Info asserted below.
                TreeNode heizen = root.Nodes[1];
                // Before expanding, the node's only child is the DummyKnoten placeholder; Expand
                // replaces it with the real subpage.
                sHeizen = heizen.Nodes[0].Text;
                heizen.Expand();
                sHeizen += "|" + heizen.Nodes[0].Text + ":" + heizen.Nodes[0].ImageIndex;
            });
            Assert.AreEqual("1.1.5 Raumtemperaturregler TS RTR", sWurzel);
            Assert.AreEqual("Allgemein:1 Heizen:2 Info:0 ", sSeiten);
            Assert.AreEqual("DummyKnoten|Heizen Stufe 2:2", sHeizen);
        }

        [Test]
        public void TabelleZeigtJedeParameterart()
        {
            string sWurzel = "", sAllgemein = "", sHeizen = "";
            runner.Run("buttonOK", d =>
            {
                // Rows are keyed by label text; the root page holds exactly the product row and
                // the picture row.
                Hashtable htZeilen = PlugInRunner.Zeilen(d);
                PictureBox bild = (PictureBox)htZeilen["Geräteansicht"];
                sWurzel = htZeilen.Count + "|" + htZeilen.ContainsKey("Raumtemperaturregler TS RTR") + "|" + bild.Image.Size;

                PlugInRunner.Waehle(d, "Allgemein");
                htZeilen = PlugInRunner.Zeilen(d);
                TextBox name = (TextBox)htZeilen["Gerätename"];
                ComboBox art = (ComboBox)htZeilen["Betriebsart"];
                NumericUpDown zyklus = (NumericUpDown)htZeilen["Sendezyklus (min)"];
                NumericUpDown firmware = (NumericUpDown)htZeilen["Firmware-Stand"];
                // MaxLength, the combo entries and the current selection are read in one string so
                // a single assertion pins them all.
                sAllgemein = htZeilen.Count + "|" + name.Text + ":" + name.MaxLength + "|" + art.Items.Count + ":" + art.Items[1] + ":" + art.SelectedItem
                    + "|" + zyklus.Minimum + ":" + zyklus.Maximum + ":" + zyklus.Value + ":" + zyklus.ReadOnly + "|" + firmware.ReadOnly;

                PlugInRunner.Waehle(d, "Heizen");
                htZeilen = PlugInRunner.Zeilen(d);
                sHeizen = ((TextBox)htZeilen["Sollwert Komfort (°C)"]).Text + "|" + ((ComboBox)htZeilen["Zusatzstufe"]).SelectedItem;
            });
            Assert.AreEqual("2|True|{Width=160, Height=60}", sWurzel);
            // Sendezyklus is editable with range 0 to 255 and value 10, while Firmware-Stand is
            // read-only.
            Assert.AreEqual("4|Wohnzimmer:13|2:Heizen und Kühlen:Heizen|0:255:10:False|True", sAllgemein);
            // The setpoint is shown with five decimals and a decimal comma, matching the German
            // culture the run switches to.
            Assert.AreEqual("21,00000|Ja", sHeizen);
            // Only reading the tables must not raise any message box.
            Assert.AreEqual(0, runner.m_alMeldungen.Count);
        }

        [Test]
        public void FehlendesBildUndFehlendeGrenzenWarnen()
        {
            ((UIParameter)runner.Para("Bild").Parameter).DefaultValue = "Fehlt.png";
            // The cast gives access to the settable limits of the Firmware parameter's type.
            ParameterTypeClass type = (ParameterTypeClass)runner.Para("Firmware").Parameter.ParameterType;
            // DBNull for both limits is the case the plug-in reports as "No MinimumValue defined";
            // value 0 keeps the parameter inside the assumed 0 to 0 range.
            type.MinimumValue = DBNull.Value;
            type.MaximumValue = DBNull.Value;
            runner.Para("Firmware").Value = 0;
            string sBild = "", sFirmware = "";
            // The three steps run on separate ticks: the picture row is read on the root page
            // before the tree switches to Allgemein.
            runner.Run("buttonOK",
                d => sBild = ((PictureBox)PlugInRunner.Zeilen(d)["Geräteansicht"]).Image.Size.ToString(),
                d => PlugInRunner.Waehle(d, "Allgemein"),
                d =>
                {
                    NumericUpDown firmware = (NumericUpDown)PlugInRunner.Zeilen(d)["Firmware-Stand"];
                    sFirmware = firmware.Minimum + ":" + firmware.Maximum + ":" + firmware.Value;
                });
            // A picture file that cannot be loaded still yields an image, 16 by 16, instead of
            // leaving the row empty.
            Assert.AreEqual("{Width=16, Height=16}", sBild);
            Assert.AreEqual("0:0:0", sFirmware);
            // Three messages are expected, but only the first two are checked by their text.
            Assert.AreEqual(3, runner.m_alMeldungen.Count);
            StringAssert.StartsWith("Warning: Unable to load picture", (string)runner.m_alMeldungen[0]);
            StringAssert.StartsWith("Reading database: No MinimumValue defined. Assuming 0.", (string)runner.m_alMeldungen[1]);
        }

        [Test]
        public void BildzeileOhneBildBleibtLeer()
        {
            ((UIParameter)runner.Para("Bild").Parameter).DefaultValue = "";
            string sBild = "";
            // An empty picture name gives a row whose Image is null, which prints as nothing in
            // "2|", and raises no warning.
            runner.Run("buttonOK", d => sBild = PlugInRunner.Zeilen(d).Count + "|" + ((PictureBox)PlugInRunner.Zeilen(d)["Geräteansicht"]).Image);
            Assert.AreEqual("2|", sBild);
            Assert.AreEqual(0, runner.m_alMeldungen.Count);
        }

        [Test]
        public void AuswahlUndEingabenSchreibenDieGeraeteparameter()
        {
            string sVorher = "", sNachher = "";
            runner.Run("buttonOK",
                d => PlugInRunner.Waehle(d, "Allgemein"),
                d =>
                {
                    Hashtable htZeilen = PlugInRunner.Zeilen(d);
                    // Before any change, the Allgemein subtree still holds its placeholder node.
                    sVorher = htZeilen.Count + ":" + PlugInRunner.Baum(d).SelectedNode.Nodes[0].Text;
                    ComboBox art = (ComboBox)htZeilen["Betriebsart"];
                    // Choosing "Heizen und Kühlen" adds a row and builds a Kühlen subpage, which
                    // the next tick checks.
                    art.SelectedItem = "Heizen und Kühlen";
                },
                d =>
                {
                    Hashtable htZeilen = PlugInRunner.Zeilen(d);
                    TreeNode allgemein = PlugInRunner.Baum(d).SelectedNode;
                    sNachher = htZeilen.Count + ":" + allgemein.Nodes.Count + ":" + allgemein.Nodes[0].Text;
                    // Eingabe moves the focus back to the tree after setting the value; the test
                    // relies on leaving the control to commit the value to the parameter.
                    PlugInRunner.Eingabe(d, (Control)htZeilen["Sendezyklus (min)"], () => ((NumericUpDown)htZeilen["Sendezyklus (min)"]).Value = 30);
                },
                d =>
                {
                    TextBox name = (TextBox)PlugInRunner.Zeilen(d)["Gerätename"];
                    PlugInRunner.Eingabe(d, name, () => name.Text = "Küche");
                },
                d => PlugInRunner.Waehle(d, "Heizen"),
                d =>
                {
                    TextBox soll = (TextBox)PlugInRunner.Zeilen(d)["Sollwert Komfort (°C)"];
                    PlugInRunner.Eingabe(d, soll, () => soll.Text = "25");
                });
            Assert.AreEqual("4:DummyKnoten", sVorher);
            // After the mode change there are five rows, and Allgemein has the single child
            // Kühlen.
            Assert.AreEqual("5:1:Kühlen", sNachher);
            // The combo selection is stored as the item's index, so "Heizen und Kühlen" gives 1.
            Assert.AreEqual(1, runner.Para("Betriebsart").Value);
            Assert.AreEqual(30, runner.Para("Sendezyklus").Value);
            Assert.AreEqual("Küche", runner.Para("Geraetename").Value);
            // The setpoint is stored as a raw integer, not as the text "25" that was typed.
            Assert.AreEqual(1103626240, runner.Para("SollwertKomfort").Value);
            Assert.AreEqual(0, runner.m_alMeldungen.Count);
        }

        [Test]
        public void LFloatAusserhalbDerGrenzenWirdZurueckgesetzt()
        {
            string sText = "";
            TextBox soll = null;
            runner.Run("buttonOK",
                d => PlugInRunner.Waehle(d, "Heizen"),
                d =>
                {
                    soll = (TextBox)PlugInRunner.Zeilen(d)["Sollwert Komfort (°C)"];
                    // A value of 50 lies outside the allowed range, so a warning appears and the
                    // field returns to its previous text.
                    PlugInRunner.Eingabe(d, soll, () => soll.Text = "50");
                },
                d => sText = soll.Text);
            Assert.AreEqual("21,00000", sText);
            // The stored value is still the original one, not anything derived from 50.
            Assert.AreEqual(1101529088, runner.Para("SollwertKomfort").Value);
            CollectionAssert.AreEqual(new string[] { "Achtung: Ungültiger Wert!" }, runner.m_alMeldungen);
        }

        [Test]
        public void ZuordnungswarnungMitNeinBehaeltDenWert()
        {
            // The group-assignment warning is answered No.
            runner.m_Antwort = DialogResult.No;
            string sAuswahl = "";
            ComboBox stufe = null;
            runner.Run("buttonOK",
                d => PlugInRunner.Waehle(d, "Heizen"),
                d =>
                {
                    stufe = (ComboBox)PlugInRunner.Zeilen(d)["Zusatzstufe"];
                    // Switching Zusatzstufe to Nein would delete group assignments, so the plug-in
                    // asks before applying it.
                    stufe.SelectedItem = "Nein";
                },
                d => sAuswahl = stufe.SelectedItem + ":" + PlugInRunner.Zeilen(d).Count);
            // After the No answer, the selection returns to Ja and the row count stays at 3.
            Assert.AreEqual("Ja:3", sAuswahl);
            Assert.AreEqual(1, runner.Para("Zusatzstufe").Value);
            CollectionAssert.AreEqual(new string[] { "Achtung: Diese Änderung löscht Gruppenzuordnungen. Fortfahren?" }, runner.m_alMeldungen);
        }

        [Test]
        public void StandardSetztNachJaAlleParameterZurueck()
        {
            // Both parameters are set away from their defaults so that the reset can be observed.
            runner.Para("Sendezyklus").Value = 99;
            runner.Para("Geraetename").Value = "Flur";
            string sKnoten = "";
            runner.Run("buttonOK",
                d => PlugInRunner.Knopf(d, "buttonStandard").PerformClick(),
                d => sKnoten = PlugInRunner.Baum(d).Nodes[0].Nodes.Count.ToString());
            // After the Yes answer, every parameter must equal its own DefaultValue; the parameter
            // name is passed as the failure message.
            foreach (IDeviceParameter devPara in runner.m_Device.DeviceParameters)
            {
                Assert.AreEqual(devPara.Parameter.DefaultValue, devPara.Value, devPara.Name);
            }
            // The tree still shows three pages after the reset.
            Assert.AreEqual("3", sKnoten);
            CollectionAssert.AreEqual(new string[] { "Standardwerte: Alle Parameter gehen auf Standard. Fortfahren?" }, runner.m_alMeldungen);
        }

        [Test]
        public void StandardMitNeinAendertNichts()
        {
            runner.m_Antwort = DialogResult.No;
            runner.Run("buttonOK", d => PlugInRunner.Knopf(d, "buttonStandard").PerformClick());
            // With No nothing changes, and Zusatzstufe keeps its device-file value 1.
            Assert.AreEqual(1, runner.Para("Zusatzstufe").Value);
        }
    }
}
