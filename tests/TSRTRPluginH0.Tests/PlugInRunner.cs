/*
 * Runs the plug-in as ETS3 would, through the adapter's SetObjects and modal ShowModal, and drives
 * the dialog from inside its own message loop with two Windows Forms timers. One timer answers
 * message boxes and fills the save-file dialog. The other runs the test steps, one per tick, and
 * then presses the closing button. If a step throws, the closing button becomes Cancel, and the
 * exception is rethrown after ShowModal returns, wrapped with the step number. Static helpers find
 * controls by name, select tree nodes, pair table labels with value controls and read the ETS3
 * log.
 */
using System;
using System.Collections;
using System.Globalization;
using System.IO;
using System.Threading;
using System.Windows.Forms;
using EIBA.Interop.EtecDOM;
using NUnit.Framework;
using ZALNOVIO.TSRTRPluginH0;

namespace ZALNOVIO.TSRTRPluginH0.Tests
{
    /// <summary>
    /// ETS3 läuft deutsch: die Sprache gilt ab dem ersten Zugriff auf Ets3Helper.
    /// </summary>
    [SetUpFixture]
    public class Ets3Sprache
    {
        [SetUp]
        public void SetUp()
        {
            // Set before anything touches Ets3Helper, because the language is fixed at first
            // access; the 1031 checks depend on it.
            Thread.CurrentThread.CurrentUICulture = new CultureInfo("de-DE");
        }
    }

    /// <summary>
    /// Startet das Plug-in wie ETS3 (Adapter, SetObjects, ShowModal). Ein Windows-Forms-Timer
    /// beantwortet je Tick eine offene MessageBox mit m_Antwort oder führt den nächsten Schritt
    /// am Dialog aus; nach dem letzten Schritt drückt er den Schlussknopf.
    /// </summary>
    public class PlugInRunner
    {
        /// <summary>
        /// This is the folder of the plug-in assembly, where Device.xml, the .conf and the help
        /// files are looked up.
        /// </summary>
        public static string Ordner = Path.GetDirectoryName(typeof(LkUiPlugInAdapter).Assembly.Location);
        /// <summary>
        /// Each runner loads its own device, so parameter changes from one test do not carry into
        /// the next.
        /// </summary>
        public Device m_Device = Device.Load(Path.Combine(Ordner, "Device.xml"));
        /// <summary>
        /// This is the answer given to every message box: Yes unless a test sets No.
        /// </summary>
        public DialogResult m_Antwort = DialogResult.Yes;
        /// <summary>
        /// Holds the caption and text of each message box, in the order the boxes appeared.
        /// </summary>
        public ArrayList m_alMeldungen = new ArrayList();
        /// <summary>
        /// File name for the next save dialog; it is set to null once used, so later dialogs are
        /// left alone.
        /// </summary>
        public string m_sSpeichernUnter;

        public void Run(string sSchlussknopf, params Action<Form>[] aSchritte)
        {
            Exception fehler = null;
            int nSchritt = 0;
            // eigener Timer für MessageBoxen: Mono ruft einen Timer nicht erneut auf, solange sein Tick läuft
            System.Windows.Forms.Timer meldungen = new System.Windows.Forms.Timer();
            meldungen.Interval = 50;
            meldungen.Tick += delegate
            {
                // Iterates over a copy of OpenForms, because answering a box can close it during
                // the loop.
                foreach (Form form in new ArrayList(Application.OpenForms))
                {
                    // DialogResult None marks a box not yet answered, so each box is recorded and
                    // answered once.
                    if (form.GetType().Name == "MessageBoxForm" && form.DialogResult == DialogResult.None)
                    {
                        m_alMeldungen.Add(form.Text + ": " + MessageText(form));
                        form.DialogResult = m_Antwort;
                    }
                    // The save dialog is matched by its type name, like the message box.
                    if (form.GetType().Name == "DialogForm" && form.Visible && m_sSpeichernUnter != null)
                    {
                        // Speichern-Dialog: Dateiname eintragen, im nächsten Tick "Speichern" drücken
                        object oDialog = Feld(form, "owner");
                        Control name = (Control)Feld(oDialog, "fileNameComboBox");
                        if (name.Text != m_sSpeichernUnter)
                        {
                            name.Text = m_sSpeichernUnter;
                            continue;
                        }
                        // The name is cleared before the click so the closing dialog is not
                        // handled again on a later tick.
                        m_sSpeichernUnter = null;
                        ((Button)Feld(oDialog, "openSaveButton")).PerformClick();
                    }
                }
            };
            System.Windows.Forms.Timer timer = new System.Windows.Forms.Timer();
            timer.Interval = 50;
            timer.Tick += delegate
            {
                Form dialog = null;
                // If several plug-in dialogs are visible, the last one found is driven.
                foreach (Form form in new ArrayList(Application.OpenForms))
                {
                    if (form is FormLkUiPlugInDialog && form.Visible)
                    {
                        dialog = form;
                    }
                }
                // Nothing happens until the plug-in dialog is visible.
                if (dialog == null)
                {
                    return;
                }
                try
                {
                    // After an exception no further steps run; the code falls through to pressing
                    // the closing button.
                    if (fehler == null && nSchritt < aSchritte.Length)
                    {
                        // The post-increment makes nSchritt count the steps already started, which
                        // is the number the error message reports.
                        aSchritte[nSchritt++](dialog);
                        return;
                    }
                }
                catch (Exception e)
                {
                    fehler = e;
                    sSchlussknopf = "buttonCancel";
                }
                // The timer stops before the click, because the click ends the modal loop and no
                // later tick may touch the closed dialog.
                timer.Stop();
                Knopf(dialog, sSchlussknopf).PerformClick();
            };
            // Both timers start before ShowModal, and their ticks are handled inside its modal
            // loop.
            meldungen.Start();
            timer.Start();
            try
            {
                IDeviceParameterDialog adapter = new LkUiPlugInAdapter();
                object oDevice = m_Device;
                _RemotableHandle hWnd = new _RemotableHandle();
                adapter.SetObjects(1, ref oDevice);
                adapter.ShowModal(ref hWnd);
            }
            finally
            {
                // The timers stop in every case, including when ShowModal throws E_ABORT after
                // Cancel.
                timer.Stop();
                meldungen.Stop();
                if (fehler != null)
                {
                    // Throwing here replaces any exception from ShowModal, such as the E_ABORT
                    // from the forced Cancel, with the step's own exception.
                    throw new Exception("Schritt " + nSchritt + " fehlgeschlagen", fehler);
                }
            }
        }

