/*
 * Covers the plug-in's file-driven behaviour: the TSRTRPluginH0.conf options beside the assembly,
 * and context help from RTF files chosen by BaseName and language. It also covers the viewer
 * launched for CHM help, the help-ID export, initialisation from a text conf, the database checks
 * and the ETS3 log. SetUp saves any existing .conf and TearDown deletes it and restores the saved
 * content, so tests can overwrite it freely; other data files a test changes are put back in
 * finally blocks. Help text is read from richTextBoxHelp, and log output is searched only past the
 * log length taken before the run.
 */
using System;
using System.IO;
using System.Windows.Forms;
using EIBA.Interop.EtecDOM;
using NUnit.Framework;

namespace ZALNOVIO.TSRTRPluginH0.Tests
{
    /// <summary>
    /// Jobs 2 und 9-15: .conf, Kontexthilfe, Hilfe, CreateHelp, Initialisierung, Datenbankprüfung, Log, Ets3Helper.
    /// Schreibt die .conf und Datendateien neben dem Plug-in und stellt sie danach wieder her.
    /// </summary>
    [TestFixture]
    public class FileAndHelpTests
    {
        /// <summary>
        /// This is the plug-in's option file, which it writes with default values when it starts
        /// without one.
        /// </summary>
        private static string sConf = Path.Combine(PlugInRunner.Ordner, "TSRTRPluginH0.conf");
        private string m_sConfVorher;
        private PlugInRunner runner;

        [SetUp]
        public void SetUp()
        {
            // null records that no .conf existed, so TearDown leaves none behind.
            m_sConfVorher = File.Exists(sConf) ? File.ReadAllText(sConf) : null;
            runner = new PlugInRunner();
        }

        [TearDown]
        public void TearDown()
        {
            // The file is deleted in every case, then rewritten only if there was content to
            // restore.
            File.Delete(sConf);
            if (m_sConfVorher != null)
            {
                File.WriteAllText(sConf, m_sConfVorher);
            }
        }

        private static void Conf(string sOptionen)
        {
            // Wraps the given option elements in the Option root element.
            File.WriteAllText(sConf, "<?xml version=\"1.0\" encoding=\"UTF-8\"?><Option>" + sOptionen + "</Option>");
        }

        private static string Datei(string sName)
        {
            return Path.Combine(PlugInRunner.Ordner, sName);
        }

        /// <summary>
        /// Gibt dem Feld der Zeile den Fokus (vom Baum aus, damit es betreten wird).
        /// </summary>
        private static void Fokus(Form dialog, string sZeile)
        {
            // Focusing the tree first makes the field's Enter fire, even if the field already had
            // the focus.
            PlugInRunner.Baum(dialog).Focus();
            ((Control)PlugInRunner.Zeilen(dialog)[sZeile]).Focus();
        }

        private static string Hilfe(Form dialog)
        {
            return PlugInRunner.Find<RichTextBox>(dialog, "richTextBoxHelp").Text;
        }

        [Test]
        public void ErsterStartSchreibtConfMitStandardwerten()
        {
            File.Delete(sConf);
            // OK is pressed with no steps; the .conf must exist after this run.
            runner.Run("buttonOK");
            string sInhalt = File.ReadAllText(sConf);
            // Each option is an element named after the option, with its value in the id
            // attribute.
            foreach (string sOption in new string[] { "<HelpIndex id=\"False\" />", "<ShowCreateHelpButton id=\"False\" />",
                "<DefaultHelpLanguageLCID id=\"1031\" />", "<HelpIdNestingLevel id=\"3\" />", "<CountDatabase id=\"False\" />",
                "<CheckDatabase id=\"False\" />", "<MakeXmlDump id=\"False\" />", "<BaseName id=\"TSRTRPlugin.dll\" />" })
            {
                StringAssert.Contains(sOption, sInhalt);
            }
        }

