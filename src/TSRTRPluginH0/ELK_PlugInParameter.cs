/*
 * Holds the layout settings and UI texts of the plugin dialog as public, writable fields. The
 * constructor only fills in fixed defaults: window and column sizes, split ratios, sizing flags
 * and German texts. It logs start and end through the owning dialog. Nothing here reads device
 * data, and fPlugInInit starts false, so building this object does not mark the plugin as
 * initialized.
 */
using System;
using System.Runtime.InteropServices;

namespace ZALNOVIO.TSRTRPluginH0
{


    /// <summary>
    /// ComVisible(false) keeps this helper type out of the COM interface that the assembly exposes.
    /// </summary>
    [ComVisible(false)]
    public class LkUiPluginParameter
    {
        /// <summary>
        /// The owning dialog is used here only for logging; the constructor calls it at once, so a
        /// null parent throws a NullReferenceException before any default is set.
        /// </summary>
        private FormLkUiPlugInDialog ParentWindow;
        /// <summary>
        /// Fensterbreite
        /// </summary>
        public int nWindowWidth;
        /// <summary>
        /// Fensterhöhe
        /// </summary>
        public int nWindowHeight;
        /// <summary>
        /// Trennerposition Bäume zu Parameteransicht
        /// </summary>
        public int nTreeRatio;
        /// <summary>
        /// Trennerposition Kommunikationsobjekte zu Parameterseite
        /// </summary>
        public int nParameterRatio;
        /// <summary>
        /// Trennerposition Parameterseite
        /// </summary>
        public int nParaNameRatio;
        /// <summary>
        /// Größe der Parameterseite an Fenstergröße anpassen
        /// </summary>
        public Boolean fResizeParaColumns;
        /// <summary>
        /// minimale Breite der Namensspalte
        /// </summary>
        public int nMinNameColumnWidth;
        /// <summary>
        /// minimale Breite der Wertespalte
        /// </summary>
        public int nMinValueColumnWidth;
        /// <summary>
        /// Fenstergröße kann verändert werden
        /// </summary>
        public Boolean fWindowSizable;
        /// <summary>
        /// Breite des Baumes kann verändert werden
        /// </summary>
        public Boolean fTreeViewSizable;
        /// <summary>
        /// Kein Parameter vorhanden
        /// </summary>
        public string sNoParameter;
        /// <summary>
        /// These caption, message and button fields have no doc comments; their defaults appear in
        /// the constructor, where each caption is paired with the message field of the same suffix.
        /// </summary>
        public string sCapAssocWarn;
        public string sMsgAssocWarn;
        public string sCapResetWarn;
        public string sMsgResetWarn;
        public string sBtnOK;
        public string sBtnCancel;
        public string sBtnReset;
        public string sBtnHelp;
        public string sMsgInvalidValue;
        /// <summary>
        /// PlugInInitialisiert
        /// </summary>
        public Boolean fPlugInInit;
        /// <summary>
        /// Konstruktor
        /// </summary>

        public LkUiPluginParameter(FormLkUiPlugInDialog _Parent)
        {
            ParentWindow = _Parent;
            // Writes the name of the running method, read from a fresh stack frame, so every log
            // line names its method without hard-coding it.
            ParentWindow.Log_Info("Function " + new System.Diagnostics.StackFrame().GetMethod().Name + "(...) Start");
            ParentWindow.Log_Info("Konstruktor LkUiPluginParameter");

            // Both sizing flags further down start false, so these defaults describe a fixed-size
            // window and a fixed tree width until a caller changes the fields.
            nWindowWidth = 100;
            nWindowHeight = 100;
            nTreeRatio = 50;
            nParameterRatio = 50;
            nParaNameRatio = 50;
            fResizeParaColumns = true;
            nMinNameColumnWidth = 100;
            nMinValueColumnWidth = 250;
            fWindowSizable = false;
            fTreeViewSizable = false;
            // The texts are German literals fixed in code, whatever culture is active; the
            // multi-line messages use \r\n to break their lines.
            sNoParameter = "Für diesen Knoten sind keine Parameter verfügbar.";
            sCapAssocWarn = "Warnung";
            sMsgAssocWarn = "Durch diese Änderung werden Gruppenzuordnungen ungültig.\r\nWollen Sie diese wirklich löschen?";
            sCapResetWarn = "Gerät zurücksetzen";
            sMsgResetWarn = "Durch diesen Vorgang werden alle Geräteparameter auf Werkseinstellung zurückgesetzt.\r\nDadurch ungültig gewordene Gruppenzuordnungen werden gelöscht.\r\n\r\nWollen Sie den Vorgang fortsetzen?";
            sBtnOK = "OK";
            sBtnCancel = "Abbrechen";
            sBtnReset = "Standard";
            sBtnHelp = "Hilfe";
            sMsgInvalidValue = "Der eingegebene Wert ist ungültig.";
            // Initialization is left false here; only code outside this constructor can set it.
            fPlugInInit = false;

            // The same "Konstruktor" message is logged at the start and at the end, so the pair
            // brackets the constructor in the log.
            ParentWindow.Log_Info("Konstruktor LkUiPluginParameter");
            ParentWindow.Log_Info("Function " + new System.Diagnostics.StackFrame().GetMethod().Name + "(...) Ende");
        }

    }
}