        private static string MessageText(Form form)
        {
            // Mono zeichnet den Text der MessageBox selbst; er steht im privaten Feld msgbox_text
            return Convert.ToString(Feld(form, "msgbox_text"));
        }

        public static object Feld(object o, string sName)
        {
            System.Reflection.BindingFlags flags = System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Instance;
            // Walks up the base types, because GetField with NonPublic does not return private
            // fields declared in a base class.
            for (Type type = o.GetType(); type != null; type = type.BaseType)
            {
                if (type.GetField(sName, flags) != null)
                {
                    return type.GetField(sName, flags).GetValue(o);
                }
            }
            // Returns null if no class in the chain declares the field.
            return null;
        }

        public static T Find<T>(Control parent, string sName) where T : Control
        {
            // Searches all nested controls; if no control has the name, indexing the empty result
            // throws IndexOutOfRangeException.
            return (T)parent.Controls.Find(sName, true)[0];
        }

        public static Button Knopf(Form dialog, string sName)
        {
            return Find<Button>(dialog, sName);
        }

        public static TreeView Baum(Form dialog)
        {
            return Find<TreeView>(dialog, "treeViewParameter");
        }

        /// <summary>
        /// Wählt den Knoten mit dem Text und baut so dessen Tabelle.
        /// </summary>
        public static void Waehle(Form dialog, string sKnoten)
        {
            // Searches the whole tree depth-first, and the first node with the text wins.
            TreeNode node = Knoten(Baum(dialog).Nodes, sKnoten);
            Baum(dialog).SelectedNode = node;
        }

        /// <summary>
        /// Returns null if no node anywhere below has the text.
        /// </summary>
        public static TreeNode Knoten(TreeNodeCollection nodes, string sText)
        {
            foreach (TreeNode node in nodes)
            {
                if (node.Text == sText)
                {
                    return node;
                }
                TreeNode child = Knoten(node.Nodes, sText);
                if (child != null)
                {
                    return child;
                }
            }
            return null;
        }

        /// <summary>
        /// Zeilen der Tabelle: Beschriftung (Namensspalte) und Steuerelement (Wertespalte), von oben.
        /// </summary>
        public static Hashtable Zeilen(Form dialog)
        {
            Hashtable htZeilen = new Hashtable();
            Control.ControlCollection names = Find<Panel>(dialog, "panelNames").Controls;
            Control.ControlCollection values = Find<Panel>(dialog, "panelValues").Controls;
            // The i-th label pairs with the i-th value control, so both panels must hold their
            // controls in the same order; a repeated label text keeps only the last control.
            for (int i = 0; i < names.Count; i++)
            {
                htZeilen[names[i].Text] = values[i];
            }
            return htZeilen;
        }

        public IDeviceParameter Para(string sName)
        {
            // Returns the first parameter with this name, or null.
            foreach (IDeviceParameter devPara in m_Device.DeviceParameters)
            {
                if (devPara.Name == sName)
                {
                    return devPara;
                }
            }
            return null;
        }

        /// <summary>
        /// Gibt einem Feld den Fokus, setzt den Wert und verlässt es wieder zum Baum.
        /// </summary>
        public static void Eingabe(Form dialog, Control ctrl, Action setze)
        {
            ctrl.Focus();
            setze();
            Baum(dialog).Focus();
        }

        public static string Log()
        {
            // Returns an empty string while no log exists, so offsets taken from its length start
            // at 0.
            return File.Exists(EIBA.Interop.EtecFwk.LogSourceClass.LogFile) ? File.ReadAllText(EIBA.Interop.EtecFwk.LogSourceClass.LogFile) : "";
        }
    }
}