        [Test]
        public void FehlerhafteConfWarntUndBehaeltStandardwerte()
        {
            // The XML is unclosed, so the file cannot be parsed.
            File.WriteAllText(sConf, "<Option><HelpIndex id=\"True\">");
            bool fCreateHelp = true;
            string sHilfe = "";
            runner.Run("buttonOK",
                d => fCreateHelp = PlugInRunner.Knopf(d, "BtnCreateHelp").Visible,
                d => PlugInRunner.Waehle(d, "Allgemein"),
                d => Fokus(d, "Sendezyklus (min)"),
                d => sHilfe = Hilfe(d));
            // The defaults stay in force: the CreateHelp button is hidden and context help still
            // works; the single message starts with the .conf path.
            Assert.IsFalse(fCreateHelp);
            StringAssert.StartsWith("Abstand der zyklischen", sHilfe);
            Assert.AreEqual(1, runner.m_alMeldungen.Count);
            StringAssert.StartsWith(sConf + ": ", (string)runner.m_alMeldungen[0]);
        }

        [Test]
        public void KontexthilfeZeigtDiePassageDesParameters()
        {
            Conf("<BaseName id=\"TSRTRPlugin.dll\" />");
            // sZusatzstufe starts non-empty, so the empty-string assertion proves that the help
            // box was cleared.
            string sSollwert = "", sZusatzstufe = "x";
            runner.Run("buttonOK",
                d => PlugInRunner.Waehle(d, "Heizen"),
                d => Fokus(d, "Sollwert Komfort (°C)"),
                d => sSollwert = Hilfe(d),
                d => Fokus(d, "Zusatzstufe"),
                d => sZusatzstufe = Hilfe(d));
            StringAssert.StartsWith("Sollwert im Komfortbetrieb, 10 bis 30 °C.", sSollwert);
            // No passage is shown for Zusatzstufe; the box ends up empty rather than keeping the
            // setpoint text.
            Assert.AreEqual("", sZusatzstufe);
        }

        [Test]
        public void HelpIndexZeigtDieIdBeimKlickAufDieBeschriftung()
        {
            // With HelpIndex on, clicking a parameter label puts the help ID above the passage.
            Conf("<HelpIndex id=\"True\" /><BaseName id=\"TSRTRPlugin.dll\" />");
            string sHilfe = "";
            runner.Run("buttonOK",
                d => PlugInRunner.Waehle(d, "Allgemein"),
                d =>
                {
                    foreach (Control label in PlugInRunner.Find<Panel>(d, "panelNames").Controls)
                    {
                        if (label.Text == "Sendezyklus (min)")
                        {
                            // OnClick is protected, so reflection raises the label's Click as a
                            // user click would.
                            typeof(Control).GetMethod("OnClick", System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Instance).Invoke(label, new object[] { EventArgs.Empty });
                        }
                    }
                },
                d => sHilfe = Hilfe(d));
            // The ID is the hierarchy path and parameter name followed by a trailing number, then
            // a newline and the passage.
            StringAssert.StartsWith("id\\Geraet\\Allgemein\\Sendezyklus\\114\nAbstand der zyklischen", sHilfe);
        }

        [Test]
        public void BaseNameUndStandardspracheWaehlenDieHilfedatei()
        {
            // Only Andere_1033.rtf is created, so help text appears only if the plug-in uses
            // BaseName "Andere" and falls back from the German UI language to
            // DefaultHelpLanguageLCID 1033.
            File.Copy(Datei("TSRTRPlugin_1031.rtf"), Datei("Andere_1033.rtf"), true);
            string sAndere = "", sFehlt = "x";
            try
            {
                Conf("<DefaultHelpLanguageLCID id=\"1033\" /><BaseName id=\"Andere.dll\" />");
                runner.Run("buttonOK",
                    d => PlugInRunner.Waehle(d, "Allgemein"),
                    d => Fokus(d, "Sendezyklus (min)"),
                    d => sAndere = Hilfe(d));
                // A BaseName with no matching RTF file gives empty help rather than an error.
                Conf("<BaseName id=\"Fehlt.dll\" />");
                // A second runner starts the plug-in again, so the changed .conf takes effect.
                new PlugInRunner().Run("buttonOK",
                    d => PlugInRunner.Waehle(d, "Allgemein"),
                    d => Fokus(d, "Sendezyklus (min)"),
                    d => sFehlt = Hilfe(d));
            }
            finally
            {
                File.Delete(Datei("Andere_1033.rtf"));
            }
            StringAssert.StartsWith("Abstand der zyklischen", sAndere);
            Assert.AreEqual("", sFehlt);
        }

