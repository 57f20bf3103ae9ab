using System;
using System.Runtime.InteropServices;

namespace ZALNOVIO.TSRTRPluginH0
{
	/// <summary>
	/// Both fields start at offset 0, so they share the same four bytes. Writing f32 = 1.0f makes
	/// n32 read 1065353216 (0x3F800000). The bits are reinterpreted, not converted.
	/// </summary>
	[StructLayout(LayoutKind.Explicit)]
	[ComVisible(false)]
	public class Union_Int32_float
	{
		[FieldOffset(0)]public int	n32;
		[FieldOffset(0)]public float f32;

		public Union_Int32_float()
		{
            // The second assignment overwrites the first, and both leave all bits zero.
            n32 = 0;
			f32 = 0.0f;
		}
	}

    /// <summary>
    /// Konstanten - und einige weitere Datendefinitionen - für der ZALNOVIO-PlugIn
    /// </summary>
    [ComVisible(false)]
    public class LkUiKonstanten
    {

        /// <summary>
        /// These are shared constants for layout, tree handling and parameter lookup in the plugin.
        /// </summary>
        public const int nStepProgress = 17;
        public const Int32 TableControlMargin = 0;
        public const Int32 TablePanelWidth = 20;
        public const Int32 TablePanelHeight = 20;
        public const Int32 TableLabelWidth = 20;
        public const Int32 TableLabelHeight = 20;
        public const Int32 TablePanelButtonWidth = 10;
        public const Int32 TablePanelButtonHeight = 10;
        public const Int32 TablePanelButtonPositionX = 2;
        public const Int32 TablePanelButtonPositionY = 4;
        public const Int32 TableTextSizeBroadening = 24;
        public const Int32 TablePanelTextBoxMinWidth = 50;
        public const Int32 TableComboBoxMinWidth = 50;
        public const Int32 TableButtonSizeX = 20;
        public const Int32 TableButtonSizeY = 20;
        /// <summary>
        /// gibt an, wieviele Ebenen der Baum haben muss, bevor der Wurzelknoten 
        /// aus der Tree-Struktur entfernt wird
        /// </summary>
       public const Int32 nAnzKnotenEbenen = 1;
        ///<summary>
        /// Fake-Name für Dummy-Knoten im TreeView
        /// </summary>
       public const string sDummyName = "DummyKnoten";
      

        #region Datastructurebezeichner

        /// <summary>
        /// Name der Abteilungen für Parameter des Pluginknotens im TreeView
        /// </summary>
        public const string sNameHeader = "Headline";
        /// <summary>
        /// Name der Abteilungen für Parameter des Pluginknotens im TreeView
        /// </summary>
        public const string sNamePicture = "Pictureline";
        /// <summary>
        /// Name der Abteilungen für Parameter des Pluginknotens im TreeView
        /// </summary>
        public const string sNameHelpPara = "HelpPara";
        public const string sNameLFloatPara = "Type_LFloat";
        #endregion

        #region Modulpara

        /// <summary>
        /// These are DON numbers for the plugin's settings parameters, running from 10 to 40
        /// without gaps. Each value is distinct, and nDONRootNode (100) lies outside this block.
        /// Several texts have numbered parts on consecutive DONs, such as MsgResetWarn1 to 6 on 28
        /// to 33.
        /// </summary>
        public const int nDONPluginParaNode = 10;
        public const int nDONWindowWidth = 11;
        public const int nDONWindowHeight = 12;
        public const int nDONTreeRatio = 13;
        public const int nDONParameterRatio = 14;
        public const int nDONParaNameRatio = 15;
        public const int nDONResizeParaColumns = 16;
        public const int nDONMinNameColumnWidth = 17;
        public const int nDONMinValueColumnWidth = 18;
        public const int nDONWindowSizable = 19;
        public const int nDONTreeViewSizable = 20;
        public const int nDONTextNoParameter1 = 21;
        public const int nDONTextNoParameter2 = 22;
        public const int nDonTextCapAssocWarn = 23;

        public const int nDonTextMsgAssocWarn1 = 24;
        public const int nDonTextMsgAssocWarn2 = 25;
        public const int nDonTextMsgAssocWarn3 = 26;
        public const int nDonTextMsgAssocWarn4 = 27;
        public const int nDonTextMsgResetWarn1 = 28;
        public const int nDonTextMsgResetWarn2 = 29;
        public const int nDonTextMsgResetWarn3 = 30;
        public const int nDonTextMsgResetWarn4 = 31;
        public const int nDonTextMsgResetWarn5 = 32;
        public const int nDonTextMsgResetWarn6 = 33;
        public const int nDonTextCapResetWarn = 34;
        public const int nDonTextBtnOK = 35;
        public const int nDonTextBtnCancel = 36;
        public const int nDonTextBtnReset = 37;
        public const int nDonTextBtnHelp = 38;
        public const int nDonPlugInInit = 39;
        public const int nDonTextInvalidValue = 40;

        #endregion
        public const int nDONRootNode = 100;

        /// <summary>
        /// Defaulttiefe, um die auf Hierarchieebenen die Hilfe-Verweis-ID eines Parameters reduziert wird.
        /// </summary>
        public const int nDefaultHelpFileVerschachtelungstiefe = 3;

        /// <summary>
        /// Default-Zeichenglied vor bzw. nach der ID des Hilfetexteintrags.
        /// </summary>
        public const string sDefaultHelpIdentifier = "#id";

        /// <summary>
        /// Default-Sprache, falls in ETS keine Sprache bekannt ist, bzw.
        /// keine konkrete Sprache im ETS-Ordner gefunden wird.
        /// </summary>
        public const string sDefaultDefaultLCID = "1031";

        /// <summary>
        /// Default-Wert der Ini-Datei bezüglich Datenbank-Bestandsaufnahme.
        /// </summary>
        public const bool fDefaultCountDatabase = false;

        /// <summary>
        /// Default-Wert der Ini-Datei bezüglich Datenbank-Prüfung.
        /// </summary>
        public const bool fDefaultCheckDatabase = false;

        /// <summary>
        /// Default-Wert der Ini-Datei bezüglich Datenbank-Dump.
        /// </summary>
        public const bool fDefaultMakeXmlDump = false;

        /// <summary>
        /// Default-Wert der Ini-Datei bezüglich Anzeige der ersten Stufe der Hilfe-Verweis-ID.
        /// </summary>
        public const bool fDefaultShowHelpIndex = false;
    }

}