        [Test]
        public void HilfeKnopfStartetDenBetrachterNurMitChmDatei()
        {
            string sAufruf = Path.GetTempFileName();
            string sBetrachter = Path.GetTempFileName();
            // The viewer is a shell script that writes its arguments into sAufruf, so the test can
            // see what the help button launched.
            File.WriteAllText(sBetrachter, "#!/bin/sh\necho \"$@\" > " + sAufruf + "\n");
            System.Diagnostics.Process.Start("chmod", "+x " + sBetrachter).WaitForExit();
            // An empty CHM file is enough, because only its existence matters here.
            File.WriteAllText(Datei("TSRTRPlugin_1031.chm"), "");
            // The help viewer is pointed at the script; finally resets the variable.
            Environment.SetEnvironmentVariable("MONO_HELP_VIEWER", sBetrachter);
            string sMitDatei, sOhneDatei;
            try
            {
                // GetTempFileName already created this file, so it is deleted; its reappearance
                // then signals that the viewer ran.
                File.Delete(sAufruf);
                runner.Run("buttonOK", d => PlugInRunner.Knopf(d, "buttonHelp").PerformClick());
                sMitDatei = Warte(sAufruf);
                File.Delete(Datei("TSRTRPlugin_1031.chm"));
                // Without the CHM file the viewer must not start, so Warte finds no file and
                // returns null.
                new PlugInRunner().Run("buttonOK", d => PlugInRunner.Knopf(d, "buttonHelp").PerformClick());
                sOhneDatei = Warte(sAufruf);
            }
            finally
            {
                Environment.SetEnvironmentVariable("MONO_HELP_VIEWER", null);
                File.Delete(Datei("TSRTRPlugin_1031.chm"));
                File.Delete(sBetrachter);
            }
            // The viewer receives the CHM path as its only argument; echo adds the newline.
            Assert.AreEqual(Datei("TSRTRPlugin_1031.chm") + "\n", sMitDatei);
            Assert.IsNull(sOhneDatei);
        }

        private static string Warte(string sDatei)
        {
            // Polls up to 30 times at 100 ms, about three seconds in total, because the viewer
            // runs as a separate process.
            for (int i = 0; i < 30 && !File.Exists(sDatei); i++)
            {
                System.Threading.Thread.Sleep(100);
            }
            string sInhalt = File.Exists(sDatei) ? File.ReadAllText(sDatei) : null;
            // The file is deleted so the next call waits for a fresh write.
            File.Delete(sDatei);
            return sInhalt;
        }

        [Test]
        public void CreateHelpSchreibtAlleIdsSortiert()
        {
            // The CreateHelp button is switched on, with nesting level 2.
            Conf("<ShowCreateHelpButton id=\"True\" /><HelpIdNestingLevel id=\"2\" /><BaseName id=\"TSRTRPlugin.dll\" />");
            string sDatei = Path.Combine(Path.GetTempPath(), Guid.NewGuid() + ".txt");
            // PlugInRunner's message timer types this name into the save dialog and presses its
            // save button.
            runner.m_sSpeichernUnter = sDatei;
            runner.Run("buttonOK", d => PlugInRunner.Knopf(d, "BtnCreateHelp").PerformClick());
            string[] asIds = File.ReadAllLines(sDatei);
            File.Delete(sDatei);

            // There must be one ID per device parameter.
            Assert.AreEqual(runner.m_Device.DeviceParameters.Count, asIds.Length);
            Assert.AreEqual("#id\\Geraet\\100", asIds[0]);
            CollectionAssert.Contains(asIds, "#id\\Geraet\\Allgemein\\114");
            CollectionAssert.Contains(asIds, "#id\\PluginSettings\\WindowWidth\\11");
            string[] asSortiert = (string[])asIds.Clone();
            // Sorting a copy with the same ordering and comparing it shows that the file was
            // already written in that order.
            Array.Sort(asSortiert, new HilfeIdVergleich());
            CollectionAssert.AreEqual(asSortiert, asIds);
        }

        /// <summary>
        /// Hierarchiepfad ohne Groß-/Kleinschreibung, dann Display-Order als Zahl.
        /// </summary>
        private class HilfeIdVergleich : System.Collections.Generic.IComparer<string>
        {
            /// <summary>
            /// Compares the part before the last backslash case-insensitively, then the trailing
            /// numbers as integers. For example, "#id\Geraet\100" and "#id\Geraet\Allgemein\114"
            /// compare "#id\Geraet" with "#id\Geraet\Allgemein", so the shorter path comes first.
            /// Within one path, "\9" sorts before "\11", which plain text order would not do.
            /// </summary>
            public int Compare(string x, string y)
            {
                int nPfad = string.Compare(x.Substring(0, x.LastIndexOf('\\')), y.Substring(0, y.LastIndexOf('\\')), true);
                return nPfad != 0 ? nPfad : int.Parse(x.Substring(x.LastIndexOf('\\') + 1)) - int.Parse(y.Substring(y.LastIndexOf('\\') + 1));
            }
        }

        [Test]
        public void InitialisierungLaedtTxtConfUndSetztDenSchalterZurueck()
        {
            // PlugInInit set to 1 makes the plug-in load values from TSRTRPlugin_Txt_1031.conf
            // when it starts.
            runner.Para("PlugInInit").Value = 1;
            string sName = "";
            runner.Run("buttonOK",
                d => PlugInRunner.Waehle(d, "Allgemein"),
                d => sName = ((TextBox)PlugInRunner.Zeilen(d)["Gerätename"]).Text);
            Assert.AreEqual("Küche", sName);
            Assert.AreEqual("Küche", runner.Para("Geraetename").Value);
            Assert.AreEqual(30, runner.Para("Sendezyklus").Value);
            Assert.AreEqual("Wand", runner.Para("Stufe2Text").Value);
            // The switch is reset to 0 after loading, so the initialisation does not repeat on the
            // next start.
            Assert.AreEqual(0, runner.Para("PlugInInit").Value);
        }

        [Test]
        public void InitialisierungOhneTxtConfLaesstDieWerte()
        {
            runner.Para("PlugInInit").Value = 1;
            // The text conf is moved away to show that initialisation without it keeps the values,
            // resets the switch and raises no message.
            File.Move(Datei("TSRTRPlugin_Txt_1031.conf"), Datei("Txt.bak"));
            try
            {
                runner.Run("buttonOK");
            }
            finally
            {
                File.Move(Datei("Txt.bak"), Datei("TSRTRPlugin_Txt_1031.conf"));
            }
            Assert.AreEqual("Wohnzimmer", runner.Para("Geraetename").Value);
            Assert.AreEqual(0, runner.Para("PlugInInit").Value);
            Assert.AreEqual(0, runner.m_alMeldungen.Count);
        }

        [Test]
        public void InitialisierungMitUngueltigemWertWarntUndBehaeltDenAltenWert()
        {
            runner.Para("PlugInInit").Value = 1;
            File.Move(Datei("TSRTRPlugin_Txt_1031.conf"), Datei("Txt.bak"));
            // The entry for P-114, which the log ties to Sendezyklus, is not numeric, while the
            // valid P-126 entry must still be applied.
            File.WriteAllText(Datei("TSRTRPlugin_Txt_1031.conf"),
                "<RCD_FD><AppRTR_FD_1.0><a path=\"P-114\" value=\"abc\" /><b path=\"P-126\" value=\"Wand\" /></AppRTR_FD_1.0></RCD_FD>");
            // The log length is taken before the run so only this run's lines are searched.
            int nLog = PlugInRunner.Log().Length;
            try
            {
                runner.Run("buttonOK");
            }
            finally
            {
                File.Delete(Datei("TSRTRPlugin_Txt_1031.conf"));
                File.Move(Datei("Txt.bak"), Datei("TSRTRPlugin_Txt_1031.conf"));
            }
            StringAssert.StartsWith("Warning: Error writing Database Value!", (string)runner.m_alMeldungen[0]);
            Assert.AreEqual("Wand", runner.Para("Stufe2Text").Value);
            Assert.AreEqual(10, runner.Para("Sendezyklus").Value);
            // The log names the parameter and the old value it keeps after the write is rejected.
            StringAssert.Contains("ParameterValue schreiben erneut fehlgeschlagen, Name: Sendezyklus Value: 10", PlugInRunner.Log().Substring(nLog));
        }

        [Test]
        public void DatenbankpruefungMeldetFehlendeParameterUndXmlDump()
        {
            // All three database options are switched on at once.
            Conf("<CountDatabase id=\"True\" /><CheckDatabase id=\"True\" /><MakeXmlDump id=\"True\" /><BaseName id=\"TSRTRPlugin.dll\" />");
            int nLog = PlugInRunner.Log().Length;
            runner.Run("buttonOK");
            string sLog = PlugInRunner.Log().Substring(nLog);

            // P-200 "Reserve" appears among the database parameters but not among the device
            // parameters, which gives 52 against 51.
            StringAssert.Contains("200,P-200,Reserve, nicht gefunden", sLog);
            StringAssert.Contains("Nicht gefundene DeviceParameter: 1", sLog);
            StringAssert.Contains("Error: Number of Database and Device Parameters is different", (string)runner.m_alMeldungen[0]);
            // A blank line, written as CRLF twice, separates the two counts in the message box
            // text.
            StringAssert.Contains("Database Parameters: 52\r\n\r\nDevice Parameters: 51", (string)runner.m_alMeldungen[0]);
            StringAssert.Contains(": <RCD_FD>", sLog);
            // The XML dump is logged line by line, indented by two spaces per nesting level.
            StringAssert.Contains(":   <AppRTR_FD_1.0>", sLog);
            StringAssert.Contains(":     <sGeraetAllgemein path=\"P-111\" value=\"Wohnzimmer\" />", sLog);
            StringAssert.Contains(":     <sGeraetAllgemein path=\"P-117\" value=\"Werte gelten ab dem nächsten Download.\" />", sLog);
            StringAssert.Contains(":     <sGeraetHeizenStufe2 path=\"P-126\" value=\"Fußboden\" />", sLog);
        }

        [Test]
        public void LogEnthaeltSchritteUndWarnungenMitSchweregrad()
        {
            // An invalid switch value adds a logWarning line next to the info lines.
            runner.Para("WindowSizable").Value = 2;
            int nLog = PlugInRunner.Log().Length;
            runner.Run("buttonOK");
            string sLog = PlugInRunner.Log().Substring(nLog);

            // The three spaces after the severity belong to the Source value, because
            // LogSourceClass.Log joins severity and Source with no separator.
            StringAssert.Contains(" logInfo   TS RTR Plugin: Plugin gestartet", sLog);
            StringAssert.Contains(" logInfo   TS RTR Plugin: Rootknoten gefunden Name: Geraet DON: 100", sLog);
            StringAssert.Contains(" logWarning   TS RTR Plugin: Invalid Parameter Value for WindowSizable, assuming false", sLog);
        }

        [Test]
        public void Ets3HelperLiefertSpracheGruppenadressformUndSichtbarkeitsparameter()
        {
            // This communication object's visibility depends on the Hysterese parameter.
            IDeviceCommunicationObject devObj = (IDeviceCommunicationObject)runner.m_Device.DeviceCommunicationObjects.get__Item(2);

            Assert.AreEqual(1031, Ets3Helper.CurrentRunningEts3Language);
            // ETS3's group-address format here is the three-level form, so the two-level check is
            // false.
            Assert.IsFalse(Ets3Helper.UsesTwoLevelGroupaddresses);
            Assert.AreEqual("Hysterese", Ets3Helper.GetVisibilityParameterFor(devObj).Name);
        }
    }
}
