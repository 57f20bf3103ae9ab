/*
 * Shows a modal editor for one device's parameters: a tree of parameter pages, and for the
 * selected page two aligned columns of labels and editors plus help text. StartForThisDevice
 * stores the device and calls ReadDatabase, which caches the device parameters and communication
 * objects in sorted lists, applies layout and texts from a settings page and builds the first tree
 * level. BuildTree adds deeper levels on demand. Each editor writes its value back on Leave or on
 * a selection change, after CheckParameters has asked about connected communication objects.
 * Options and help-file names come from a .conf XML file beside the assembly.
 */
#region Using Directives
using System;
using System.IO;
using System.Drawing;
using System.Collections;
using System.ComponentModel;
using System.Windows.Forms;
using System.Diagnostics;
using System.Runtime.InteropServices;
using System.Resources;

using EIBA.Interop.EtecFwk;
using EIBA.Interop.EtecDOM;
using System.Xml;
using System.Drawing.Drawing2D;

#endregion

namespace ZALNOVIO.TSRTRPluginH0
{
	/// <summary>
	/// 
	/// </summary>
	[ComVisible(false)]
	public class FormLkUiPlugInDialog : System.Windows.Forms.Form	
	{
        /// <summary>
        /// Tree node whose page is shown in the table. It is set by treeViewParameter_AfterSelect
        /// and swapped only briefly by treeViewParameter_BeforeExpand. UpdateSelectedNode rebuilds
        /// from it, so it must already be set before any editor writes a value that has dependent
        /// parameters.
        /// </summary>
        TreeNode	    SelectedNode = null;
        /// <summary>
        /// Root tree node, created in ReadDatabase from the top-level page whose DisplayOrder
        /// equals nDONRootNode. buttonStandard_Click clears its children and rebuilds them after a
        /// reset.
        /// </summary>
        TreeNode        m_rootNode = null;
        /// <summary>
        /// UI parameter of that root page, kept so buttonStandard_Click can call BuildTree again
        /// from the same starting point without searching the top-level parameters a second time.
        /// </summary>
        IUIParameter    m_UIRootPara = null;

        private System.Windows.Forms.TreeView treeViewParameter;

        private System.ComponentModel.IContainer components;

        /// <summary>
        /// Device being edited. Only StartForThisDevice assigns it, and ReadDatabase, BuildTree,
        /// buildTable and all editor handlers read it, so it must be set before any of them run.
        /// </summary>
        private IDevice _theDevice;
        private string sDeviceName;
        
        private Panel panelTree;
        private Panel panelRightArea;
        private Panel panelHelp;
        private Panel panelParameters;
        private Panel panelNames;
        private Panel panelValues;
        private Splitter splitterHelp;
        private ImageList imageListNodes;
        private Label labelNoParameter;
        private Panel panelButtons;
        private RichTextBox richTextBoxHelp;
        private ProgressBar progressBarPara;
        private Button buttonOK;
        private Button buttonCancel;
        private Button buttonHelp;
        private Button BtnCreateHelp;
        private Button buttonStandard;
		private Splitter splitterTree;


        /// <summary>
        /// Log sink used by Log_Info, Log_Warning and Log_Error. The constructor assigns it before
        /// its first log call; a Log_* call made before that assignment would hit a null reference.
        /// </summary>
        public LogSourceClass   log;

        /// <summary>
        /// Holds window size, column ratios, minimum column widths, the sizable flags and every
        /// dialog text. ReadDatabase overwrites these from the settings page, and until then they
        /// keep whatever the LkUiPluginParameter constructor sets.
        /// </summary>
        private LkUiPluginParameter lkUiPluginParameter;

        /// <summary>
        /// Re-entry guard for comboBox_SelectedIndexChanged. Setting SelectedItem inside that
        /// handler raises the event again, and treeViewParameter_AfterSelect also returns at once
        /// while this flag is set.
        /// </summary>
        private bool fComboBoxLeaveActive = false;
        /// <summary>
        /// Set to true by StartForThisDevice and cleared by buildTable after the first picture with
        /// an image is measured. The DPI correction for picture boxes therefore runs at most once
        /// per dialog start.
        /// </summary>
        private bool m_fPicBoxWorkaround = false;

        /// <summary>
        /// Highest valid index into imageListNodes. ReadDatabase sets it before any tree node is
        /// created, and BuildTree and ReadDatabase replace any larger image index read from the
        /// database with 0.
        /// </summary>
        private int nMaxImageIndex;

        /// <summary>
        /// True once a table with controls has been shown. buildTable then takes combo box heights
        /// as they are instead of adding the 1 or 2 pixel allowance it adds for the first table.
        /// </summary>
        private bool m_fTableBefore;
        /// <summary>
        /// Splash form with a progress bar, shown while ReadDatabase runs. Its m_sVersion text
        /// becomes the dialog title.
        /// </summary>
        private FormStart formStart;

        // Variable für Hilfe
        int m_nHelpFileVerschachtelungstiefe;
        /// <summary>
        /// Marker text that starts each help id, both in the template written by
        /// CreateHelpFileTemplate and in the RTF help file. DisplayHelp also searches for it to
        /// find where the next passage begins.
        /// </summary>
        string m_sHelpIdentifier;
        /// <summary>
        /// RTF help file path, computed at the end of the constructor from m_sBaseName and a
        /// language code.
        /// </summary>
        string m_sHelpFile;
        /// <summary>
        /// Path of the options file, which is the assembly path with its extension changed to
        /// .conf.
        /// </summary>
        string m_sConfFile;
        /// <summary>
        /// When false, DisplayHelp skips the help id text itself and shows only the passage after
        /// it.
        /// </summary>
        bool m_fShowHelpIndex;
        /// <summary>
        /// Enables the UI parameter count check in ReadDatabase.
        /// </summary>
        bool m_fCountDatabase;
        /// <summary>
        /// Enables, inside the count check, a GetObject lookup of each UI parameter path; lookups
        /// that throw are logged as not found.
        /// </summary>
        bool m_fCheckDatabase;
        /// <summary>
        /// Enables the XML dump of text defaults to the log in ReadDatabase, and also suppresses
        /// InitPlugin for that run.
        /// </summary>
        bool m_fMakeXmlDump;
        /// <summary>
        /// Language code used in help and text-config file names when no file exists for the
        /// preferred language.
        /// </summary>
        string m_sDefaultLCID;
        /// <summary>
        /// Full path of a DLL name in the assembly directory. Only its directory and its name
        /// without extension are used, to build the .rtf, .chm and _Txt_ file names.
        /// </summary>
        string m_sBaseName;

        /// <summary>
        /// Cache of LkUiDeviceParameter entries, sorted with LkUiDeviceParameterSort and searched
        /// with LkUiDeviceParameterCompare. ArrayList.BinarySearch only finds entries when the list
        /// is sorted in the order the search comparer expects, so any code that adds an entry must
        /// sort again. ReadDatabase fills it and GetDeviceParameterFromPath extends it.
        /// </summary>
        ArrayList m_alBufferDeviceParameter = new ArrayList();
        /// <summary>
        /// Cache of LkUiDeviceObject entries for communication objects, sorted with
        /// LkUiDeviceObjectSort. Only ReadDatabase fills it.
        /// </summary>
        ArrayList m_alBufferDeviceObjects = new ArrayList();

        /// <summary>
        /// 
        /// </summary>
		public FormLkUiPlugInDialog()
		{
            // Log Appname ermitteln
            string     sTmp    = this.GetType().Assembly.Location;
            bool fEnable = true;
            if (fEnable == true)
            {
                // The product name from the assembly's version resource, prefixed with three
                // spaces, becomes the log source, so every log line of this plugin carries that
                // name.
                FileVersionInfo myFileVersionInfo = FileVersionInfo.GetVersionInfo(sTmp);
                string sAppName = myFileVersionInfo.ProductName;

                // Log öffnen
                log = new LogSourceClass();
                log.Source = "   " + sAppName;
                Log_Info("Log gestartet");
                Log_Info("Plugin gestartet");
            }

            // new StackFrame() captures the current frame, so GetMethod().Name yields the
            // enclosing method's name. The same Start and Ende lines bracket most methods below,
            // which lets the log show the order of calls.
            Log_Info("Function " + (new StackFrame()).GetMethod().Name + "(...) Start");
			
            //
            // Erforderlich für die Unterstützung des Windows Form-Designers
            //
            Log_Info("Konstruktor FormLkUiPlugInDialog");

            Log_Info("Starte InitializeComponent()");
			// Must run before anything touches a control. The rest of the constructor uses
			// labelNoParameter, splitterHelp, panelButtons and BtnCreateHelp.
			InitializeComponent();
            Log_Info("InitializeComponent() beendet");
            
            // Instanzieren einer LkUiPluginParameter-Klasse
            Log_Info("Starte Konstruktor für LkUiPluginParameter");
            // Created after InitializeComponent and given this form; ReadDatabase later fills it
            // from the device's settings page.
            lkUiPluginParameter = new LkUiPluginParameter(this);
            Log_Info("zurück aus Konstruktor für LkUiPluginParameter");
			
            // Instanzieren einer FormStart
            Log_Info("Starte Konstruktor für FormStart");
            // Created here but shown only by StartForThisDevice.
            formStart = new FormStart(this);
            Log_Info("zurück aus Konstruktor für FormStart");

            // Panel unsichtbar machen
            labelNoParameter.Hide();

            // Splitter.MinSize is the smallest size the splitter lets its target take, so dragging
            // cannot shrink the help panel below the button row's height plus 10 pixels.
            splitterHelp.MinSize = panelButtons.Height + 10;

            // Variable initialisieren
            m_nHelpFileVerschachtelungstiefe = LkUiKonstanten.nDefaultHelpFileVerschachtelungstiefe;
            // Defaults from LkUiKonstanten are set before the options file is read, so any option
            // missing from the file, or not yet read when a read error occurs, keeps its default.
            m_sHelpIdentifier = LkUiKonstanten.sDefaultHelpIdentifier;
            m_sDefaultLCID = LkUiKonstanten.sDefaultDefaultLCID;
            // Default base name. The .conf file's BaseName element can replace the file name part,
            // but the directory is always the assembly's.
            m_sBaseName = System.IO.Path.GetDirectoryName(sTmp) + "\\TSRTRPlugin.dll";

            m_fCountDatabase = LkUiKonstanten.fDefaultCountDatabase;
            m_fCheckDatabase = LkUiKonstanten.fDefaultCheckDatabase;
            m_fMakeXmlDump = LkUiKonstanten.fDefaultMakeXmlDump;
            m_fShowHelpIndex = LkUiKonstanten.fDefaultShowHelpIndex;

            // Konfigurationsdatei einlesen
            m_sConfFile = Path.ChangeExtension(sTmp, ".conf");

            // With no .conf file present, a new one is written holding the current defaults: each
            // option is the id attribute of its own element under an Option root. The reading
            // branch below expects exactly this shape.
            if (File.Exists(m_sConfFile) == false)
            {
                // Datei neu erzeugen
                XmlDocument xmlDoc = new XmlDocument();

                // XML-Deklarationselement anlegen
                XmlNode xmlNode1 = xmlDoc.CreateXmlDeclaration("1.0", "UTF-8", null);
                xmlDoc.AppendChild(xmlNode1);

                // Wurzelelement Haupt ohne Attribute
                XmlNode xmlMainNode = xmlDoc.CreateElement("Option");  // Wurzel
                xmlDoc.AppendChild(xmlMainNode);                        // Hauptelement in Document hängen

                // Unterelement "HelpIndex" mit Attribut "id" anlegen
                XmlNode xmlUeberschNode = xmlDoc.CreateElement("HelpIndex");
                XmlAttribute xmlUeberschAttrib = xmlDoc.CreateAttribute("id");
                // Convert.ToString on a bool gives "True" or "False", which Convert.ToBoolean
                // reads back when the file is loaded.
                xmlUeberschAttrib.Value = Convert.ToString(LkUiKonstanten.fDefaultShowHelpIndex);
                xmlUeberschNode.Attributes.Append(xmlUeberschAttrib);
                xmlMainNode.AppendChild(xmlUeberschNode);               // Element als erstes Unterelement einhängen
    
                // Unterelement "ShowCreateHelpButton" mit Attribut "id" anlegen
                XmlNode xmlHelpBtnNode = xmlDoc.CreateElement("ShowCreateHelpButton");
                XmlAttribute xmlHelpBtnAttrib = xmlDoc.CreateAttribute("id");
                // The create-help button is written as hidden; a user can switch it on by editing
                // this attribute.
                xmlHelpBtnAttrib.Value = Convert.ToString(false);
                xmlHelpBtnNode.Attributes.Append(xmlHelpBtnAttrib);
                xmlMainNode.AppendChild(xmlHelpBtnNode);    // Element als Unterelement einhängen

                // Unterelement "DefaultHelpLanguageLCID" mit Attribut "id" anlegen
                XmlNode xmlLCIDNode = xmlDoc.CreateElement("DefaultHelpLanguageLCID");
                XmlAttribute xmlLCIDAttrib = xmlDoc.CreateAttribute("id");
                xmlLCIDAttrib.Value = m_sDefaultLCID;
                xmlLCIDNode.Attributes.Append(xmlLCIDAttrib);
                xmlMainNode.AppendChild(xmlLCIDNode);       // Element als Unterelement einhängen

                // Unterelement "HelpIdNestingLevel" mit Attribut "id" anlegen
                XmlNode xmlNestNode = xmlDoc.CreateElement("HelpIdNestingLevel");
                XmlAttribute xmlNestAttrib = xmlDoc.CreateAttribute("id");
                xmlNestAttrib.Value = m_nHelpFileVerschachtelungstiefe.ToString();
                xmlNestNode.Attributes.Append(xmlNestAttrib);
                xmlMainNode.AppendChild(xmlNestNode);       // Element als Unterelement einhängen

                // Unterelement "CountDatabase" mit Attribut "id" anlegen
                XmlNode xmlCntDbNode = xmlDoc.CreateElement("CountDatabase");
                XmlAttribute xmlCntDbAttrib = xmlDoc.CreateAttribute("id");
                xmlCntDbAttrib.Value = Convert.ToString(m_fCountDatabase);
                xmlCntDbNode.Attributes.Append(xmlCntDbAttrib);
                xmlMainNode.AppendChild(xmlCntDbNode);      // Element als Unterelement einhängen

                // Unterelement "CheckDatabase" mit Attribut "id" anlegen
                XmlNode xmlChkDbNode = xmlDoc.CreateElement("CheckDatabase");
                XmlAttribute xmlChkDbAttrib = xmlDoc.CreateAttribute("id");
                xmlChkDbAttrib.Value = Convert.ToString(m_fCheckDatabase);
                xmlChkDbNode.Attributes.Append(xmlChkDbAttrib);
                xmlMainNode.AppendChild(xmlChkDbNode);   // Element als Unterelement einhängen

                // Unterelement "MakeXmlDump" mit Attribut "id" anlegen
                XmlNode xmlXmlDumpNode = xmlDoc.CreateElement("MakeXmlDump");
                XmlAttribute xmlXmlDumpAttrib = xmlDoc.CreateAttribute("id");
                xmlXmlDumpAttrib.Value = Convert.ToString(m_fMakeXmlDump  );
                xmlXmlDumpNode.Attributes.Append(xmlXmlDumpAttrib);
                xmlMainNode.AppendChild(xmlXmlDumpNode);    // Element als Unterelement einhängen

                // Unterelement "BaseName" mit Attribut "id" anlegen
                m_sBaseName = System.IO.Path.GetDirectoryName(sTmp) + "\\TSRTRPlugin.dll";
                XmlNode xmlBaseNameNode = xmlDoc.CreateElement("BaseName");
                XmlAttribute xmlBaseNameAttrib = xmlDoc.CreateAttribute("id");
                xmlBaseNameAttrib.Value = Convert.ToString(Path.GetFileName(m_sBaseName));
                xmlBaseNameNode.Attributes.Append(xmlBaseNameAttrib);
                xmlMainNode.AppendChild(xmlBaseNameNode);       // Element als Unterelement einhängen
   
                // Datei neu speichern
                try
                {
                    // A failed save is shown to the user, and the constructor then continues with
                    // the in-memory defaults.
                    xmlDoc.Save(m_sConfFile);
                }
                catch (Exception err)
                {
                    MessageBox.Show(err.Message, m_sConfFile, MessageBoxButtons.OK, MessageBoxIcon.Warning);
                }
            }
            else
            {
                // Datei einlesen
                try
                {
                    // Datei laden
                    XmlDocument xmlDoc = new XmlDocument();
                    // With XmlResolver set to null, no external resources are fetched while the
                    // options file loads.
                    xmlDoc.XmlResolver = null;
                    xmlDoc.Load(m_sConfFile);

                    // XMLElementliste, enthält alle Elemente mit Tag "HelpIndex"
                    XmlNodeList xmlnode = xmlDoc.GetElementsByTagName("HelpIndex");
                    // Each option comes from the first attribute of the first element with that
                    // tag, whatever the attribute is called. A missing element keeps the default,
                    // while an element without attributes or with an unparsable value throws into
                    // the catch below.
                    if (xmlnode.Count > 0)
                    {
                        // lies das erste Element aus und speichere den Inhalt des Attributs in einer Variablen
                        m_fShowHelpIndex = Convert.ToBoolean(xmlnode.Item(0).Attributes.Item(0).Value);
                    }
                    
                    // XMLElementliste, enthält alle Elemente mit Tag "ShowCreateHelpButton"
                    xmlnode = xmlDoc.GetElementsByTagName("ShowCreateHelpButton");
                    if (xmlnode.Count > 0)
                    {
                        // lies das erste Element aus und speichere den Inhalt des Attributs in einer Variablen
                        BtnCreateHelp.Visible = Convert.ToBoolean(xmlnode.Item(0).Attributes.Item(0).Value);
                    }
                    
                    // XMLElementliste, enthält alle Elemente mit Tag "DefaultHelpLanguageLCID"
                    xmlnode = xmlDoc.GetElementsByTagName("DefaultHelpLanguageLCID");
                    if (xmlnode.Count > 0)
                    {
                        // lies das erste Element aus und speichere den Inhalt des Attributs in einer Variablen
                        m_sDefaultLCID = xmlnode.Item(0).Attributes.Item(0).Value;
                    }

                    // XMLElementliste, enthält alle Elemente mit Tag "HelpIdNestingLevel"
                    xmlnode = xmlDoc.GetElementsByTagName("HelpIdNestingLevel");
                    if (xmlnode.Count > 0)
                    {
                        // lies das erste Element aus und speichere den Inhalt des Attributs in einer Variablen
                        m_nHelpFileVerschachtelungstiefe = Convert.ToInt32(xmlnode.Item(0).Attributes.Item(0).Value);
                    }
                    
                    // XMLElementliste, enthält alle Elemente mit Tag "CountDatabase"
                    xmlnode = xmlDoc.GetElementsByTagName("CountDatabase");
                    if (xmlnode.Count > 0)
                    {
                        // lies das erste Element aus und speichere den Inhalt des Attributs in einer Variablen
                        m_fCountDatabase = Convert.ToBoolean(xmlnode.Item(0).Attributes.Item(0).Value);
                    }
                    
                    // XMLElementliste, enthält alle Elemente mit Tag "CheckDatabase"
                    xmlnode = xmlDoc.GetElementsByTagName("CheckDatabase");
                    if (xmlnode.Count > 0)
                    {
                        // lies das erste Element aus und speichere den Inhalt des Attributs in einer Variablen
                        m_fCheckDatabase = Convert.ToBoolean(xmlnode.Item(0).Attributes.Item(0).Value);
                    }
                    
                    // XMLElementliste, enthält alle Elemente mit Tag "MakeXmlDump"
                    xmlnode = xmlDoc.GetElementsByTagName("MakeXmlDump");
                    if (xmlnode.Count > 0)
                    {
                        // lies das erste Element aus und speichere den Inhalt des Attributs in einer Variablen
                        m_fMakeXmlDump = Convert.ToBoolean(xmlnode.Item(0).Attributes.Item(0).Value);
                    }
                    
                    // XMLElementliste, enthält alle Elemente mit Tag "BaseName"
                    xmlnode = xmlDoc.GetElementsByTagName("BaseName");
                    if (xmlnode.Count > 0)
                    {
                        // lies das erste Element aus und speichere den Inhalt des Attributs in einer Variablen
                        m_sBaseName = System.IO.Path.GetDirectoryName(sTmp) + "\\" + Convert.ToString(xmlnode.Item(0).Attributes.Item(0).Value);
                    }
                    else
                    {
                        m_sBaseName = System.IO.Path.GetDirectoryName(sTmp) + "\\TSRTRPlugin.dll";
                    }

                }
                catch (Exception err)
                {
                    // Options read before the failing element stay in effect, and the later ones
                    // keep their defaults.
                    MessageBox.Show(err.Message, m_sConfFile, MessageBoxButtons.OK, MessageBoxIcon.Warning);
                }
            }

            // Pfad für Hilfdatei zusammensetzen          
            Localise LocaliseObj = new Localise();
            uint UIDefaultLanguageLCID = 0;

            // The language code Localise reports is tried first for the RTF help file, and
            // m_sDefaultLCID is used only when no file for that code exists.
            LocaliseObj.GetDefaultLCID(out UIDefaultLanguageLCID);

            // Example: base "dir\TSRTRPlugin.dll" and code 1031 give "dir\TSRTRPlugin_1031.rtf".
            m_sHelpFile = System.IO.Path.GetDirectoryName(m_sBaseName) + "\\" + System.IO.Path.GetFileNameWithoutExtension(m_sBaseName);
            m_sHelpFile = m_sHelpFile + "_" + (UIDefaultLanguageLCID).ToString() + ".rtf";

            // The fallback name is not checked for existence here; DisplayHelp checks it before
            // every load.
            if (File.Exists(m_sHelpFile) == false)
            {
                // Pfad für Hilfdatei zusammensetzen inkl. bev. Sprache          
                m_sHelpFile = System.IO.Path.GetDirectoryName(m_sBaseName) + "\\" + System.IO.Path.GetFileNameWithoutExtension(m_sBaseName);
                m_sHelpFile = m_sHelpFile + "_" + m_sDefaultLCID + ".rtf";
            }
            Log_Info("Konstruktor FormLkUiPlugInDialog");

            Log_Info("Function " + (new StackFrame()).GetMethod().Name + "(...) Ende");
        }

        /// <summary>
        /// 
        /// </summary>
        /// <param name="_sPath"></param>
        /// <param name="_DeviceParameters"></param>
        /// <returns></returns>
        private IDeviceParameter GetDeviceParameterFromPath(String _sPath, IDeviceParameters _DeviceParameters)
        {
            // Returns the device parameter for a UI path. A hit in the sorted cache is returned
            // directly. A miss fetches the parameter with GetObject, adds it and sorts the whole
            // list again so later binary searches still find every entry. ReadDatabase fills the
            // cache up front, so misses should be rare.
            Log_Info("Function " + (new StackFrame()).GetMethod().Name + "(...) Start::" + _sPath);
            IDeviceParameter   DeviceParameter = null;

            // ArrayList.BinarySearch returns a non-negative index on a hit and a negative
            // complement otherwise.
            int nIndex = m_alBufferDeviceParameter.BinarySearch(_sPath, new LkUiDeviceParameterCompare());

            if (nIndex >= 0)
            {
                DeviceParameter = ((LkUiDeviceParameter)m_alBufferDeviceParameter[nIndex]).m_DeviceParameter;
            }
            else
            {
                Log_Info("Add DeviceParameter to ArrayList");
                DeviceParameter = (IDeviceParameter)_DeviceParameters.GetObject(_sPath);
                LkUiDeviceParameter oLkParameter = new LkUiDeviceParameter(_sPath, DeviceParameter);
                m_alBufferDeviceParameter.Add(oLkParameter);
                // The re-sort keeps the order that BinarySearch depends on; adding an entry
                // without it would make later lookups miss entries.
                m_alBufferDeviceParameter.Sort(new LkUiDeviceParameterSort());
            }
            Log_Info("Function " + (new StackFrame()).GetMethod().Name + "(...) Ende");
            return DeviceParameter;
        }

        /// <summary>
        /// 
        /// </summary>
        /// <param name="_sPath"></param>
        /// <param name="_DeviceOjects"></param>
        /// <returns></returns>
        private IDeviceCommunicationObject GetConnectedDeviceObjectFromPath(String _sPath, IDeviceCommunicationObjects _DeviceOjects)
        {
            // Looks a communication object up only in the cache filled by ReadDatabase and never
            // adds to it. It returns null both when the path is not cached and when the object has
            // no associations, so a non-null result means a connected object.
            Log_Info("Function " + (new StackFrame()).GetMethod().Name + "(...) Start::" + _sPath);
            IDeviceCommunicationObject DeviceObject = null;
            int nIndex = m_alBufferDeviceObjects.BinarySearch(_sPath, new LkUiDeviceObjectCompare());
            if (nIndex >= 0)
            {
                DeviceObject = ((LkUiDeviceObject)m_alBufferDeviceObjects[nIndex]).m_DeviceObject;
                // Objects with no associations are treated like missing ones, so
                // ConfirmDeletingAssociatedObjects asks only about connected objects.
                if (DeviceObject.Associations.Count < 1)
                {
                    DeviceObject = null;
                }
            }
            Log_Info("Function " + (new StackFrame()).GetMethod().Name + "(...) Ende");
            return DeviceObject;
        }

        /// <summary>
        /// 
        /// </summary>
        /// <param name="_uiParameter"></param>
        /// <param name="_alHierarchie"></param>
        private void GetHierarchiePath(IUIParameter _uiParameter, ArrayList _alHierarchie)
        {
            // Recurses to the top-most parent before adding its own name, so the list ends up
            // ordered from the root down. Example: Root > Page > Param gives [Root, Page, Param].
            IUIParameter uiParameter = _uiParameter.ParentParameter;
            if (uiParameter != null)
            {
                GetHierarchiePath(uiParameter, _alHierarchie);
            }
            _alHierarchie.Add(_uiParameter.Name);
        }

        /// <summary>
        /// 
        /// </summary>
        /// <param name="_lkuiPara"></param>
        /// <param name="_nVerschachtelungtiefe"></param>
        private void SetHierchiePathToStructure(ref LkUiDeviceParameter _lkuiPara, int _nVerschachtelungtiefe)
        {
            // Fills the help fields of one cache entry from its UI parameter: its DisplayOrder,
            // its name, a hierarchy path built from at most _nVerschachtelungtiefe names from the
            // top, and the help id made from m_sHelpIdentifier, that path and the DisplayOrder.
            ArrayList    alHierarchie  = new ArrayList();
                   
            IUIParameter uiPara = _lkuiPara.m_DeviceParameter.Parameter;

            _lkuiPara.m_nDon = uiPara.DisplayOrder;
            _lkuiPara.m_sName = uiPara.Name;
            _lkuiPara.m_sHierachiePath = "";
            _lkuiPara.m_sHelpPathId = "";

            alHierarchie.Clear();
            GetHierarchiePath(uiPara, alHierarchie);
            int nVerschachtelungstiefe = 0;
            // Only the first _nVerschachtelungtiefe names are kept. Example: [Root, Page, Group,
            // Param] with depth 2 gives "\Root\Page"; with DisplayOrder 17 the help id is
            // m_sHelpIdentifier + "\Root\Page\17".
            foreach (String s in alHierarchie)
            {
                // Pfad aus maximal _nVerschachtelungtiefe Elementen erzeugen
                if (nVerschachtelungstiefe < _nVerschachtelungtiefe)
                {
                    _lkuiPara.m_sHierachiePath = _lkuiPara.m_sHierachiePath + "\\" + s;
                }
                nVerschachtelungstiefe ++;
                
            }
            _lkuiPara.m_sHelpPathId = m_sHelpIdentifier + _lkuiPara.m_sHierachiePath + "\\" + _lkuiPara.m_nDon.ToString();
        }

        /// <summary>
        /// 
        /// </summary>
        /// <param name="_sPath"></param>
        /// <returns></returns>
        private string GetHierchiePathIdFromStructure(String _sPath)
        {
            // Returns the help id for a parameter path, computing it on first use; an empty
            // m_sHelpPathId marks an entry not yet computed. A path that is not in the cache
            // yields "???".
            String sHierchiePathId = "???";
            int nIndex = m_alBufferDeviceParameter.BinarySearch(_sPath, new LkUiDeviceParameterCompare());
            if (nIndex >= 0)
            {
                LkUiDeviceParameter lkDevPara = ((LkUiDeviceParameter)m_alBufferDeviceParameter[nIndex]);
                if (String.Compare(lkDevPara.m_sHelpPathId, "", true) == 0)
                {
                    SetHierchiePathToStructure(ref lkDevPara, m_nHelpFileVerschachtelungstiefe);
                    sHierchiePathId = lkDevPara.m_sHelpPathId;
                }
                else
                {
                    sHierchiePathId = lkDevPara.m_sHelpPathId;
                }
            }
            return sHierchiePathId;
        }

        /// <summary>
        /// 
        /// </summary>
        /// <param name="_nVerschachtelungtiefe"></param>
        private void CreateHelpFileTemplate(int _nVerschachtelungtiefe)
        {
            // Lets the user pick a file, then writes one help id per distinct hierarchy path and
            // DisplayOrder. The result is a skeleton for the RTF help file that DisplayHelp
            // searches.
            ArrayList    alRtfIndex  = new ArrayList();
            
            SaveFileDialog saveFile = new SaveFileDialog();
            if (saveFile.ShowDialog() == DialogResult.OK)
            {
                Cursor OldCursor = this.Cursor;
                this.Cursor = Cursors.WaitCursor;

                // Kompletter Pfad zusammensetzen für alle DevParameter
                for (int nIndex = 0; nIndex < m_alBufferDeviceParameter.Count; nIndex ++)
                {
                    LkUiDeviceParameter lkPara = (LkUiDeviceParameter)m_alBufferDeviceParameter[nIndex];
                    SetHierchiePathToStructure(ref lkPara, _nVerschachtelungtiefe);
                    m_alBufferDeviceParameter[nIndex] = lkPara;
                }
                       
                // Sortieren nach Hierarchiepfad und DON
                ArrayList alTmp = new ArrayList(this.m_alBufferDeviceParameter);
                // A copy is sorted, because re-sorting the cache itself by hierarchy path would
                // break the order that GetDeviceParameterFromPath's binary search needs.
                alTmp.Sort(new LkUiDeviceParameterSortHierarchiePath());

                // Hilfetemplate mit sortierten unterschiedlichen Pfaden angelegen
                String sHierarchie = "";
                String sHierarchieAlt = "";

                StreamWriter sw = new StreamWriter(saveFile.FileName);
                foreach (LkUiDeviceParameter lkPara in alTmp)
                {
                    sHierarchie = lkPara.m_sHierachiePath + "\\" + lkPara.m_nDon.ToString();
                    // Only the previous line is compared, case-insensitively, so duplicates are
                    // dropped only when the sort puts equal paths next to each other.
                    if (String.Compare(sHierarchie, sHierarchieAlt, true) != 0)
                    {
                        sw.WriteLine(lkPara.m_sHelpPathId);
                        sHierarchieAlt = sHierarchie;
                    }
                }
                sw.Close();
                this.Cursor = OldCursor;
            }
        }

        /// <summary>
        /// 
        /// </summary>
        /// <param name="_UIStartPara"></param>
        /// <param name="_startNode"></param>
        /// <param name="_UIParams"></param>
        /// <param name="_nAnzEbenen"></param>
        /// <returns></returns>
        private bool BuildTree(IUIParameter _UIStartPara, TreeNode _startNode, UIParameters _UIParams, int _nAnzEbenen)
        {
            // Adds child tree nodes under _startNode for the page parameters below _UIStartPara,
            // going _nAnzEbenen levels deep. A node reached with no levels left and not yet
            // examined gets a dummy child instead, which gives it an expand button;
            // treeViewParameter_BeforeExpand later replaces that dummy with the real children.
            Log_Info("Function " + (new StackFrame()).GetMethod().Name + "(...) Start");
            // An already examined node is not stopped here even with no levels left, and building
            // continues below it.
            if (_nAnzEbenen <= 0)
            {
                if (((LkUiTagDataNode)_startNode.Tag)._fExamined == false)
                {
                    _startNode.Nodes.Add(LkUiKonstanten.sDummyName);
                    Log_Info("Function " + (new StackFrame()).GetMethod().Name + "(...) Ende");
                    return true;
                }
            }

            Cursor    OldCursor = this.Cursor;
            this.Cursor    = Cursors.WaitCursor;
    
            TreeNode    node = null;
            ArrayList alList = new ArrayList();

            IApplicationProgram theProg = _theDevice.ApplicationProgram;
            UIParameters oUIParams = theProg.UIParameters;
            IDeviceParameters devParams = _theDevice.DeviceParameters;

            // The node is marked examined before its children are built, so re-entering through a
            // non-page child does not add a dummy under it.
            LkUiTagDataNode lkUiDataNode = (LkUiTagDataNode)_startNode.Tag;
            lkUiDataNode._fExamined = true;
            _startNode.Tag = lkUiDataNode;

            alList.Clear();

            Log_Info("Parameter: Name: " + _UIStartPara.Name + ", Anzahl DependentParameters: " + Convert.ToString(_UIStartPara.DependentParameters.Count));

            foreach (IUIParameter uiPara in _UIStartPara.DependentParameters)
            {
                Log_Info("Bearbeite Parameter, Name: " + uiPara.Name + " DON: " + Convert.ToString(uiPara.DisplayOrder));
                alList.Add(uiPara);
            }

            // Dependents are copied into a list so they can be sorted with LkIUiParameterSortLess
            // before nodes are added; the tree shows them in that order.
            alList.Sort(new LkIUiParameterSortLess());

            int                 nImageIndex = 0;
            IDeviceParameter    devPara = null;

            Log_Info("Anzahl Knoten in Liste: " + Convert.ToString(alList.Count));
            int nCount = 0;
            foreach (IUIParameter uiPara in alList)
            {
                nCount ++;
                Log_Info("Bearbeite Liste, Position: " + Convert.ToString(nCount));
                Log_Info("Knoten in Liste Name: " + uiPara.Name + " DON: " + Convert.ToString(uiPara.DisplayOrder));

                // The path is taken relative to the program's UIParameters to find the device
                // parameter, while the node tag stores the path relative to _UIParams.
                String uiParaPathStr = uiPara.get_Path(oUIParams);

                devPara = GetDeviceParameterFromPath(uiParaPathStr, devParams);
                
                // Parameters whose device parameter is hidden are skipped together with everything
                // below them.
                if(devPara.Visible == true)
                {
                    if (uiPara.IsPageParameter  == true)
                    {
                        Log_Info("Knoten in Baum ausgeben Name: " + uiPara.Name + " DON: " + Convert.ToString(uiPara.DisplayOrder));
                        node = new TreeNode(uiPara.Description);
                        node.Tag = new LkUiTagDataNode(false, uiPara.UniqueNumber, uiPara.get_Path(_UIParams),uiPara.Name ,uiPara.Description); 
 
                        // The image index comes from the page's DefaultValue, and values above
                        // nMaxImageIndex fall back to 0. With a DBNull default, nImageIndex keeps
                        // the value from the previous sibling in this loop, or 0 for the first.
                        if (uiPara.DefaultValue.Equals(System.DBNull.Value) == false)
                        {
                            nImageIndex = Convert.ToInt32(uiPara.DefaultValue);
                            if (nImageIndex > nMaxImageIndex)
                            {
                                nImageIndex = 0;
                            }
                        }
                        else
                        {
                            // Msg schreiben, das DefaultImage verwendet wird 
                            String sMsg = "No ImageIndex defined. Assuming 0.\r\n\r\n" +
                                          "ParameterName: " + uiPara.Name + "\r\n\r\n" +
                                          "ParameterType: " + uiPara.ParameterType;
                            Log_Warning(sMsg);
                            MessageBox.Show(sMsg, "Reading database", MessageBoxButtons.OK, MessageBoxIcon.Warning);
                        }

                        node.ImageIndex = nImageIndex;
                        node.SelectedImageIndex = nImageIndex;

                        _startNode.Nodes.Add(node);
                        // Page parameters become nodes and the recursion continues below the new
                        // node.
                        BuildTree(uiPara, node, _UIParams, _nAnzEbenen - 1);
                    }
                    else
                    {
                        // A non-page parameter adds no node: its page descendants attach to
                        // _startNode. Because _startNode is already examined, the early return
                        // does not stop this path even at zero levels.
                        BuildTree(uiPara, _startNode, _UIParams, _nAnzEbenen - 1);
                    }
                    if (_startNode != null)
                    {
                        // Expands the parent once per visible child; repeat calls have no further
                        // effect.
                        _startNode.Expand();
                    }
                }
            }
            this.Cursor = OldCursor;
            Log_Info("Function " + (new StackFrame()).GetMethod().Name + "(...) Ende");
            return true;
        }

        /// <summary>
        /// 
        /// </summary>
        /// <returns></returns>
        public bool ReadDatabase()
        {
            // Loads everything the dialog needs from the device, in a fixed order. It caches
            // device parameters, optionally checks or dumps the database, caches communication
            // objects and reads the plugin settings page. It may apply the text config through
            // InitPlugin, and finally builds the root node and its first level. The caches must be
            // filled before the settings page is read, because GetDeviceParameterFromPath serves
            // that page.
            Log_Info("Function " + (new StackFrame()).GetMethod().Name + "(...) Start");

            IApplicationProgram theProg;
            RefUIParameters oRefUIParams;
            UIParameters oUIParams;
            int nCountNodes = 0;

            IUIParameter uiMainPara = null;

            theProg = _theDevice.ApplicationProgram;
            oRefUIParams = theProg.TopLevelParameters;
            oUIParams = theProg.UIParameters;

            // Each step advances the splash progress bar by the same nStepProgress.
            formStart.IncrementProgressBarStart(LkUiKonstanten.nStepProgress);

            //**************************************************************************
            // alle DevParameter ermitteln und puffern
            //**************************************************************************
            Log_Info("Alle DeviceParameter cachen Start");
            IDeviceParameters devParams = _theDevice.DeviceParameters;
            IDeviceParameter devPara = null;

            int nCntDevPara = devParams.Count;
            Log_Info(@"DeviceParameters.Count: " + nCntDevPara);

            m_alBufferDeviceParameter.Clear();
            // Items are fetched by 1-based position, boxed into an object because get__Item takes
            // one; null items are skipped. Example: Count 3 fetches positions 1, 2 and 3.
            for (int nIndex = 1; nIndex <= nCntDevPara; nIndex++)
            {
                Object nIdx = nIndex;
                devPara = (IDeviceParameter)devParams.get__Item(nIdx);
                if (devPara != null)
                {                 
                    String sPath = devPara.get_Path(devParams);
                    m_alBufferDeviceParameter.Add(new LkUiDeviceParameter(sPath, devPara));
                }
            }
            // A single sort after filling keeps the cache ready for binary search without the
            // per-miss sort in GetDeviceParameterFromPath.
            m_alBufferDeviceParameter.Sort(new LkUiDeviceParameterSort());
            Log_Info(@"DeviceParameter gefunden: " + m_alBufferDeviceParameter.Count);
            Log_Info("Alle DeviceParameter cachen Ende");

            // The check counts every UI parameter and, when m_fCheckDatabase is also set, tries to
            // fetch a device parameter for each path. Lookups that throw are logged with
            // DisplayOrder, path and name.
            if (m_fCountDatabase == true)
            {
                //**************************************************************************
                // Alle DB-Nodes einmal durchzählen, zwecks Kontrolle der Datenbank
                //**************************************************************************
                int    nCountDbNodesVis = 0;
                int    nCountDbNodesNotFound = 0;
                Log_Info("Alle UIParameter prüfen Start");
                Log_Info(@"UIParams.Count: " + oUIParams.Count);
                foreach (IUIParameter uiCountPara in oUIParams)
                {
                    nCountNodes ++;
                    if(m_fCheckDatabase == true)
                    {
                        try
                        {
                            devPara = (IDeviceParameter)devParams.GetObject(uiCountPara.get_Path(oUIParams));
                        }
                        catch (System.Exception)
                        {
                            nCountDbNodesNotFound ++;
                            Log_Info(uiCountPara.DisplayOrder + "," + uiCountPara.get_Path(oUIParams) + "," + uiCountPara.Name + ", nicht gefunden");
                        }
                    } 
                }
                if (nCountDbNodesNotFound > 0)
                {
                    Log_Info(@"Nicht gefundene DeviceParameter: " + nCountDbNodesNotFound);
                }

                Log_Info(@"UIParams gefunden: " + nCountNodes);
                Log_Info("Alle UIParameter prüfen Ende");
                //**************************************************************************
                if (nCountNodes != nCntDevPara)
                {
                    // A count mismatch between UI parameters and device parameters is reported,
                    // but loading continues.
                    Log_Info("Anzahl UIParameter != Anzahl DeviceParameter");
                    String sMsg = "Number of Database and Device Parameters is different\r\n\r\n" +
                                  "Check Your .vd4 file!\r\n\r\n" +
                                  "Database Parameters: " + nCountNodes + "\r\n\r\n" +
                                  "Device Parameters: " + nCntDevPara;
                    MessageBox.Show(sMsg, "Error", MessageBoxButtons.OK, MessageBoxIcon.Error);
                }


            }
            else
            {
                Log_Info(@"UIParams.Count: Nicht gezählt");
            }

            //**************************************************************************
            // XML-Dump erzeugen
            //**************************************************************************
            if (m_fMakeXmlDump == true)
            {
                // Writes an XML fragment into the log with the shape InitPlugin reads: an RCD_FD
                // root, an App element named after device type and version, and one element per
                // text default carrying path and value attributes.
                String sParamName = "";
                String sNode1 = "";
                String sNode2 = "";
                String sNode3 = "";
                String sNode4 = "";
                String sNode5 = "";
                String sNode6 = "";

                String sAppType = "App" + Convert.ToString(theProg.DeviceType) + "_" + Convert.ToString(theProg.Version);
                // Spaces become underscores so the name is a legal XML element name; InitPlugin
                // builds the same name the same way, so the two must stay in step.
                sAppType = sAppType.Replace(" ", "_");
                String sAppTagOpn = "  <" + sAppType + ">";
                String sAppTagCls = "  </" + sAppType + ">";

                Log_Info("");
                Log_Info("  *** XML-DUMP ***  ");
                Log_Info("<?xml version=\"1.0\" encoding=\"utf-8\"?>");
                Log_Info("<RCD_FD>");
                Log_Info(sAppTagOpn);


                foreach (IUIParameter uiCountPara in oUIParams)
                {
                    // Only parameters of type Type_Zeilentext or Type_Infotext with a non-empty
                    // default are dumped; Convert.ToString of DBNull gives an empty string, so
                    // missing defaults are excluded too.
                    bool fFoundDefValue = false;
                    // Textzeile im DFD ?
                    if (uiCountPara.ParameterType.Name == "Type_Zeilentext")
                    {
                        if (Convert.ToString(uiCountPara.DefaultValue) != "")
                        {
                            fFoundDefValue = true;
                        }
                    }
                    if (uiCountPara.ParameterType.Name == "Type_Infotext")
                    {
                        if (Convert.ToString(uiCountPara.DefaultValue) != "")
                        {
                            fFoundDefValue = true;
                        }
                    }                    
                    if(fFoundDefValue == true)
                    {
                        // übergeordnete Knoten (bis zu sechs Ebenen), Namen des Vorgängers verwerfen
                        sNode1 = sNode2 = sNode3 = sNode4 = sNode5 = sNode6 = "";
                        // Walks up to six ancestors; sNode1 is the direct parent and sNode6 the
                        // furthest.
                        IUIParameter uiParaP4 = uiCountPara.ParentParameter;
                        if (uiParaP4 != null)
                        {
                            sNode1 = uiParaP4.Name;
                            IUIParameter uiParaP3 = uiParaP4.ParentParameter;
                            if (uiParaP3 != null)
                            {
                                sNode2 = uiParaP3.Name;
                                IUIParameter uiParaP2 = uiParaP3.ParentParameter;
                                if (uiParaP2 != null)
                                {
                                    sNode3 = uiParaP2.Name;
                                    IUIParameter uiParaP1 = uiParaP2.ParentParameter;
                                    if (uiParaP1 != null)
                                    {
                                        sNode4 = uiParaP1.Name;
                                        IUIParameter uiParaP0 = uiParaP1.ParentParameter;
                                        if (uiParaP0 != null)
                                        {
                                            sNode5 = uiParaP0.Name;
                                            IUIParameter uiParaPTop = uiParaP0.ParentParameter;
                                            if (uiParaPTop != null)
                                            {
                                                sNode6 = uiParaPTop.Name;
                                            }
                                        }
                                    }
                                }
                            }
                        }

                        // The element name joins the ancestor names from the outermost down, with
                        // spaces, dots, commas, hyphens and slashes removed. Example: parents
                        // "Page 1" then "Line-2" give "Page1Line2", written as <sPage1Line2
                        // path="..." value="..." />.
                        sParamName = sNode6 + sNode5 + sNode4 + sNode3 + sNode2 + sNode1;
                        sParamName = sParamName.Replace(" ", "");
                        sParamName = sParamName.Replace(".", "");
                        sParamName = sParamName.Replace(",", "");
                        sParamName = sParamName.Replace("-", "");
                        sParamName = sParamName.Replace("/", "");
                        String s = "    <s" + sParamName + 
                                   " path=\"" + uiCountPara.get_Path(oUIParams) +
                                   "\" value=\"" + Convert.ToString(uiCountPara.DefaultValue) +
                                   "\" />";
                        Log_Info(s);
                    }
                } 
                
                Log_Info(sAppTagCls);
                Log_Info("</RCD_FD>");
                Log_Info("");


            }

            //**************************************************************************
            // alle DevCommunicationObjects ermitteln und puffern
            //**************************************************************************
            formStart.IncrementProgressBarStart(LkUiKonstanten.nStepProgress);
            // Communication objects are cached by path and sorted once, for lookups from
            // GetConnectedDeviceObjectFromPath.
            Log_Info("Alle DeviceObjekte cachen Start");
            IDeviceCommunicationObjects oDeviceOjects = _theDevice.DeviceCommunicationObjects;
            int nCntDevOjects = oDeviceOjects.Count;
            m_alBufferDeviceObjects.Clear();
            for (int nIndex = 1; nIndex <= nCntDevOjects; nIndex++)
            {
                Object nIdx = nIndex;
                IDeviceCommunicationObject oDeviceOject = (IDeviceCommunicationObject)oDeviceOjects.get__Item(nIdx);
                if (oDeviceOject != null)
                {                 
                    String sPath = oDeviceOject.get_Path(oDeviceOjects);
                    m_alBufferDeviceObjects.Add(new LkUiDeviceObject(sPath, oDeviceOject));
                }
            }
            m_alBufferDeviceObjects.Sort(new LkUiDeviceObjectSort());
            Log_Info(@"DeviceObjekte gefunden: " + m_alBufferDeviceObjects.Count);
            Log_Info("Alle DeviceObjekte cachen Ende");

            formStart.IncrementProgressBarStart(LkUiKonstanten.nStepProgress);
            devParams = _theDevice.DeviceParameters;

            //**************************************************************************
            // Einstellungen des Plugins aus den Parametern der Seite mit DON 10 lesen
            //**************************************************************************
            String sParaPath = "";
            String sTextNoParameter1 = "";
            String sTextNoParameter2 = "";
            String sTextMsgAssocWarn1 = "";
            String sTextMsgAssocWarn2 = "";
            String sTextMsgAssocWarn3 = "";
            String sTextMsgAssocWarn4 = "";
            String sTextMsgResetWarn1 = "";
            String sTextMsgResetWarn2 = "";
            String sTextMsgResetWarn3 = "";
            String sTextMsgResetWarn4 = "";
            String sTextMsgResetWarn5 = "";
            String sTextMsgResetWarn6 = "";
            bool fTextNoParameter1 = false;
            bool fTextNoParameter2 = false;
            bool fTextMsgAssocWarn1 = false;
            bool fTextMsgAssocWarn2 = false;
            bool fTextMsgAssocWarn3 = false;
            bool fTextMsgAssocWarn4 = false;
            bool fTextMsgResetWarn1 = false;
            bool fTextMsgResetWarn2 = false;
            bool fTextMsgResetWarn3 = false;
            bool fTextMsgResetWarn4 = false;
            bool fTextMsgResetWarn5 = false;
            bool fTextMsgResetWarn6 = false;
            // Searches the top-level page parameters for the settings page whose DisplayOrder is
            // nDONPluginParaNode; the break at its end stops the search after the first match.
            foreach (IUIParameter uiCountPara in oRefUIParams)
            {
                if (uiCountPara.IsPageParameter == true)
                {
                    if (uiCountPara.DisplayOrder == LkUiKonstanten.nDONPluginParaNode)
                    {
                        uiMainPara = uiCountPara;
                        foreach (IUIParameter UIPara in uiCountPara.DependentParameters)
                        {
                            sParaPath = UIPara.get_Path(oUIParams);
                            devPara = GetDeviceParameterFromPath(sParaPath, devParams);

                            // Each dependent is picked out by its DisplayOrder. Sizes, ratios and
                            // flags come from the device parameter's current value, while texts
                            // come from the UI parameter's Description.
                            switch (UIPara.DisplayOrder)
                            {
                                case LkUiKonstanten.nDONWindowWidth: // WindowWidth
                                    lkUiPluginParameter.nWindowWidth = Convert.ToInt32(devPara.Value);
                                    break;
                                case LkUiKonstanten.nDONWindowHeight: // WindowHeight
                                    lkUiPluginParameter.nWindowHeight = Convert.ToInt32(devPara.Value);
                                    break;                                    
                                case LkUiKonstanten.nDONTreeRatio: // TreeRatio
                                    lkUiPluginParameter.nTreeRatio = Convert.ToInt32(devPara.Value);
                                    break;
                                case LkUiKonstanten.nDONParameterRatio: // ParameterRatio
                                    lkUiPluginParameter.nParameterRatio = Convert.ToInt32(devPara.Value);
                                    break;
                                case LkUiKonstanten.nDONParaNameRatio: // ParaNameRatio
                                    lkUiPluginParameter.nParaNameRatio = Convert.ToInt32(devPara.Value);
                                    break;
                                case LkUiKonstanten.nDONResizeParaColumns: // ResizeParaColumns
                                    // Flag settings accept only 0 and 1; any other value is
                                    // logged, shown and replaced by a fixed fallback.
                                    int nResizeParaColumns = Convert.ToInt32(devPara.Value); 
                                    switch (nResizeParaColumns)
                                    {
                                        case 0: // false
                                            lkUiPluginParameter.fResizeParaColumns = false;
                                            break;
                                        case 1:  // true
                                            lkUiPluginParameter.fResizeParaColumns = true;
                                            break;
                                        default:
                                            String sMsg2 = "Invalid Parameter Value for ResizeParaColumns, assuming true";
                                            Log_Warning(sMsg2);
                                            MessageBox.Show(sMsg2, "Reading Database", MessageBoxButtons.OK, MessageBoxIcon.Warning);
                                            lkUiPluginParameter.fResizeParaColumns = true;
                                            break;
                                    }
                                    break;
                                case LkUiKonstanten.nDONMinNameColumnWidth: // MinNameColumnWidth
                                    lkUiPluginParameter.nMinNameColumnWidth = Convert.ToInt32(devPara.Value);
                                    break;
                                case LkUiKonstanten.nDONMinValueColumnWidth: // MinValueColumnWidth
                                    lkUiPluginParameter.nMinValueColumnWidth = Convert.ToInt32(devPara.Value);
                                    break;
                                case LkUiKonstanten.nDONWindowSizable: // WindowSizable
                                    int nWindowSizable = Convert.ToInt32(devPara.Value);
                                    switch (nWindowSizable)
                                    {
                                        case 0: // false
                                            lkUiPluginParameter.fWindowSizable = false;
                                            break;
                                        case 1:  // true
                                            lkUiPluginParameter.fWindowSizable = true;
                                            break;
                                        default:
                                            String sMsg2 = "Invalid Parameter Value for WindowSizable, assuming false";
                                            Log_Warning(sMsg2);
                                            MessageBox.Show(sMsg2, "Reading Database", MessageBoxButtons.OK, MessageBoxIcon.Warning);
                                            lkUiPluginParameter.fWindowSizable = false;
                                            break;
                                    }
                                    break;       
                                case LkUiKonstanten.nDONTreeViewSizable: // TreeViewSizable
                                    int nTreeViewSizable = Convert.ToInt32(devPara.Value);
                                    switch (nTreeViewSizable)
                                    {
                                        case 0: // false
                                            lkUiPluginParameter.fTreeViewSizable = false;
                                            break;
                                        case 1:  // true
                                            lkUiPluginParameter.fTreeViewSizable = true;
                                            break;
                                        default:
                                            String sMsg2 = "Invalid Parameter Value for TreeViewSizable, assuming true";
                                            Log_Warning(sMsg2);
                                            MessageBox.Show(sMsg2, "Reading Database", MessageBoxButtons.OK, MessageBoxIcon.Warning);
                                            lkUiPluginParameter.fTreeViewSizable = false;
                                            break;
                                    }
                                    break;       
                                case LkUiKonstanten.nDONTextNoParameter1: // NoParameterSelectText1
                                    sTextNoParameter1 = Convert.ToString(UIPara.Description);
                                    fTextNoParameter1 = true;
                                    break;
                                case LkUiKonstanten.nDONTextNoParameter2: // NoParameterSelectText2
                                    sTextNoParameter2 = Convert.ToString(UIPara.Description);
                                    fTextNoParameter2 = true;
                                    break;
                                case LkUiKonstanten.nDonTextCapAssocWarn: // Msg1Caption
                                    lkUiPluginParameter.sCapAssocWarn = Convert.ToString(UIPara.Description);
                                    break;
                                case LkUiKonstanten.nDonTextMsgAssocWarn1: // Msg1Text1
                                    sTextMsgAssocWarn1 = Convert.ToString(UIPara.Description);
                                    fTextMsgAssocWarn1 = true;
                                    break;
                                case LkUiKonstanten.nDonTextMsgAssocWarn2: // Msg1Text2
                                    sTextMsgAssocWarn2 = Convert.ToString(UIPara.Description);
                                    fTextMsgAssocWarn2 = true;
                                    break;                                        
                                case LkUiKonstanten.nDonTextMsgAssocWarn3: // ShowMsg1Text3
                                    sTextMsgAssocWarn3 = Convert.ToString(UIPara.Description);
                                    fTextMsgAssocWarn3 = true;
                                    break;
                                case LkUiKonstanten.nDonTextMsgAssocWarn4: // ResetMsg1Text4
                                    sTextMsgAssocWarn4 = Convert.ToString(UIPara.Description);
                                    fTextMsgAssocWarn4 = true;
                                    break;
                                case LkUiKonstanten.nDonTextCapResetWarn: // Msg2Caption
                                    lkUiPluginParameter.sCapResetWarn = Convert.ToString(UIPara.Description);
                                    break;
                                case LkUiKonstanten.nDonTextMsgResetWarn1: // Msg2Text1
                                    sTextMsgResetWarn1 = Convert.ToString(UIPara.Description);
                                    fTextMsgResetWarn1 = true;
                                    break;
                                case LkUiKonstanten.nDonTextMsgResetWarn2: // Msg2Text2
                                    sTextMsgResetWarn2 = Convert.ToString(UIPara.Description);
                                    fTextMsgResetWarn2 = true;
                                    break;                                        
                                case LkUiKonstanten.nDonTextMsgResetWarn3: // Msg2Text3
                                    sTextMsgResetWarn3 = Convert.ToString(UIPara.Description);
                                    fTextMsgResetWarn3 = true;
                                    break;
                                case LkUiKonstanten.nDonTextMsgResetWarn4: // Msg2Text4
                                    sTextMsgResetWarn4 = Convert.ToString(UIPara.Description);
                                    fTextMsgResetWarn4 = true;
                                    break;                                        
                                case LkUiKonstanten.nDonTextMsgResetWarn5: // ShowMsg2Text5
                                    sTextMsgResetWarn5 = Convert.ToString(UIPara.Description);
                                    fTextMsgResetWarn5 = true;
                                    break;
                                case LkUiKonstanten.nDonTextMsgResetWarn6: // ResetMsg2Text6
                                    sTextMsgResetWarn6 = Convert.ToString(UIPara.Description);
                                    fTextMsgResetWarn6 = true;
                                    break;
                                case LkUiKonstanten.nDonTextBtnOK: // ButtonTextOK
                                    lkUiPluginParameter.sBtnOK = Convert.ToString(UIPara.Description);
                                    break;
                                case LkUiKonstanten.nDonTextBtnCancel: // ButtonTextCancel
                                    lkUiPluginParameter.sBtnCancel = Convert.ToString(UIPara.Description);
                                    break;
                                case LkUiKonstanten.nDonTextBtnReset: // ButtonTextReset
                                    lkUiPluginParameter.sBtnReset = Convert.ToString(UIPara.Description);
                                    break;
                                case LkUiKonstanten.nDonTextBtnHelp: // ButtonTextHelp
                                    lkUiPluginParameter.sBtnHelp = Convert.ToString(UIPara.Description);
                                    break;
                                case LkUiKonstanten.nDonTextInvalidValue: // MessageInvalidValue
                                    lkUiPluginParameter.sMsgInvalidValue = Convert.ToString(UIPara.Description);
                                    break;
                                case LkUiKonstanten.nDonPlugInInit: // PlugInInit
                                    // When the flag is 1 it is stored and the device parameter is
                                    // set back to 0 at once, so the text-config import below runs
                                    // only on this load.
                                    int nPlugInInit = Convert.ToInt32(devPara.Value); 
                                    switch (nPlugInInit)
                                    {
                                        case 0: // false
                                            lkUiPluginParameter.fPlugInInit = false;
                                            break;
                                        case 1:  // true
                                            lkUiPluginParameter.fPlugInInit = true;
                                            devPara.Value = 0;
                                            break;
                                        default:
                                            String sMsg2 = "Invalid Parameter Value for PlugInInit, assuming false";
                                            Log_Warning(sMsg2);
                                            MessageBox.Show(sMsg2, "Reading Database", MessageBoxButtons.OK, MessageBoxIcon.Warning);
                                            lkUiPluginParameter.fPlugInInit = false;
                                            break;
                                    }
                                    break;       
                            }
                        }
                        // Leaves the top-level loop once the settings page has been handled.
                        break;
                    }
                }
            }
            // Split texts are joined with single spaces, and only when every part was found.
            // Example: "Select a" and "page" give "Select a page". If any part is missing, the
            // earlier text in lkUiPluginParameter stays.
            if (fTextNoParameter1 == true && fTextNoParameter2 == true)
            {
                lkUiPluginParameter.sNoParameter = sTextNoParameter1 + " " + sTextNoParameter2;
            }
            if (fTextMsgAssocWarn1 == true && fTextMsgAssocWarn2 == true && fTextMsgAssocWarn3 == true && fTextMsgAssocWarn4 == true)
            {
                lkUiPluginParameter.sMsgAssocWarn = sTextMsgAssocWarn1 + " " + sTextMsgAssocWarn2 + " " + sTextMsgAssocWarn3 + " " + sTextMsgAssocWarn4;
            }
            if (fTextMsgResetWarn1 == true && fTextMsgResetWarn2 == true && fTextMsgResetWarn3 == true &&  fTextMsgResetWarn4 == true && fTextMsgResetWarn5 == true && fTextMsgResetWarn6 == true)
            {
                lkUiPluginParameter.sMsgResetWarn = sTextMsgResetWarn1 + " " + sTextMsgResetWarn2 + " " + sTextMsgResetWarn3 + " " + sTextMsgResetWarn4 + " " + sTextMsgResetWarn5 + " " + sTextMsgResetWarn6;
            }



            // The import is skipped while the XML dump is enabled, and the flag is cleared
            // afterwards.
            if (lkUiPluginParameter.fPlugInInit == true && m_fMakeXmlDump == false)
            {
                InitPlugin();
                lkUiPluginParameter.fPlugInInit = false;
            }



            // Must be set before BuildTree, which checks image indexes against it.
            nMaxImageIndex = imageListNodes.Images.Count - 1;

            formStart.IncrementProgressBarStart(LkUiKonstanten.nStepProgress);

            int nImageIndex = 0;
            foreach (IUIParameter uiTop in oRefUIParams)
            {
                if (uiTop.IsPageParameter == true)
                {
                    // Only the first top-level page whose DisplayOrder is nDONRootNode becomes the
                    // root; its text joins the device's address text, description and name.
                    if (uiTop.DisplayOrder == LkUiKonstanten.nDONRootNode)
                    {
                        m_UIRootPara = uiTop;
                        Log_Info("Rootknoten gefunden Name: " + uiTop.Name + " DON: " + Convert.ToString(uiTop.DisplayOrder));
                        m_rootNode = new TreeNode(_theDevice.IndividualAddressText + " " + _theDevice.Description + " " + _theDevice.Name);
                        m_rootNode.Tag = new LkUiTagDataNode(false, uiTop.UniqueNumber, uiTop.get_Path(oUIParams),uiTop.Name ,uiTop.Description);

                        // The root's image index also comes from DefaultValue and falls back to 0
                        // when it exceeds the image list.
                        nImageIndex = Convert.ToInt32(uiTop.DefaultValue);
                        if (nImageIndex > nMaxImageIndex)
                        {
                            nImageIndex = 0;
                        }
                            
                        m_rootNode.ImageIndex = nImageIndex;
                        m_rootNode.SelectedImageIndex = nImageIndex;
                        treeViewParameter.Nodes.Add(m_rootNode);
                        nCountNodes ++;
                        formStart.IncrementProgressBarStart(LkUiKonstanten.nStepProgress);
                        // Builds one level. Each child page gets a dummy node, so deeper levels
                        // load only when expanded.
                        BuildTree(uiTop, m_rootNode, oUIParams, 1);
                        if (m_rootNode != null)
                        {
                            m_rootNode.Expand();
                            // Selecting the root raises AfterSelect, which builds the root page's
                            // table.
                            treeViewParameter.SelectedNode = m_rootNode;
                        }
                        break;
                    }
                }
            }

            sDeviceName = _theDevice.Name;

            Log_Info("Function " + (new StackFrame()).GetMethod().Name + "(...) Ende");

            return true;
        }

        /// <summary>
        /// 
        /// </summary>
        /// <param name="theDevice"></param>
        /// <returns></returns>
        public DialogResult StartForThisDevice(IDevice theDevice)
        {
            // Entry point for showing the editor for one device. It stores the device and resets
            // the per-start flags, then shows the splash while ReadDatabase runs. It sizes and
            // labels the dialog from the loaded settings and returns the modal result.
            Log_Info("Function " + (new StackFrame()).GetMethod().Name + "(...) Start");
            _theDevice = theDevice;

            // A new start allows the picture box DPI correction once more and marks that no table
            // has been shown yet.
            m_fPicBoxWorkaround = true;
            m_fTableBefore = false;

            // Benutzungszeitraumüberprüfung
            bool fTimeLimit = false;
            if (fTimeLimit == true)
            {
                Log_Info("Benutzungszeitraumüberprüfung aktiv");

                // Überprüfen des Zeitraumes
                DateTime jetzt = DateTime.Now;
                DateTime ablaufzeit = new DateTime(2008, 12, 12, 23, 59, 59);  // yyyy, mm, dd, hh, mm, ss

                Log_Info("Jetztzeit:  " + jetzt.ToString("dd.MM.yyyy, HH:mm:ss.fff "));
                Log_Info("Ablaufzeit: " + ablaufzeit.ToString("dd.MM.yyyy, HH:mm:ss.fff "));

                TimeSpan diffTime = ablaufzeit - jetzt;

                long lDiffTag = (long)Math.Floor(diffTime.TotalDays);

                if (jetzt > ablaufzeit)
                {
                    MessageBox.Show("Der Benutzungszeitraum der Software\r\n" +
                                           "ist vor " + Math.Abs(lDiffTag) + " Tagen, am " +
                                           ablaufzeit.ToString("dd.MM.yyyy") + " abgelaufen", "TS RTR Plugin",
                                           MessageBoxButtons.OK, MessageBoxIcon.Warning);

                    Log_Info("Function " + (new StackFrame()).GetMethod().Name + "(...) Ende wegen Benutzungszeitraumüberschreitung");

                    // Log schreiben
                    Debug.Flush();
                    Trace.Flush();

                    return DialogResult.OK;
                }
                else
                {
                    MessageBox.Show("Der Benutzungszeitraum der Software\r\n" +
                                            "endet in " + lDiffTag + " Tagen, am " +
                                            ablaufzeit.ToString("dd.MM.yyyy") + "", "TS RTR Plugin",
                                            MessageBoxButtons.OK, MessageBoxIcon.Information);

                    Log_Info("Der Benutzungszeitraum der Software endet in " + lDiffTag + " Tagen, am " +
                                            ablaufzeit.ToString("dd.MM.yyyy"));
                }
            }

            //FormStart einblenden
            formStart.SetProgressBarStart(0);
            // Refresh paints the splash at once, before the long synchronous ReadDatabase keeps
            // the UI thread busy.
            formStart.Show();
            formStart.Refresh();

            if (this.ReadDatabase() == true)
            {
                formStart.IncrementProgressBarStart(LkUiKonstanten.nStepProgress);

                // Aussehen des Dialoges gemäß Einstellung einrichten
                this.Text = formStart.m_sVersion;

                this.Height = lkUiPluginParameter.nWindowHeight;
                this.Width = lkUiPluginParameter.nWindowWidth;
                if (lkUiPluginParameter.fWindowSizable == true)
                {
                    this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.Sizable;
                }
                else
                {
                    this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedSingle;
                }

                // Ratios are percentages of the window size, computed in float so nothing is
                // truncated before rounding. Example: width 800 and nTreeRatio 30 give a tree
                // panel 240 wide.
                panelTree.Width = Convert.ToInt32(this.Width * (lkUiPluginParameter.nTreeRatio / 100f));
                // The parameter area gets nParameterRatio percent of the height and the help panel
                // gets the rest. Example: height 600 and ratio 70 give a help panel 180 high.
                panelHelp.Height = Convert.ToInt32(this.Height * ((100f - lkUiPluginParameter.nParameterRatio) / 100f));
                
                panelNames.Width = lkUiPluginParameter.nMinNameColumnWidth;

                // The values column fills the space the names column leaves, but is never narrower
                // than nMinValueColumnWidth. Example: 532 - 200 = 332, or 150 if the minimum is
                // 150 and the difference smaller.
                panelValues.Width = Math.Max(panelParameters.Width - panelNames.Width, lkUiPluginParameter.nMinValueColumnWidth);


                panelValues.Location = new Point(panelNames.Width, 0);

                if (lkUiPluginParameter.fTreeViewSizable == true)
                {
                    splitterTree.Enabled = true;
                }
                else
                {
                    splitterTree.Enabled = false;
                }

                // Buttontexte gemäß Einstellungen einrichten
                labelNoParameter.Text  = lkUiPluginParameter.sNoParameter;
                buttonOK.Text = lkUiPluginParameter.sBtnOK;
                buttonCancel.Text = lkUiPluginParameter.sBtnCancel;
                buttonStandard.Text = lkUiPluginParameter.sBtnReset;
                buttonHelp.Text = lkUiPluginParameter.sBtnHelp;
                

            }
            else
            {
                this.Text = "Error reading Database";
            }

            // FormStart ausblenden
            formStart.Hide();
            // The splash is hidden and reset before the modal dialog appears.
            formStart.SetProgressBarStart(0);

            // Dialog anzeigen
            DialogResult iRetVal = ShowDialog();


            // iRetVal is OK or Cancel, from the buttons whose DialogResult property closes the
            // modal form; the designer turns the control box off.
            Log_Info("ReturnValue: " + iRetVal.ToString());

            Log_Info("Function " + (new StackFrame()).GetMethod().Name + "(...) Ende");
            return iRetVal;
        }

        /// <summary>
        /// Die verwendeten Ressourcen bereinigen.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            // Disposes the designer's component container, which owns imageListNodes.
            if (disposing)
            {
                if (components != null)
                {
                    components.Dispose();
                }
            }
            base.Dispose(disposing);
        }

		#region Vom Windows Form-Designer generierter Code
		/// <summary>
		/// Erforderliche Methode für die Designerunterstützung. 
		/// Der Inhalt der Methode darf nicht mit dem Code-Editor geändert werden.
		/// </summary>
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            System.Resources.ResourceManager resources = new System.Resources.ResourceManager(typeof(FormLkUiPlugInDialog));
            this.treeViewParameter = new System.Windows.Forms.TreeView();
            this.imageListNodes = new System.Windows.Forms.ImageList(this.components);
            this.panelTree = new System.Windows.Forms.Panel();
            this.splitterTree = new System.Windows.Forms.Splitter();
            this.panelRightArea = new System.Windows.Forms.Panel();
            this.panelParameters = new System.Windows.Forms.Panel();
            this.panelNames = new System.Windows.Forms.Panel();
            this.panelValues = new System.Windows.Forms.Panel();
            this.labelNoParameter = new System.Windows.Forms.Label();
            this.splitterHelp = new System.Windows.Forms.Splitter();
            this.panelHelp = new System.Windows.Forms.Panel();
            this.richTextBoxHelp = new System.Windows.Forms.RichTextBox();
            this.panelButtons = new System.Windows.Forms.Panel();
            this.buttonStandard = new System.Windows.Forms.Button();
            this.BtnCreateHelp = new System.Windows.Forms.Button();
            this.buttonHelp = new System.Windows.Forms.Button();
            this.buttonCancel = new System.Windows.Forms.Button();
            this.buttonOK = new System.Windows.Forms.Button();
            this.progressBarPara = new System.Windows.Forms.ProgressBar();
            this.panelTree.SuspendLayout();
            this.panelRightArea.SuspendLayout();
            this.panelParameters.SuspendLayout();
            this.panelHelp.SuspendLayout();
            this.panelButtons.SuspendLayout();
            this.SuspendLayout();
            // 
            // treeViewParameter
            // 
            this.treeViewParameter.BackColor = System.Drawing.SystemColors.Window;
            this.treeViewParameter.Dock = System.Windows.Forms.DockStyle.Fill;
            this.treeViewParameter.HideSelection = false;
            this.treeViewParameter.ImageList = this.imageListNodes;
            this.treeViewParameter.ItemHeight = 18;
            this.treeViewParameter.Location = new System.Drawing.Point(0, 0);
            this.treeViewParameter.Name = "treeViewParameter";
            this.treeViewParameter.Size = new System.Drawing.Size(256, 564);
            this.treeViewParameter.TabIndex = 0;
            this.treeViewParameter.Click += new System.EventHandler(this.treeViewParameter_Click);
            this.treeViewParameter.AfterSelect += new System.Windows.Forms.TreeViewEventHandler(this.treeViewParameter_AfterSelect);
            this.treeViewParameter.BeforeExpand += new System.Windows.Forms.TreeViewCancelEventHandler(this.treeViewParameter_BeforeExpand);
            // 
            // imageListNodes
            // 
            this.imageListNodes.ColorDepth = System.Windows.Forms.ColorDepth.Depth32Bit;
            this.imageListNodes.ImageSize = new System.Drawing.Size(16, 16);
            this.imageListNodes.ImageStream = ((System.Windows.Forms.ImageListStreamer)(resources.GetObject("imageListNodes.ImageStream")));
            this.imageListNodes.TransparentColor = System.Drawing.Color.Magenta;
            // 
            // panelTree
            // 
            this.panelTree.Controls.Add(this.treeViewParameter);
            this.panelTree.Dock = System.Windows.Forms.DockStyle.Left;
            this.panelTree.Location = new System.Drawing.Point(0, 0);
            this.panelTree.Name = "panelTree";
            this.panelTree.Size = new System.Drawing.Size(256, 564);
            this.panelTree.TabIndex = 8;
            // 
            // splitterTree
            // 
            this.splitterTree.Enabled = false;
            this.splitterTree.Location = new System.Drawing.Point(256, 0);
            this.splitterTree.Name = "splitterTree";
            this.splitterTree.Size = new System.Drawing.Size(3, 564);
            this.splitterTree.TabIndex = 9;
            this.splitterTree.TabStop = false;
            // 
            // panelRightArea
            // 
            this.panelRightArea.BackColor = System.Drawing.SystemColors.Control;
            this.panelRightArea.Controls.Add(this.panelParameters);
            this.panelRightArea.Controls.Add(this.splitterHelp);
            this.panelRightArea.Controls.Add(this.panelHelp);
            this.panelRightArea.Dock = System.Windows.Forms.DockStyle.Fill;
            this.panelRightArea.Location = new System.Drawing.Point(259, 0);
            this.panelRightArea.Name = "panelRightArea";
            this.panelRightArea.Size = new System.Drawing.Size(532, 564);
            this.panelRightArea.TabIndex = 10;
            // 
            // panelParameters
            // 
            this.panelParameters.AutoScroll = true;
            this.panelParameters.BackColor = System.Drawing.SystemColors.Control;
            this.panelParameters.Controls.Add(this.panelNames);
            this.panelParameters.Controls.Add(this.panelValues);
            this.panelParameters.Controls.Add(this.labelNoParameter);
            this.panelParameters.Dock = System.Windows.Forms.DockStyle.Fill;
            this.panelParameters.Location = new System.Drawing.Point(0, 0);
            this.panelParameters.Name = "panelParameters";
            this.panelParameters.Size = new System.Drawing.Size(532, 409);
            this.panelParameters.TabIndex = 12;
            this.panelParameters.Click += new System.EventHandler(this.panelParameters_Click);
            this.panelParameters.Resize += new System.EventHandler(this.panelParameters_Resize);
            this.panelParameters.SizeChanged += new System.EventHandler(this.panelParameters_SizeChanged);
            this.panelParameters.DoubleClick += new System.EventHandler(this.panelParameters_DoubleClick);
            // 
            // panelNames
            // 
            this.panelNames.BackColor = System.Drawing.SystemColors.Control;
            this.panelNames.Location = new System.Drawing.Point(0, 0);
            this.panelNames.Name = "panelNames";
            this.panelNames.Size = new System.Drawing.Size(250, 250);
            this.panelNames.TabIndex = 0;
            // 
            // panelValues
            // 
            this.panelValues.BackColor = System.Drawing.SystemColors.Control;
            this.panelValues.Location = new System.Drawing.Point(250, 0);
            this.panelValues.Name = "panelValues";
            this.panelValues.Size = new System.Drawing.Size(250, 250);
            this.panelValues.TabIndex = 1;
            // 
            // labelNoParameter
            // 
            this.labelNoParameter.BackColor = System.Drawing.SystemColors.Control;
            this.labelNoParameter.Dock = System.Windows.Forms.DockStyle.Fill;
            this.labelNoParameter.Location = new System.Drawing.Point(0, 0);
            this.labelNoParameter.Name = "labelNoParameter";
            this.labelNoParameter.Size = new System.Drawing.Size(532, 409);
            this.labelNoParameter.TabIndex = 2;
            this.labelNoParameter.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
            // 
            // splitterHelp
            // 
            this.splitterHelp.BackColor = System.Drawing.SystemColors.Control;
            this.splitterHelp.Dock = System.Windows.Forms.DockStyle.Bottom;
            this.splitterHelp.Location = new System.Drawing.Point(0, 409);
            this.splitterHelp.Name = "splitterHelp";
            this.splitterHelp.Size = new System.Drawing.Size(532, 4);
            this.splitterHelp.TabIndex = 11;
            this.splitterHelp.TabStop = false;
            // 
            // panelHelp
            // 
            this.panelHelp.BackColor = System.Drawing.SystemColors.Control;
            this.panelHelp.Controls.Add(this.richTextBoxHelp);
            this.panelHelp.Controls.Add(this.panelButtons);
            this.panelHelp.Dock = System.Windows.Forms.DockStyle.Bottom;
            this.panelHelp.Location = new System.Drawing.Point(0, 413);
            this.panelHelp.Name = "panelHelp";
            this.panelHelp.Size = new System.Drawing.Size(532, 151);
            this.panelHelp.TabIndex = 10;
            // 
            // richTextBoxHelp
            // 
            this.richTextBoxHelp.BackColor = System.Drawing.SystemColors.Info;
            this.richTextBoxHelp.Dock = System.Windows.Forms.DockStyle.Fill;
            this.richTextBoxHelp.Location = new System.Drawing.Point(0, 0);
            this.richTextBoxHelp.Name = "richTextBoxHelp";
            this.richTextBoxHelp.ReadOnly = true;
            this.richTextBoxHelp.Size = new System.Drawing.Size(532, 95);
            this.richTextBoxHelp.TabIndex = 1;
            this.richTextBoxHelp.TabStop = false;
            this.richTextBoxHelp.Text = "";
            // 
            // panelButtons
            // 
            this.panelButtons.BackColor = System.Drawing.SystemColors.Control;
            this.panelButtons.Controls.Add(this.buttonStandard);
            this.panelButtons.Controls.Add(this.BtnCreateHelp);
            this.panelButtons.Controls.Add(this.buttonHelp);
            this.panelButtons.Controls.Add(this.buttonCancel);
            this.panelButtons.Controls.Add(this.buttonOK);
            this.panelButtons.Controls.Add(this.progressBarPara);
            this.panelButtons.Dock = System.Windows.Forms.DockStyle.Bottom;
            this.panelButtons.Location = new System.Drawing.Point(0, 95);
            this.panelButtons.Name = "panelButtons";
            this.panelButtons.Size = new System.Drawing.Size(532, 56);
            this.panelButtons.TabIndex = 0;
            // 
            // buttonStandard
            // 
            this.buttonStandard.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
            this.buttonStandard.Location = new System.Drawing.Point(368, 8);
            this.buttonStandard.Name = "buttonStandard";
            this.buttonStandard.TabIndex = 5;
            this.buttonStandard.Text = "Standard";
            this.buttonStandard.Click += new System.EventHandler(this.buttonStandard_Click);
            // 
            // BtnCreateHelp
            // 
            this.BtnCreateHelp.Location = new System.Drawing.Point(8, 8);
            this.BtnCreateHelp.Name = "BtnCreateHelp";
            this.BtnCreateHelp.Size = new System.Drawing.Size(88, 23);
            this.BtnCreateHelp.TabIndex = 4;
            this.BtnCreateHelp.Text = "CreateHelp";
            this.BtnCreateHelp.Visible = false;
            this.BtnCreateHelp.Click += new System.EventHandler(this.BtnCreateHelp_Click);
            // 
            // buttonHelp
            // 
            this.buttonHelp.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
            this.buttonHelp.Location = new System.Drawing.Point(447, 8);
            this.buttonHelp.Name = "buttonHelp";
            this.buttonHelp.TabIndex = 3;
            this.buttonHelp.Text = "Hilfe";
            this.buttonHelp.Click += new System.EventHandler(this.buttonHelp_Click);
            // 
            // buttonCancel
            // 
            this.buttonCancel.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
            this.buttonCancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            this.buttonCancel.Location = new System.Drawing.Point(288, 8);
            this.buttonCancel.Name = "buttonCancel";
            this.buttonCancel.TabIndex = 2;
            this.buttonCancel.Text = "Abbrechen";
            // 
            // buttonOK
            // 
            this.buttonOK.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
            this.buttonOK.DialogResult = System.Windows.Forms.DialogResult.OK;
            this.buttonOK.Location = new System.Drawing.Point(208, 8);
            this.buttonOK.Name = "buttonOK";
            this.buttonOK.TabIndex = 1;
            this.buttonOK.Text = "OK";
            // 
            // progressBarPara
            // 
            this.progressBarPara.Dock = System.Windows.Forms.DockStyle.Bottom;
            this.progressBarPara.Location = new System.Drawing.Point(0, 40);
            this.progressBarPara.Maximum = 300;
            this.progressBarPara.Name = "progressBarPara";
            this.progressBarPara.Size = new System.Drawing.Size(532, 16);
            this.progressBarPara.Step = 1;
            this.progressBarPara.TabIndex = 0;
            // 
            // FormLkUiPlugInDialog
            // 
            this.AutoScaleBaseSize = new System.Drawing.Size(5, 13);
            this.ClientSize = new System.Drawing.Size(791, 564);
            this.ControlBox = false;
            this.Controls.Add(this.panelRightArea);
            this.Controls.Add(this.splitterTree);
            this.Controls.Add(this.panelTree);
            this.Icon = ((System.Drawing.Icon)(resources.GetObject("$this.Icon")));
            this.MinimizeBox = false;
            this.Name = "FormLkUiPlugInDialog";
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterScreen;
            this.Text = "LkUiPlugInDialog";
            this.Click += new System.EventHandler(this.FormLkUiPlugInDialog_Click);
            this.Closed += new System.EventHandler(this.FormLkUiPlugInDialog_Closed);
            this.panelTree.ResumeLayout(false);
            this.panelRightArea.ResumeLayout(false);
            this.panelParameters.ResumeLayout(false);
            this.panelHelp.ResumeLayout(false);
            this.panelButtons.ResumeLayout(false);
            this.ResumeLayout(false);

        }
		#endregion

        /// <summary>
        /// Anzeige der Hilfe
        /// </summary>
        /// <param name="_parameter"></param>
        private void DisplayHelp( IDeviceParameter _parameter)
        {
            // Fills the help box with the passage for a parameter. It looks up the parameter's
            // help id, finds it in the RTF help file loaded into a hidden RichTextBox, and copies
            // the formatted text up to the next help id. Any failure is logged, leaving the help
            // box empty.
            Log_Info("Function " + (new StackFrame()).GetMethod().Name + "(...) Start");

            Cursor    OldCursor = this.Cursor;
            this.Cursor    = Cursors.WaitCursor;

            richTextBoxHelp.Clear();
 
            try
            {
                // Parametername ermitteln
                String sParaPath = _parameter.get_Path(_theDevice.DeviceParameters);

                // dazugehörigen Hierarchiepfad ermitteln
                String sParaHierarchiePath = GetHierchiePathIdFromStructure(sParaPath);


                // The help file is loaded on every call, so edits to it show without restarting
                // the dialog.
                if (File.Exists(m_sHelpFile) == true)
                {
                    RichTextBox rtb = new RichTextBox();
                    rtb.LoadFile(m_sHelpFile);

                    int nStartPosition = -1;
                    int nEndPosition = -1;
                    int nSearchOffSet = 1;

                    // nach Hierachiepfad in Hilfe suchen
                    nStartPosition = rtb.Find(sParaHierarchiePath);
                    if (nStartPosition >= 0)
                    {
                        // falls Indexhilfe NICHT aktiv, anzuzeigende
                        // Helppassage wird von Suchindex bis maximal
                        // zur nächsten ID angezeigt
                        if (m_fShowHelpIndex == false)
                        {
                            // Without the index shown, the passage starts one character after the
                            // help id. Example: an id of length 6 at position 100 gives an offset
                            // of 7, so text starts at 107.
                            nSearchOffSet = sParaHierarchiePath.Length + 1;                        
                        }

                        // Ende der Helppassage bestimmen (nächste ID)
                        nEndPosition = rtb.Find(m_sHelpIdentifier, nStartPosition + nSearchOffSet, RichTextBoxFinds.WholeWord);

                        // falls keine weitere ID gefunden wird,
                        // letztes Zeichen bestimmen 
                        if (nEndPosition < 0)
	                    {
                        nEndPosition = rtb.TextLength;
	                    }

                        // Anzuzeigende Helppassage markieren
                        rtb.Select(nStartPosition + nSearchOffSet, nEndPosition - nStartPosition - nSearchOffSet);

                        // Helpbereich in Helpanzeige kopieren
                        richTextBoxHelp.Rtf = rtb.SelectedRtf;
                    }
                    // The temporary RichTextBox is disposed only on the success path; an exception
                    // skips this line and goes to the catch.
                    rtb.Dispose();
                }
            }
            catch (System.Exception e)
            {
                String sMsg = e.Message;
                Log_Error("Hilfefindung fehlgeschlagen: " + sMsg);
            }

            this.Cursor    = OldCursor;

            Log_Info("Function " + (new StackFrame()).GetMethod().Name + "(...) Ende");
        }

        /// <summary>
        /// Horizontalen Abstandhalter-Panel zur Tabellendarstellung erzeugen
        /// </summary>
        /// <param name="_ePanelPos"></param>
        /// <param name="_nHeight"></param>
        /// <returns></returns>
        public bool CreatePanel(LkPanelPosition _ePanelPos, int _nHeight)
        {
            // Adds an empty 3D-bordered spacer of the given height to the names or values column.
            // Calls for both columns are needed to keep the rows lined up.
            Log_Info("Function " + (new StackFrame()).GetMethod().Name + "(...) Start");
                    
            Panel pan = new Panel();

            pan.BackColor = System.Drawing.SystemColors.Control;
            pan.BorderStyle = BorderStyle.Fixed3D;
            // With DockStyle.Top, WinForms docks in reverse z-order, so each control added later
            // sits above the ones added before it.
            pan.Dock = DockStyle.Top;
            pan.Size = new Size(LkUiKonstanten.TablePanelWidth, _nHeight);

            switch (_ePanelPos)
            {
                case LkPanelPosition.ppNames:
                    panelNames.Controls.Add(pan);
                    break;
                case LkPanelPosition.ppValues:
                    panelValues.Controls.Add(pan);
                    break;
                default:
                    String sMsg = "Invalid LkPanelPosition Value";
                    Log_Error(sMsg);
                    MessageBox.Show(sMsg);
                    break;
            }
            Log_Info("Function " + (new StackFrame()).GetMethod().Name + "(...) Ende");
            return true;
        }

        /// <summary>
        /// Horizontale Parameterbeschriftung in Tabelle erzeugen
        /// </summary>
        /// <param name="_PanelPos"></param>
        /// <param name="_nHeight"></param>
        /// <param name="_parameter"></param>
        /// <returns></returns>
        public Label CreateLabel(LkPanelPosition _PanelPos, int _nHeight, IDeviceParameter _parameter)
        {
            // Creates a name label from the parameter's Description, tags it with the parameter
            // and wires lb_Click, so clicking the label shows that parameter's help.
            Log_Info("Function " + (new StackFrame()).GetMethod().Name + "(...Para) Start");

            string sLabelText;
            // A null Description becomes an empty label text.
            if (_parameter.Parameter.Description == null)
            {
                sLabelText = "";
            }
            else
            {
                sLabelText = _parameter.Parameter.Description;
            }

            Label lb = CreateLabel(_PanelPos, _nHeight, sLabelText);
            // Replaces the text tag that the other overload set, so lb_Click finds a device
            // parameter in the tag.
            lb.Tag = new LkUiTagDataControl(_parameter);

            lb.Click += new System.EventHandler(lb_Click);

            Log_Info("Function " + (new StackFrame()).GetMethod().Name + "(...Para) Ende");
            return lb;
        }

        /// <summary>
        /// 
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void lb_Click(object sender, System.EventArgs e)
        {
            // Shows help for the parameter stored in the clicked label's tag. Only labels from the
            // parameter overload of CreateLabel have this handler.
            Log_Info("Function " + (new StackFrame()).GetMethod().Name + "(...) Start");
            Label      lb = (Label)sender;
            LkUiTagDataControl lkUiCtrl = (LkUiTagDataControl)lb.Tag;
            IDeviceParameter devParam = lkUiCtrl._DeviceParameter;            
            
            DisplayHelp(devParam);
            Log_Info("Function " + (new StackFrame()).GetMethod().Name + "(...) Ende");
        }

        /// <summary>
        /// Horizontale Parameterbeschriftung in Tabelle erzeugen
        /// </summary>
        /// <param name="_PanelPos"></param>
        /// <param name="_nHeight"></param>
        /// <param name="_sText"></param>
        /// <returns></returns>
        public Label CreateLabel(LkPanelPosition _PanelPos, int _nHeight, String _sText)
        {
            // Creates a label of the given height in the names or values column. It turns line
            // breaks into spaces and doubles ampersands, then records the resulting text in the
            // tag.
            Log_Info("Function " + (new StackFrame()).GetMethod().Name + "(...Text) Start");
            Label      lb = new Label();


            int nIndex = 0;
            String sText = "";

            lb.BackColor = System.Drawing.SystemColors.Control;
            lb.BorderStyle = BorderStyle.Fixed3D;
            // Docked to the top like every table control, so rows stack in the order described at
            // CreatePanel.
            lb.Dock = DockStyle.Top;
            lb.Size = new Size(LkUiKonstanten.TableLabelWidth, _nHeight);
            lb.TextAlign = ContentAlignment.MiddleLeft;
            lb.Tag = null;

            // Parameter hat \n ?
            if (_sText == null)
            {
                nIndex = -1;          
            }
            else if (_sText.Equals(Convert.ToString(System.DBNull.Value)) == true)
            {
                nIndex = -1;          
            }
            else
            {
                nIndex = _sText.IndexOf('\n');
            }

            // A text equal to Convert.ToString(DBNull.Value) is handled like one without a line
            // break.
            if (nIndex < 0)
            {
                // kein \n vorhanden
                sText = _sText.Replace("&","&&");

                lb.Tag = new LkUiTagDataControl(sText);
            }
            else
            {
                // \n vorhanden
                    sText = _sText.Replace("\r\n"," ");
                // richtige Zeichendarstellung
                sText = sText.Replace("&","&&");

                lb.Tag = new LkUiTagDataControl(sText);
            }
            // Label treats a single ampersand as a mnemonic marker, and doubling it shows a
            // literal ampersand.
            lb.Text = sText;

            switch (_PanelPos)
            {
                case LkPanelPosition.ppNames:
                    panelNames.Controls.Add(lb);
                    break;
                case LkPanelPosition.ppValues:
                    panelValues.Controls.Add(lb);
                    break;
                default:
                    String sMsg = "Invalid LkPanelPosition Value";
                    Log_Error(sMsg);
                    MessageBox.Show(sMsg);
                    break;
            }

            Log_Info("Function " + (new StackFrame()).GetMethod().Name + "(...Text) Ende");


            return lb;
        }

        /// <summary>
        /// Resize
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void label_Resize(object sender, EventArgs e)
        {
            Log_Info("Function " + (new StackFrame()).GetMethod().Name + "(...) Start");
            Log_Info("Function " + (new StackFrame()).GetMethod().Name + "(...) Ende");
        }

        /// <summary>
        /// Einzeiliges Textfeld erzeugen
        /// </summary>
        /// <param name="_PanelPos"></param>
        /// <param name="_parameter"></param>
        /// <param name="_nIndex"></param>
        /// <returns></returns>
        public TextBox CreateTextBox(LkPanelPosition _PanelPos, ref IDeviceParameter _parameter, int _nIndex)
        {
            // Creates a single-line text box for a value: float-typed numbers as text with 5
            // decimals, text values with their byte-size limit. It marks read-only parameters and
            // wires Enter and Leave for help display and write-back.
            Log_Info("Function " + (new StackFrame()).GetMethod().Name + "(...) Start");

            TextBox tb = new TextBox();
            IParameterType parameterType = _parameter.Parameter.ParameterType;

            switch (parameterType.BaseType)
	        {
                case EtecBaseType.etcNumber:
                case EtecBaseType.etcString:
                    {
                        // The float case is chosen by a name prefix: at most the length of
                        // sNameLFloatPara characters of the type name are compared, so longer type
                        // names that start with it match too.
                        int nMinimum = Math.Min(parameterType.Name.Length, LkUiKonstanten.sNameLFloatPara.Length);
                        String sCheckParaType = parameterType.Name.Substring(0, nMinimum);
                        switch (sCheckParaType)
                        {
                            case LkUiKonstanten.sNameLFloatPara:
                            Union_Int32_float    unValue = new Union_Int32_float();
                                // The stored Int32 goes into n32 and is shown through f32 with
                                // five decimals.
                                unValue.n32 = Convert.ToInt32(_parameter.Value);
                                tb.Text = String.Format("{0:F5}", unValue.f32);
                                break;
                        }

                        break;
                    }
                case EtecBaseType.etcText:
                    {
                        // Example: SizeInBits 112 gives 14 bytes and a MaxLength of 13.
                        tb.MaxLength = Convert.ToInt32((parameterType.SizeInBits / 8) - 1);
                        tb.Text = Convert.ToString(_parameter.Value);
                        break;
                    }
                // An etcNone type leaves the text box empty; any type not listed throws.
                case EtecBaseType.etcNone:
                    break;
                default:
                    throw new System.Exception("Ungültiger EtecBaseType");
            }


            tb.BackColor = System.Drawing.SystemColors.Info;
            tb.BorderStyle = System.Windows.Forms.BorderStyle.Fixed3D;
            tb.Dock = DockStyle.Top;
            tb.TabIndex = _nIndex;

            // Only read access makes the box read-only; other rights leave it editable.
            if (_parameter.Parameter.LowAccess == EtecParameterAccessRight.etcReadAccess)
            {
                tb.ReadOnly = true;
            }

            tb.Tag = new LkUiTagDataControl(_parameter);

            // Leave writes the edited value back, and Enter shows the parameter's help.
            tb.Leave += new EventHandler(textBox_Leave);
            tb.Enter += new EventHandler(textBox_Enter);

            switch (_PanelPos)
            {
                case LkPanelPosition.ppNames:
                    panelNames.Controls.Add(tb);
                    break;
                case LkPanelPosition.ppValues:
                    panelValues.Controls.Add(tb);
                    break;
                default:
                    String sMsg = "Invalid LkPanelPosition Value";
                    Log_Error(sMsg);
                    MessageBox.Show(sMsg);
                    break;
            }

            Log_Info("Function " + (new StackFrame()).GetMethod().Name + "(...) Ende");
            return tb;
        }

        private void textBox_Leave(System.Object sender, System.EventArgs e)
        {
            // Writes a text box's value back when focus leaves it. Float values are parsed,
            // range-checked and stored through n32; text values are stored as typed. Each write
            // first passes CheckParameters and is retried once on a COMException. A write that
            // fails again, or an invalid entry, restores the box from the device.
            Log_Info("Function " + (new StackFrame()).GetMethod().Name + "(...) Start");

            // Cursor wird zur Taschenuhr für die Zeit dieser Funktion
            Cursor    OldCursor = this.Cursor;
            this.Cursor    = Cursors.WaitCursor;

            bool fCOMException = false;

            TextBox tb = (TextBox)sender;
            LkUiTagDataControl lkUiCtrl = (LkUiTagDataControl)tb.Tag;
            IDeviceParameter devParameter = lkUiCtrl._DeviceParameter;
            IParameterType parameterType = devParameter.Parameter.ParameterType;
         
            // Enum and bool types never get a text box from CreateLine, so there is nothing to
            // write for them.
            switch (parameterType.BaseType)
            {
                case EtecBaseType.etcEnum:
                case EtecBaseType.etcBool:
                    {
                        // nichts zu tun
                        break;
                    }
                case EtecBaseType.etcNumber:
                case EtecBaseType.etcString:
                    {
                        int nMinimum = Math.Min(parameterType.Name.Length, LkUiKonstanten.sNameLFloatPara.Length);
                        String sCheckParaType = parameterType.Name.Substring(0, nMinimum);
                        switch (sCheckParaType)
                        {
                            case LkUiKonstanten.sNameLFloatPara:
                                Union_Int32_float unValue = new Union_Int32_float();
                                Union_Int32_float unMinValue = new Union_Int32_float();
                                Union_Int32_float unMaxValue = new Union_Int32_float();
                                 
                                // These bounds apply when the range cannot be read from the type's
                                // Description.
                                unMinValue.n32 = Int32.MinValue;
                                unMaxValue.n32 = Int32.MaxValue;

                                try
                                {
                                    String sBuffer = parameterType.Description;
                                    String sMin = "";
                                    String sMax = "";
                                    // The range is read from the type's Description as two
                                    // numbers, each following a '{' and ending at a '}'. Example:
                                    // "lo{123}hi{456}" splits into "lo{123", "hi{456" and "",
                                    // giving n32 bounds 123 and 456.
                                    String[] sArray = sBuffer.Split(new char[] {'}'});
                                    if (sArray.GetLength(0) < 2)
                                    {
                                        throw new Exception("Invalid Min/Max String");
                                    }
                                    if ((sArray[0].IndexOf('{') >= 0) && (sArray[1].IndexOf('{') >= 0))
                                    {
                                        sMin = sArray[0].Substring(sArray[0].IndexOf('{')+ 1);
                                        sMax = sArray[1].Substring(sArray[1].IndexOf('{')+ 1);
                                        unMinValue.n32 = Convert.ToInt32(sMin);
                                        unMaxValue.n32 = Convert.ToInt32(sMax);                                
                                    }
                                    else
                                    {
                                        throw new Exception("Invalid Min/Max String Format");
                                    }      
                                }
                                catch (System.Exception  ex)
                                {
                                    MessageBox.Show("Error determining Min/Max Values!\r\n\r\n"
                                                    + ex.Message
                                                    , "Warning", MessageBoxButtons.OK, MessageBoxIcon.Error);
                                }
                               
                                try
                                {
                                    // Convert.ToSingle parses with the current culture, so the
                                    // decimal separator must match the user's settings.
                                    float fTextBoxValue = Convert.ToSingle(tb.Text);
                                    if ((fTextBoxValue < unMinValue.f32) || (fTextBoxValue > unMaxValue.f32))
                                    {
                                        // A value outside the range raises the same
                                        // FormatException as bad input, so both share the
                                        // restoring catch below.
                                        throw new FormatException("Wertebereichsverletzung");
                                    }
                                    unValue.f32 = fTextBoxValue;
                                }
                                catch (System.FormatException)
                                {
                                    MessageBox.Show(lkUiPluginParameter.sMsgInvalidValue, lkUiPluginParameter.sCapAssocWarn,
                                                    MessageBoxButtons.OK , MessageBoxIcon.Warning);
                                    unValue.n32 = Convert.ToInt32(devParameter.Value);
                                    tb.Text = String.Format("{0:F5}", unValue.f32);
                                }

                                // Compared as Int32, so a value is written only when the stored
                                // bits differ.
                                if (unValue.n32 != Convert.ToInt32(devParameter.Value))
                                {
                                    // CheckParameters returns only Yes or No, so this switch
                                    // covers every result.
                                    switch (CheckParameters(devParameter.Parameter))
                                    {
                                        case DialogResult.Yes:
                                            Log_Info("Keine verbundenen Objekte vorhanden oder löschen erlaubt");
                                            try
                                            {
                                                Log_Info("Vor Para speichern float");
                                                devParameter.Value = unValue.n32;
                                                Log_Info("Nach Para speichern");
                                                // Darstellungsform der Textbox
                                                tb.Text = String.Format("{0:F5}", unValue.f32);
                                            }
                                            catch (COMException)
                                            {
                                                Log_Error("ParameterValue schreiben fehlgeschlagen, Name: " + devParameter.Name + " Value: " + devParameter.Value);
                                                fCOMException = true;
                                            }
                                            
                                            // 2. Schreibversuch bei Fehler durchführen
                                            if (fCOMException == true)
                                            {
                                                try
                                                {
                                                    Log_Info("Vor Para speichern float 2. Versuch");
                                                    devParameter.Value = unValue.n32;
                                                    Log_Info("Nach Para speichern 2. Versuch");
                                                    // Darstellungsform der Textbox
                                                    tb.Text = String.Format("{0:F5}", unValue.f32);
                                                }
                                                catch (COMException ex)
                                                {
                                                    Log_Error("ParameterValue schreiben erneut fehlgeschlagen, Name: " + devParameter.Name + " Value: " + devParameter.Value);
                                                    MessageBox.Show("Error writing Database Value!\r\n\r\n"
                                                                    + ex.Message
                                                                    , "Warning", MessageBoxButtons.OK, MessageBoxIcon.Error);

                                                unValue.n32 = Convert.ToInt32(devParameter.Value);
                                                tb.Text = String.Format("{0:F5}", unValue.f32);
                                            }
                                            }

                                            // Kindknoten neu erzeugen
                                            if ((devParameter.Parameter.DependentParameters.Count > 0) || fCOMException == true)
                                            {
                                                UpdateSelectedNode();
                                            }

                                            break;
                                        case DialogResult.No:
                                            Log_Info("Verbundene Objekte vorhanden und löschen nicht erlaubt");
                                            unValue.n32 = Convert.ToInt32(devParameter.Value);
                                            tb.Text = String.Format("{0:F5}", unValue.f32);
                                            break;
                                    }
                                }

                                break;
                        }

                        break;
                    }
                case EtecBaseType.etcText:
                    {
                        // Text is compared with the device value as a string, so unchanged text
                        // causes no write or question.
                        if (tb.Text != Convert.ToString(devParameter.Value))
                        {
                            switch (CheckParameters(devParameter.Parameter))
                            {
                                case DialogResult.Yes:
                                    Log_Info("keine verbundenen Objekte vorhanden oder löschen erlaubt");
                                    try
                                    {
                                        Log_Info("Vor Para speichern Text");
                                        devParameter.Value = tb.Text;
                                        Log_Info("Nach Para speichern");
                                    }
                                    catch (COMException)
                                    {
                                        Log_Error("ParameterValue schreiben fehlgeschlagen, Name: " + devParameter.Name + " Value: " + devParameter.Value);
                                        fCOMException = true;
                                    }
                                
                                    // 2. Schreibversuch bei Fehler durchführen
                                    if (fCOMException == true)
                                    {
                                        try
                                        {
                                            Log_Info("Vor Para speichern Text 2. Versuch");
                                            devParameter.Value = tb.Text;
                                            Log_Info("Nach Para speichern 2. Versuch");
                                        }
                                        catch (COMException ex)
                                        {
                                            Log_Error("ParameterValue schreiben erneut fehlgeschlagen, Name: " + devParameter.Name + " Value: " + devParameter.Value);
                                            MessageBox.Show("Error writing Database Value!\r\n\r\n"
                                                            + ex.Message
                                                            , "Warning", MessageBoxButtons.OK, MessageBoxIcon.Error);
                                            // After the second failure the box shows the device
                                            // value again.
                                            tb.Text = Convert.ToString(devParameter.Value);
                                        }
                                    }
                                    // Kindknoten neu erzeugen
                                    if ((devParameter.Parameter.DependentParameters.Count > 0) || fCOMException == true)
                                    {
                                        UpdateSelectedNode();
                                    }
                                    break;
                                case DialogResult.No:
                                    Log_Info("Verbundene Objekte vorhanden und löschen nicht erlaubt");
                                    // A No answer in CheckParameters keeps the device value and
                                    // discards the edit.
                                    tb.Text = Convert.ToString(devParameter.Value);
                                    break;
                            }
                        }
                        break;
                    }
                case EtecBaseType.etcNone:
                    break;
                default:
                    throw new System.Exception("Ungültiger EtecBaseType");
            }
            // Cursor normal setzen
            this.Cursor    = OldCursor;
            Log_Info("Function " + (new StackFrame()).GetMethod().Name + "(...) Ende");
        }

        private void textBox_Enter(System.Object sender, System.EventArgs e)
        {
            // Shows help for the text box's parameter when it gets focus.
            Log_Info("Function " + (new StackFrame()).GetMethod().Name + "(...) Start");
            TextBox tb = (TextBox)sender;
            LkUiTagDataControl lkUiCtrl = (LkUiTagDataControl)tb.Tag;
            IDeviceParameter devParam = lkUiCtrl._DeviceParameter;
            
            DisplayHelp(devParam);
            Log_Info("Function " + (new StackFrame()).GetMethod().Name + "(...) Ende");
        }

        /// <summary>
        /// ComboBoxliste erzeugen
        /// </summary>
        /// <param name="_PanelPos"></param>
        /// <param name="_parameter"></param>
        /// <param name="_nIndex"></param>
        /// <returns></returns>
        public ComboBox CreateComboBox(LkPanelPosition _PanelPos, ref IDeviceParameter _parameter, int _nIndex)
        {
            Log_Info("Function " + (new StackFrame()).GetMethod().Name + "(...) Start");

            // Creates a drop-down list of a parameter type's enum values, sorted with
            // LkIUiEnumSortLess, with the current value selected. Its handlers show help on Enter
            // and write back on SelectedIndexChanged.
            ParameterType parameterType = _parameter.Parameter.ParameterType;
            int nCountComboBoxItems = 0;
            Size sizeBorderPadding = new Size(0,0);
            Size sizeMaxDisp = new Size(0,0);

            ComboBox cb = new ComboBox();

            ArrayList sortEnumValues = new ArrayList();

            Log_Info("Parametertyp: " + parameterType.Name);

            foreach (IParameterEnumValue enumValue in parameterType.ParameterEnumValues)
            {
                sortEnumValues.Add(enumValue);
                Log_Info(enumValue.DisplayedValue);
            }

            sortEnumValues.Sort(new LkIUiEnumSortLess());

            Log_Info("Sortiert: ");

            // Nummerisch-Enumerationstypen
            foreach (IParameterEnumValue enumValue in sortEnumValues)
            {
                // With a DBNull value no items are added at all and the text is set to "####".
                if (_parameter.Value.Equals(System.DBNull.Value) == false)
                {
                    Log_Info(enumValue.DisplayedValue);
                    cb.Items.Add(enumValue.DisplayedValue);
                    nCountComboBoxItems ++;

                    // The item whose RealValue equals the device value becomes the selection.
                    // SelectedIndexChanged is wired only later, so this initial selection writes
                    // nothing.
                    if (Convert.ToInt32(_parameter.Value) == enumValue.RealValue)
                    {
                        cb.Text = enumValue.DisplayedValue;
                        cb.SelectedItem = enumValue.DisplayedValue;
                    }
                }
                else
                {
                    cb.Text = "####";
                }
            }

            cb.BackColor = System.Drawing.SystemColors.Info;
            cb.Dock = System.Windows.Forms.DockStyle.Top;
            // DropDownList allows only listed items, so the write-back handler always receives one
            // of the enum display values.
            cb.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            cb.Tag = new LkUiTagDataControl(_parameter);
            cb.TabIndex = _nIndex;

            // Read-only parameters disable the box, since a drop-down list has no read-only mode.
            if (_parameter.Parameter.LowAccess == EtecParameterAccessRight.etcReadAccess)
            {
                cb.Enabled = false;
            }

            cb.Leave += new EventHandler(comboBox_Leave);
            cb.Enter += new EventHandler(comboBox_Enter);
            cb.SelectedIndexChanged += new EventHandler(comboBox_SelectedIndexChanged);

            switch (_PanelPos)
            {
                case LkPanelPosition.ppNames:
                    panelNames.Controls.Add(cb);
                    break;
                case LkPanelPosition.ppValues:
                    panelValues.Controls.Add(cb);
                    break;
                default:
                    String sMsg = "Invalid LkPanelPosition Value";
                    Log_Error(sMsg);
                    MessageBox.Show(sMsg);
                    break;
            }

            Log_Info("Function " + (new StackFrame()).GetMethod().Name + "(...) Ende");
            return cb;
        }

        private void comboBox_Leave(System.Object sender, System.EventArgs e)
        {
            Log_Info("Function " + (new StackFrame()).GetMethod().Name + "(...) Start");
            Log_Info("Function " + (new StackFrame()).GetMethod().Name + "(...) Ende");
        }

        private void comboBox_Enter(System.Object sender, System.EventArgs e)
        {
            // Shows help for the combo box's parameter when it gets focus.
            Log_Info("Function " + (new StackFrame()).GetMethod().Name + "(...) Start");
            ComboBox   cb = (ComboBox)sender;
            LkUiTagDataControl lkUiCtrl = (LkUiTagDataControl)cb.Tag;
            IDeviceParameter devParam = lkUiCtrl._DeviceParameter;
            
            DisplayHelp(devParam);
            Log_Info("Function " + (new StackFrame()).GetMethod().Name + "(...) Ende");
        }

        private void comboBox_SelectedIndexChanged(object sender, EventArgs e)
        {
            // Writes the newly selected enum value's RealValue to the device after CheckParameters
            // allows it, retrying once on a COMException. If it is refused or the retry fails, it
            // puts back the item matching the device value.
            Log_Info("Function " + (new StackFrame()).GetMethod().Name + "(...) Start");

            // Setting SelectedItem below raises this event again, and the flag turns those nested
            // calls into no-ops.
            if (fComboBoxLeaveActive == true)
            {
                Log_Info("Function " + (new StackFrame()).GetMethod().Name + "(...) Ende weil bereits aktiv");
                return;
            }

            Cursor    OldCursor = this.Cursor;
            this.Cursor    = Cursors.WaitCursor;

            // ReEntrant von Panelparameter_Click verhindern
            treeViewParameter.Enabled = false;
            fComboBoxLeaveActive = true;

            bool fCOMException = false;

            ComboBox cb = (ComboBox)sender;
            LkUiTagDataControl lkUiCtrl = (LkUiTagDataControl)cb.Tag;
            IDeviceParameter devParameter = lkUiCtrl._DeviceParameter;

            IParameterType parameterType = devParameter.Parameter.ParameterType;
           
            // The selection is matched to an enum value by its display text, so two enum values
            // with the same text would both be checked.
            String enumValueDisplayName = Convert.ToString(cb.SelectedItem);
            
            foreach (IParameterEnumValue enumValue in parameterType.ParameterEnumValues)
            {
                if (enumValueDisplayName == enumValue.DisplayedValue)
                {
                    // Nothing is written when the selected value already equals the device value.
                    if (enumValue.RealValue != Convert.ToInt32(devParameter.Value))
                    {
                        switch (CheckParameters(devParameter.Parameter))
                        {
                            case DialogResult.Yes:
                                Log_Info("keine verbundenen Objekte vorhanden oder löschen erlaubt");
                                Log_Info("Parametername: " + devParameter.Name + ", EnumWert: " + enumValue.DisplayedValue);
                                Log_Info("RealValue in Datenbank schreiben: " + enumValue.RealValue);
                                try
                                {
                                    Log_Info("Vor Para speichern enumValue");
                                    devParameter.Value = enumValue.RealValue;
                                    Log_Info("Nach Para speichern");
                                }
                                catch (COMException)
                                {
                                    Log_Error("ParameterValue schreiben fehlgeschlagen, Name: " + devParameter.Name + " Value: " + devParameter.Value);
                                    fCOMException = true;
                                }
                                            
                                // 2. Schreibversuch bei Fehler durchführen
                                if (fCOMException == true)
                                {
                                    try
                                    {
                                        Log_Info("Vor Para speichern enumValue 2. Versuch");
                                        devParameter.Value = enumValue.RealValue;
                                        Log_Info("Nach Para speichern 2. Versuch");
                                    }
                                    catch (COMException ex)
                                    {
                                        Log_Error("ParameterValue schreiben erneut fehlgeschlagen, Name: " + devParameter.Name + " Value: " + devParameter.Value);
                                        MessageBox.Show("Error writing Database Value!\r\n\r\n"
                                                        + ex.Message
                                                        , "Warning", MessageBoxButtons.OK, MessageBoxIcon.Error);

                                        // Every enum value matching the device value is selected
                                        // in turn, and the last match wins.
                                        foreach (IParameterEnumValue enumValue2 in parameterType.ParameterEnumValues)
                                        {
                                            if (Convert.ToInt32(devParameter.Value) == enumValue2.RealValue)
                                            {
                                                cb.Text = enumValue2.DisplayedValue;
                                                cb.SelectedItem = enumValue2.DisplayedValue;
                                            }
                                        }


                                    }
                                }
                                
                                // Kindknoten neu erzeugen
                                if ((devParameter.Parameter.DependentParameters.Count > 0) || fCOMException == true)
                                {
                                    // Rebuilds the node and the table when the parameter has
                                    // dependents or a write failed.
                                    UpdateSelectedNode();
                                }
                                break;
                            case DialogResult.No:
                                Log_Info("Verbundene Objekte vorhanden und löschen nicht erlaubt");
                                // RealValue in ComboBox schreiben
                                foreach (IParameterEnumValue enumValue2 in parameterType.ParameterEnumValues)
                                {
                                    if (Convert.ToInt32(devParameter.Value) == enumValue2.RealValue)
                                    {
                                        cb.Text = enumValue2.DisplayedValue;
                                        cb.SelectedItem = enumValue2.DisplayedValue;
                                    }
                                }
                                break;
                        }
                    }
                }
            }
            
            // Cleared only at the end, so the guard covers both the write and any table rebuild.
            fComboBoxLeaveActive = false;
            treeViewParameter.Enabled = true;
            this.Cursor    = OldCursor;

            Log_Info("Function " + (new StackFrame()).GetMethod().Name + "(...) Ende");
        }


        /// <summary>
        /// NumericUpDown-Schieber erzeugen
        /// </summary>
        /// <param name="_PanelPos"></param>
        /// <param name="_parameter"></param>
        /// <param name="_nIndex"></param>
        /// <returns></returns>
        public NumericUpDown CreateNumericUpDown(LkPanelPosition _PanelPos, ref IDeviceParameter _parameter, int _nIndex)
        {
            // Creates a spin box whose range and value come from the parameter type and the
            // device. Missing minimum, maximum or value are shown as warnings and replaced by 0.
            Log_Info("Function " + (new StackFrame()).GetMethod().Name + "(...) Start");

            ParameterType parameterType = _parameter.Parameter.ParameterType;
            NumericUpDown nud = new NumericUpDown();

            nud.BackColor = SystemColors.Info;
            nud.BorderStyle = BorderStyle.Fixed3D;
            nud.Dock = DockStyle.Top;
            nud.TabIndex = _nIndex;

            // Read access makes the box read-only; other rights leave it editable.
            if (_parameter.Parameter.LowAccess == EtecParameterAccessRight.etcReadAccess)
            {
                nud.ReadOnly = true;
            }

            String sMsg;
            // Minimum is set before Maximum and both before Value, because NumericUpDown throws
            // when Value falls outside the current range.
            if (parameterType.MinimumValue.Equals(System.DBNull.Value) == false)
            {
                nud.Minimum = Convert.ToDecimal(parameterType.MinimumValue);
            }
            else
            {
                // Msg schreiben!
                sMsg = "No MinimumValue defined. Assuming 0.\r\n\r\n"
                       + "ParameterName: " + _parameter.Name + "\r\n\r\n"
                       + "ParameterType: " + parameterType.Name;
                Log_Warning(sMsg);
                MessageBox.Show(sMsg
                       , "Reading database", MessageBoxButtons.OK, MessageBoxIcon.Warning);
                nud.Minimum = Convert.ToDecimal(0);
            }

            // A missing maximum becomes 0, which in turn pulls the minimum down to 0 if it was
            // higher.
            if (parameterType.MaximumValue.Equals(System.DBNull.Value) == false)
            {
                nud.Maximum = Convert.ToDecimal(parameterType.MaximumValue);
            }
            else
            {
                // Msg schreiben!
                sMsg = "No MaximumValue defined. Assuming 0.\r\n\r\n"
                       + "ParameterName: " + _parameter.Name + "\r\n\r\n"
                       + "ParameterType: " + parameterType.Name;
                Log_Warning(sMsg);
                MessageBox.Show(sMsg
                       , "Reading database", MessageBoxButtons.OK, MessageBoxIcon.Warning);
                nud.Maximum = Convert.ToDecimal(0);
            }

            // Value is set last, after the range it must fall within.
            if (_parameter.Value.Equals(System.DBNull.Value) == false)
            {
                nud.Value = Convert.ToDecimal(_parameter.Value);
            }
            else
            {
                // Msg schreiben!
                sMsg = "No Value defined. Assuming 0.\r\n\r\n"
                       + "ParameterName: " + _parameter.Name + "\r\n\r\n"
                       + "ParameterType: " + parameterType.Name;
                Log_Warning(sMsg);
                MessageBox.Show(sMsg
                       , "Reading database", MessageBoxButtons.OK, MessageBoxIcon.Warning);
                nud.Value = Convert.ToDecimal(0);
            }

            nud.Tag = new LkUiTagDataControl(_parameter);
            // Leave writes the value back and Enter shows help.
            nud.Leave += new EventHandler(numericUpDown_Leave);
            nud.Enter += new EventHandler(numericUpDown_Enter);

            switch (_PanelPos)
            {
                case LkPanelPosition.ppNames:
                    panelNames.Controls.Add(nud);
                    break;
                case LkPanelPosition.ppValues:
                    panelValues.Controls.Add(nud);
                    break;
                default:
                    String sMsg2 = "Invalid LkPanelPosition Value";
                    Log_Error(sMsg2);
                    MessageBox.Show(sMsg2);
                    break;
            }

            Log_Info("Function " + (new StackFrame()).GetMethod().Name + "(...) Ende");
            return nud;
        }

        private void numericUpDown_Leave(System.Object sender, System.EventArgs e)
        {
            // Writes a spin box's value back on Leave when it differs from the device value. It
            // passes CheckParameters first and retries once on a COMException. If the write is
            // refused or fails twice, the box shows the device value again, or 0 when the device
            // has none.
            Log_Info("Function " + (new StackFrame()).GetMethod().Name + "(...) Start");

            // Cursor wird zur Taschenuhr für die Zeit dieser Funktion
            Cursor    OldCursor = this.Cursor;
            this.Cursor    = Cursors.WaitCursor;

            bool fCOMException = false;

            NumericUpDown nud = (NumericUpDown)sender;
            LkUiTagDataControl lkUiCtrl = (LkUiTagDataControl)nud.Tag;
            IDeviceParameter devParameter = lkUiCtrl._DeviceParameter;
            IParameterType parameterType = devParameter.Parameter.ParameterType;          

            // Both sides are compared as decimal, so 5 and 5.0 count as equal.
            if (nud.Value != Convert.ToDecimal(devParameter.Value))
            {
                switch (CheckParameters(devParameter.Parameter))
                {
                    case DialogResult.Yes:
                        Log_Info("keine verbundenen Objekte vorhanden oder löschen erlaubt");
                        try
                        {
                            Log_Info("Vor Para speichern numericUpDown");
                            // The decimal is handed to the device's Value property as it is.
                            devParameter.Value = nud.Value;
                            Log_Info("Nach Para speichern");
                        }
                        catch (COMException)
                        {
                            Log_Error("ParameterValue schreiben fehlgeschlagen, Name: " + devParameter.Name + " Value: " + devParameter.Value);
                            fCOMException = true;
                        }
                                            
                        // 2. Schreibversuch bei Fehler durchführen
                        if (fCOMException == true)
                        {
                            try
                            {
                                Log_Info("Vor Para speichern numericUpDown 2. Versuch");
                                devParameter.Value = nud.Value;
                                Log_Info("Nach Para speichern 2. Versuch");
                            }
                            catch (COMException ex)
                            {
                                Log_Error("ParameterValue schreiben erneut fehlgeschlagen, Name: " + devParameter.Name + " Value: " + devParameter.Value);
                                MessageBox.Show("Error writing Database Value!\r\n\r\n"
                                                + ex.Message
                                                , "Warning", MessageBoxButtons.OK, MessageBoxIcon.Error);

                                // Restoring needs the DBNull check because Convert.ToDecimal
                                // cannot convert DBNull.
                                if (devParameter.Value.Equals(System.DBNull.Value) == false)
                                {
                                    nud.Value = Convert.ToDecimal(devParameter.Value);
                                }
                                else
                                {
                                    // keinen Wert in DB vorhanden, Default-Wert verwenden
                                    string szMsg = "No Value defined. Assuming 0.\r\n\r\n"
                                        + "ParameterName: " + devParameter.Name + "\r\n\r\n"
                                        + "ParameterType: " + parameterType.Name;
                                    Log_Warning(szMsg);
                                    MessageBox.Show(szMsg
                                        , "Reading database", MessageBoxButtons.OK, MessageBoxIcon.Warning);
                                    nud.Value = Convert.ToDecimal(0);
                                }
                            }
                        }
                                
                        // Kindknoten neu erzeugen
                        if ((devParameter.Parameter.DependentParameters.Count > 0) || fCOMException == true)
                        {
                            UpdateSelectedNode();
                        }
                        break;
                    case DialogResult.No:
                        Log_Info("Verbundene Objekte vorhanden und löschen nicht erlaubt");
                        // A No answer restores the box from the device, using 0 when the device
                        // holds no value.
                        if (devParameter.Value.Equals(System.DBNull.Value) == false)
                        {
                            // Wert in DB vorhanden
                            nud.Value = Convert.ToDecimal(devParameter.Value);
                        }
                        else
                        {
                            // keinen Wert in DB vorhanden, Default-Wert verwenden
                            string szMsg = "No Value defined. Assuming 0.\r\n\r\n"
                                + "ParameterName: " + devParameter.Name + "\r\n\r\n"
                                + "ParameterType: " + parameterType.Name;
                            Log_Warning(szMsg);
                            MessageBox.Show(szMsg
                                , "Reading database", MessageBoxButtons.OK, MessageBoxIcon.Warning);
                            nud.Value = Convert.ToDecimal(0);
                        }
                        break;
                }

            }
            // Cursor normal setzen
            this.Cursor    = OldCursor;

            Log_Info("Function " + (new StackFrame()).GetMethod().Name + "(...) Ende");
        }

        private void numericUpDown_Enter(System.Object sender, System.EventArgs e)
        {
            // Shows help for the spin box's parameter when it gets focus.
            Log_Info("Function " + (new StackFrame()).GetMethod().Name + "(...) Start");
            NumericUpDown nud = (NumericUpDown)sender;
            LkUiTagDataControl lkUiCtrl = (LkUiTagDataControl)nud.Tag;
            IDeviceParameter devParam = lkUiCtrl._DeviceParameter;
            
            DisplayHelp(devParam);
            Log_Info("Function " + (new StackFrame()).GetMethod().Name + "(...) Ende");
        }

        /// <summary>
        /// Überschrift erzeugen
        /// </summary>
        /// <param name="_parameter"></param>
        /// <returns></returns>
        public bool CreateHeadLine(ref IDeviceParameter _parameter)
        {
            // Adds a heading row: an empty label in the values column and the parameter's
            // description in the names column, both the same height so the rows stay aligned.
            Log_Info("Function " + (new StackFrame()).GetMethod().Name + "(...) Start");
            // Values are added before names in each row; both columns stack the same way, so rows
            // line up as long as every row adds one control to each column.
            CreateLabel(LkPanelPosition.ppValues, LkUiKonstanten.TableLabelHeight, "");
            CreateLabel(LkPanelPosition.ppNames, LkUiKonstanten.TableLabelHeight, _parameter);
            Log_Info("Function " + (new StackFrame()).GetMethod().Name + "(...) Ende");

            return true;
        }

        /// <summary>
        /// Textbox-Einzeiler erzeugen
        /// </summary>
        /// <param name="_parameter"></param>
        /// <param name="_nIndex"></param>
        /// <returns></returns>
        public bool CreateTextBoxLine(ref IDeviceParameter _parameter, int _nIndex)
        {
            // Adds a text box row; the name label takes the text box's height so both columns stay
            // aligned.
            Log_Info("Function " + (new StackFrame()).GetMethod().Name + "(...) Start");
            // TextBox here is a local variable named like the type.
            TextBox TextBox = CreateTextBox(LkPanelPosition.ppValues, ref _parameter, _nIndex);
            CreateLabel(LkPanelPosition.ppNames, TextBox.Size.Height, _parameter);
            Log_Info("Function " + (new StackFrame()).GetMethod().Name + "(...) Ende");
            return true;
        }

        /// <summary>
        /// 
        /// </summary>
        /// <param name="_parameter"></param>
        /// <param name="_nIndex"></param>
        /// <returns></returns>
        public bool CreateComboBoxLine(ref IDeviceParameter _parameter, int _nIndex)
        {
            // Adds a combo box row; the label takes the combo box's height, and the Graphics
            // object is used only to log the DPI.
            Log_Info("Function " + (new StackFrame()).GetMethod().Name + "(...) Start");
            ComboBox combo = CreateComboBox(LkPanelPosition.ppValues, ref _parameter, _nIndex);
            Graphics g = combo.CreateGraphics();
            Log_Info("ComboBox DPIX = " + Convert.ToString(g.DpiX));
            Log_Info("ComboBox DPIY = " + Convert.ToString(g.DpiY));
            // Graphics is disposed after the label is added, at the end of the method.
            CreateLabel(LkPanelPosition.ppNames, combo.Height, _parameter);
            Log_Info("ComboBox.Height = " + Convert.ToString(combo.Height));
            Log_Info("Function " + (new StackFrame()).GetMethod().Name + "(...) Ende");
            g.Dispose();
            return true;
        }

        /// <summary>
        /// 
        /// </summary>
        /// <param name="_parameter"></param>
        /// <param name="_nIndex"></param>
        /// <returns></returns>
        public bool CreateNumericUpDownLine(ref IDeviceParameter _parameter, int _nIndex)
        {
            // Adds a spin box row with a label of the same height.
            Log_Info("Function " + (new StackFrame()).GetMethod().Name + "(...) Start");
            NumericUpDown numUD = CreateNumericUpDown(LkPanelPosition.ppValues, ref _parameter, _nIndex);
            CreateLabel(LkPanelPosition.ppNames, numUD.Size.Height, _parameter);
            Log_Info("Function " + (new StackFrame()).GetMethod().Name + "(...) Ende");
            return true;
        }

        /// <summary>
        /// 
        /// </summary>
        /// <param name="_parameter"></param>
        /// <param name="_nIndex"></param>
        /// <returns></returns>
        public bool CreateLine(ref IDeviceParameter _parameter, int _nIndex)
        {
            // Picks the editor for a parameter by its base type. Enum and bool get a combo box,
            // float-named number or string types a text box, other numbers and strings a spin box,
            // and text a text box. etcNone adds nothing and only logs; any unknown type throws.
            Log_Info("Function " + (new StackFrame()).GetMethod().Name + "(...) Start");

            IParameterType parameterType = _parameter.Parameter.ParameterType;

            switch (parameterType.BaseType)
            {
                case EtecBaseType.etcEnum:
                case EtecBaseType.etcBool:
                    CreateComboBoxLine(ref _parameter, _nIndex);
                    break;
                case EtecBaseType.etcNumber:
                case EtecBaseType.etcString:
                    {
                        ParameterType parameterTypeInt = _parameter.Parameter.ParameterType;
                        // Same prefix test as in CreateTextBox and textBox_Leave, so the editor
                        // chosen here matches the parsing done there.
                        int nMinimum = Math.Min(parameterTypeInt.Name.Length, LkUiKonstanten.sNameLFloatPara.Length);
                        String sCheckParaType = parameterTypeInt.Name.Substring(0, nMinimum);
                        switch (sCheckParaType)
                        {
                            case LkUiKonstanten.sNameLFloatPara:
                                // Textbox erlauben
                                CreateTextBoxLine(ref _parameter, _nIndex);
                                break;
                            default:
                                // NumericUpDown
                                CreateNumericUpDownLine(ref _parameter, _nIndex);
                                break;
                        }
                        break;
                    }
                case EtecBaseType.etcText:
                        CreateTextBoxLine(ref _parameter, _nIndex);
                    break;
                // No control is added for etcNone, so neither column gets a row for this
                // parameter.
                case EtecBaseType.etcNone:
                        String sMsg = "Parametertype etecBTNone is not supported. ParameterName: " 
                                      + _parameter.Name;
                        Log_Warning(sMsg);
                    break;
                default:
                    throw new System.Exception("Ungültiger EtecBaseType");
            }
            Log_Info("Function " + (new StackFrame()).GetMethod().Name + "(...) Ende");
            return true;
        }

        /// <summary>
        /// 
        /// </summary>
        /// <param name="_parameter"></param>
        /// <returns></returns>
        public bool CreatePictureLine(ref IDeviceParameter _parameter)
        {
            // Adds a picture row; the picture file name is the parameter's DefaultValue, and the
            // label takes the picture box's height.
            Log_Info("Function " + (new StackFrame()).GetMethod().Name + "(...) Start");
            // Convert.ToString of a DBNull default gives an empty name, which CreatePictureBox
            // turns into an empty 20 by 20 box.
            PictureBox pictBox = CreatePictureBox(LkPanelPosition.ppValues,Convert.ToString(_parameter.Parameter.DefaultValue));
            Graphics g = pictBox.CreateGraphics();
            Log_Info("PictureBox DpiX: " + g.DpiX);
            Log_Info("PictureBox DpiY: " + g.DpiY);
            g.Dispose();
            CreateLabel(LkPanelPosition.ppNames, pictBox.Height, _parameter);
            Log_Info("Function " + (new StackFrame()).GetMethod().Name + "(...) Ende");
            return true;
        }

        /// <summary>
        /// 
        /// </summary>
        /// <param name="_ePanelPos"></param>
        /// <param name="_sName"></param>
        /// <returns></returns>
        public PictureBox CreatePictureBox(LkPanelPosition _ePanelPos, String _sName)
        {
            // Creates a light green picture box from an image file in the assembly directory,
            // sized to the image plus 4 pixels for the 3D border. An unloadable image is reported
            // and replaced by the first image of imageListNodes.
            Log_Info("Function " + (new StackFrame()).GetMethod().Name + "(...) Start");
            PictureBox pict = new PictureBox();

            pict.BackColor = System.Drawing.Color.LightGreen;
            pict.BorderStyle = System.Windows.Forms.BorderStyle.Fixed3D;
            pict.Dock = DockStyle.Top;

            // PictureBild in Panel hängen
            if (_sName != "")
            {
                String sTmp = this.GetType().Assembly.Location;
                String path = System.IO.Path.GetDirectoryName(sTmp);
                Image image;
                
                try
                {
                    image = Image.FromFile(path + "\\" + _sName);
                    pict.Image = image;
                }
                catch (System.OutOfMemoryException)
                {
                    image = imageListNodes.Images[0];
                    String sMsg = "Unable to load picture\r\n\r\n"
                        + path + "\\" + _sName
                        + "\r\n\r\nWrong type?";
                    MessageBox.Show(sMsg, "Warning", MessageBoxButtons.OK, MessageBoxIcon.Warning);
                }
                catch (System.IO.FileNotFoundException e)
                {
                    image = imageListNodes.Images[0];
                    String sMsg = "Unable to load picture\r\n\r\n"
                                  + e.Message;
                    MessageBox.Show(sMsg, "Warning", MessageBoxButtons.OK, MessageBoxIcon.Warning);
                }
                // Clientsize = 4x4 Pixel größer als Image.Size
                pict.Image = image;

                pict.Height = image.Height + 4;
                pict.Width = image.Width + 4;

                Log_Info("image: Height: " + image.Height + " Width: " + image.Width);
                Log_Info("picbox: Height: " + pict.Height + " Width: " + pict.Width);
            }
            else
            {
                // An empty name produces a 20 by 20 box with no image, which buildTable measures
                // like a plain control.
                pict.Size = new Size(20, 20);
            }


            switch (_ePanelPos)
            {
                case LkPanelPosition.ppNames:
                    panelNames.Controls.Add(pict);
                    break;
                case LkPanelPosition.ppValues:
                    panelValues.Controls.Add(pict);
                    break;
                default:
                    String sMsg = "Invalid LkPanelPosition Value";
                    Log_Error(sMsg);
                    MessageBox.Show(sMsg);
                    break;
            }

            Log_Info("Function " + (new StackFrame()).GetMethod().Name + "(...) Ende");
            return pict;
        }

        /// <summary>
        /// 
        /// </summary>
        /// <param name="_UIParams"></param>
        /// <param name="_uiPara"></param>
        /// <param name="_DevParams"></param>
        /// <param name="_alPara"></param>
        private void getSubParameters(UIParameters _UIParams, IUIParameter _uiPara, IDeviceParameters _DevParams, ref ArrayList _alPara)
        {
            // Collects, depth first, the visible non-page parameters below _uiPara that have read
            // or read-write access, skipping help-type parameters. It descends into every visible
            // parameter whatever its access, so readable descendants of hidden-access parameters
            // are still found.
            Log_Info("Function " + (new StackFrame()).GetMethod().Name + "(...) Start");
            String sUIParaPath = "";
            foreach (IUIParameter uiPara in _uiPara.DependentParameters)
            {
                Log_Info("Prüfe: Name: " + uiPara.Name + " DON: " + Convert.ToString(uiPara.DisplayOrder));
                // The progress bar advances once per examined dependent.
                progressBarPara.Increment(1);

                // Page parameters belong to their own tree node, so the walk stops there.
                if (uiPara.IsPageParameter == false)
                {
                    if (uiPara.ParameterType.Name != LkUiKonstanten.sNameHelpPara)
                    {
                        sUIParaPath = uiPara.get_Path(_UIParams);
                        IDeviceParameter devPara = GetDeviceParameterFromPath(sUIParaPath, _DevParams);
                        if (devPara.Visible == true)
                        {
                            if ( (uiPara.LowAccess == EtecParameterAccessRight.etcReadWriteAccess) ||
                                 (uiPara.LowAccess == EtecParameterAccessRight.etcReadAccess))
                            {
                                int nDisplayOrder = uiPara.DisplayOrder;
                                int nIndex = 0;
                                bool fInsert = false;
                                // Inserts before the first entry with a lower DisplayOrder,
                                // otherwise appends. Example: list [30, 10] and DisplayOrder 20
                                // gives [30, 20, 10]. buildTable re-sorts the whole list
                                // afterwards.
                                foreach (IUIParameter uiParaInList in _alPara)
                                {
                                    if (nDisplayOrder > uiParaInList.DisplayOrder)
                                    {
                                        _alPara.Insert(nIndex, uiPara);
                                        fInsert = true;
                                        break;
                                    }
                                    nIndex++;
                                }
                                if (fInsert == false)
                                {
                                    _alPara.Add(uiPara);
                                }
                            }
                            // The recursion runs after the parent is placed, so nested parameters
                            // join the same flat list.
                            getSubParameters(_UIParams, uiPara, _DevParams, ref _alPara);
                        }
                    }
                }
            }
            Log_Info("Function " + (new StackFrame()).GetMethod().Name + "(...) Ende");
        }

        /// <summary>
        /// 
        /// </summary>
        /// <param name="_UIParams"></param>
        /// <param name="_node"></param>
        private void buildTable(UIParameters _UIParams, TreeNode _node)
        {
            // Rebuilds the right-hand table for a tree node. It gathers the node's visible
            // readable parameters and their nested non-page descendants, sorts them, and clears
            // both columns. It then creates one row per parameter, measures the controls to size
            // the columns, and shows either the table or the no-parameter label.
            Log_Info("Function " + (new StackFrame()).GetMethod().Name + "(...) Start");
            Cursor    OldCursor = this.Cursor;
            this.Cursor    = Cursors.WaitCursor;

            int nCount = 0;
            int nIndex = 0;
            IDeviceParameter    devPara;
            String sUIParaPath = "";

            labelNoParameter.Hide();
            progressBarPara.Value = 0;
            
            IDeviceParameters devParams;
            IDeviceParameter devParameter;

            LkUiTagDataNode lkUiDataNode = (LkUiTagDataNode)_node.Tag;
            devParams = _theDevice.DeviceParameters;
            // The node tag's path leads to the page's device parameter, whose UI dependents define
            // the table rows.
            devParameter = GetDeviceParameterFromPath(lkUiDataNode._sPath, devParams);
            
            // Liste der gültigen Parameter aufbauen, DisplayOrder für Sortierung mit speichern
            ArrayList alPara = new ArrayList();
            foreach (IUIParameter uiPara in devParameter.Parameter.DependentParameters)
            {
                Log_Info("Prüfe Name: " + uiPara.Name + " DON: " + Convert.ToString(uiPara.DisplayOrder));
                progressBarPara.Increment(1);

                if (uiPara.IsPageParameter == false)
                {
                    sUIParaPath = uiPara.get_Path(_UIParams);
                    devPara = GetDeviceParameterFromPath(sUIParaPath, devParams);
                    if (devPara.Visible == true)
                    {
                        if ( (uiPara.LowAccess == EtecParameterAccessRight.etcReadWriteAccess) ||
                             (uiPara.LowAccess == EtecParameterAccessRight.etcReadAccess))
                        {
                            nCount = uiPara.DisplayOrder;
                            nIndex = 0;
                            // Dem Array anhängen
                            alPara.Add(uiPara);
                        }
                        // Descends into every visible non-page dependent, even one that is not
                        // itself added.
                        getSubParameters(_UIParams, uiPara, devParams, ref alPara); 
                    }
                }
            }

            // Sortieren der Liste nach DON
            alPara.Sort(new LkIUiParameterSortGreater());

            // alle Controls aus Panel löschen
            panelNames.Hide();
            panelValues.Hide();
            // Clearing removes every editor of the previous page; their Leave handlers have
            // already run, since selecting a node moves focus to the tree first.
            panelNames.Controls.Clear();
            panelValues.Controls.Clear();

            // Hilfetext-RichTextBox löschen
            richTextBoxHelp.Clear();

            // Panel erzeugen und Parameter eintragen
            Log_Info("Parameterliste auslesen und anzeigen");
            nCount = alPara.Count;
            nIndex = 0;
            
            // Rows are added in sorted order. Since each top-docked control sits above the earlier
            // ones, the last added row is shown at the top.
            foreach (IUIParameter uiPara in alPara)
            {
                nIndex++;
                String szPath = uiPara.get_Path(_UIParams);
                    devPara = GetDeviceParameterFromPath(szPath, devParams);
                progressBarPara.Increment(1);
                
                Log_Info("Name " + devPara.Name + " DON: " + Convert.ToString(devPara.Parameter.DisplayOrder));
                
                // Unterscheidung der verschiedenen Parametertypen (-> HeadLine, text vs. combobox, etc.)
                switch (uiPara.ParameterType.Name)
                {
                    case LkUiKonstanten.sNameHeader:
                        CreateHeadLine(ref devPara);
                        break;
                    case LkUiKonstanten.sNamePicture:
                        CreatePictureLine(ref devPara);
                        break;
                    default:
                        // nCount counts down from the number of rows, so the row shown at the top
                        // receives the lowest TabIndex and tabbing runs downward.
                        CreateLine(ref devPara, nCount);
                        break;
                }
                nCount --;
            }

            int nWidthPanelNames = 0;
            int nWidthPanelValues = 0;
            int nHeightPanelValues = 0;
            int nWidthLabel;
            int nHeightCtrl;

            // Measures only when at least one row was processed; otherwise the columns fall back
            // to their minimum widths.
            if (nIndex > 0)
            {
                nHeightPanelValues = 0;
                
                // Total height is the sum of the values column's control heights, applied to both
                // columns so they scroll together.
                foreach (Control ctrl in panelValues.Controls)
                {
                    Graphics g = ctrl.CreateGraphics();
                    SizeF sizef = new SizeF(0.0F, 0.0F);
                    nWidthLabel = 0;
                    nHeightCtrl = 0;

                    if (ctrl is ComboBox)
                    {
                        ComboBox cb = (ComboBox)ctrl;
                        Graphics gb = cb.CreateGraphics();

                        // ComboBox: alle Einträge prüfen, breitester bestimmt die Breite
                        foreach (String sLine in cb.Items)
                        {
                            // The widest combo box item decides the column width, padded by
                            // TableTextSizeBroadening.
                            sizef = g.MeasureString(sLine, cb.Font);
                            Int32 NumForWidth = Convert.ToInt32(sizef.Width) + LkUiKonstanten.TableTextSizeBroadening;

                            nWidthPanelValues = Math.Max(nWidthPanelValues, NumForWidth);
                        }
                        Log_Info("CtrlHeight: " + ctrl.Height);
                        Log_Info("ComboBoxHeight: " + cb.Height);
                        Log_Info("ComboBoxBoundsHeight: " + cb.Bounds.Height);
                        Log_Info("ComboBoxText: " + cb.Text);

                        // The first table after a start adds 1 pixel at up to 96 DPI and 2 above.
                        if (m_fTableBefore == true)
                        {
                            nHeightCtrl = cb.Height;
                        }
                        else
                        {
                            if (gb.DpiX <= 96)
                            {
                                nHeightCtrl = cb.Height + 1;
                            }
                            else
                            {
                                nHeightCtrl = cb.Height + 2;
                            }
                        }

                        gb.Dispose();
                    }
                    else if (ctrl is PictureBox && ((PictureBox)ctrl).Image != null)
                    {
                       PictureBox pb = (PictureBox)ctrl;
                        int NumForWidth = 0;
                        // Above or below 96 DPI, the first picture's box is resized from the image
                        // size scaled by 96/DpiX plus fixed offsets. Example: a 100 by 50 image at
                        // 120 DPI gives 80 - 6 + 4 = 78 wide and 40 + 3 + 4 = 47 high. Both
                        // dimensions scale by DpiX.
                        if (m_fPicBoxWorkaround == true && g.DpiX != 96)
                        {
                            // Workaround für falsch skalierte Picturebox
                            Log_Info("Workaround für Picturebox");
                            float fOffsetOriginX = -6.0F;
                            float fOffsetOriginY = 3.0F;
                            float fPicBoxWidthNeededAutoPadding = pb.Image.Width  * 96 / g.DpiX;
                            float fPicBoxHeightNeededAutoPadding = pb.Image.Height * 96 / g.DpiX;
                            float fPicBoxWidth = fPicBoxWidthNeededAutoPadding + fOffsetOriginX + 4.0F;
                            float fPicBoxHeight = fPicBoxHeightNeededAutoPadding + fOffsetOriginY + 4.0F;
                            NumForWidth = Convert.ToInt32(fPicBoxWidth);
                            nHeightCtrl = Convert.ToInt32(fPicBoxHeight);
                            ctrl.Height = nHeightCtrl;
                        }
                        else
                        {
                            // standard case
                            NumForWidth = pb.Image.Width + 4;
                            nHeightCtrl = ctrl.Height;
                        }
                        // Cleared after any picture with an image, so only the first such picture
                        // per start gets the correction.
                        m_fPicBoxWorkaround = false;

                        nWidthPanelValues = Math.Max(nWidthPanelValues, NumForWidth);
                        Log_Info("nWidthPb = " + NumForWidth);

                    }
                    else
                    {
                        sizef = g.MeasureString(ctrl.Text, ctrl.Font);
                        nWidthLabel = Convert.ToInt32(sizef.Width) + LkUiKonstanten.TableTextSizeBroadening;
                        nWidthPanelValues = Math.Max(nWidthPanelValues, nWidthLabel);
                        nHeightCtrl = ctrl.Height;
                    }
                        
                    // Each control's height adds to the column height; pictures and combo boxes
                    // use the heights computed above.
                    nHeightPanelValues = nHeightPanelValues + nHeightCtrl;

                    g.Dispose();
                }
                    
                // Both columns get the same height, which keeps rows aligned while panelParameters
                // scrolls.
                panelNames.Height = nHeightPanelValues;
                panelValues.Height = nHeightPanelValues;
                    
                Log_Info("panelNames/Values.Height = " + Convert.ToString(panelNames.Height));

                // Breite der panelNames ermitteln
                foreach (Control ctrl in panelNames.Controls)
                {
                    Graphics g = ctrl.CreateGraphics();

                    SizeF sizef = g.MeasureString(ctrl.Text, ctrl.Font);
                    nWidthLabel = Convert.ToInt32(sizef.Width) + LkUiKonstanten.TableTextSizeBroadening;

                    // A width equal to the bare padding means an empty text, which then adds no
                    // width; this keeps empty heading labels from widening the column.
                    if (nWidthLabel == LkUiKonstanten.TableTextSizeBroadening)
                    {
                        nWidthLabel = 0;
                    }

                    nWidthPanelNames = Math.Max(nWidthPanelNames, nWidthLabel);
                    
                    g.Dispose();

                }
            }

            // Breite des Panels Names setzen
            panelNames.Width = Math.Max(nWidthPanelNames, lkUiPluginParameter.nMinNameColumnWidth);
            // Breite des Panels Values setzen
            panelValues.Width = Math.Max(nWidthPanelValues, lkUiPluginParameter.nMinValueColumnWidth);

            // The columns now have their final widths: the values column is at least
            // nMinValueColumnWidth wide and the names column at least nMinNameColumnWidth; next
            // the values column moves to the right of the names column and panelParameters takes
            // both widths.
            Log_Info("panelValues.Width = " + panelValues.Width);
                   
            // Versatz für Panel Values
            panelValues.Location = new Point(panelNames.Width, 0);

            // Breite des panelParameters ist Breite von Namen + Werte
            panelParameters.Width = panelNames.Width + panelValues.Width;

            // Ausgabe der Panel Names/Values
            panelValues.Refresh();

            // in panelParameters bei nCount>0 anzeigen, sonst Info über keine Parameter anzeigen
            if (panelNames.Controls.Count > 0)
            {
                // m_fTableBefore changes how combo box heights are taken in the next buildTable
                // call.
                panelNames.Show();
                panelValues.Show();
                m_fTableBefore = true;
            } 
            else
            {
                // With no rows, the centered no-parameter text from the settings page is shown
                // instead.
                labelNoParameter.Show();
                m_fTableBefore = false;
            }

            progressBarPara.Value = 0;

            this.Cursor    = OldCursor;
            Log_Info("Function " + (new StackFrame()).GetMethod().Name + "(...) Ende");
        }

        /// <summary>
        /// 
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void treeViewParameter_AfterSelect(object sender, TreeViewEventArgs e)
        {
            // Builds the table for a newly selected tree node, unless a combo box write is still
            // running.
            Log_Info("Function " + (new StackFrame()).GetMethod().Name + "(...) Start");
            Log_Info("Knoten: " + e.Node.Text);
            // Returns before SelectedNode changes, so edits during a combo box write still target
            // the original node.
            if (fComboBoxLeaveActive == true)
            {
                Log_Info("Function " + (new StackFrame()).GetMethod().Name + "(...) SofortEnde");
                return;
            }

            // aktuell ausgewählter Knoten
            SelectedNode = e.Node;

            IApplicationProgram thePR;
            UIParameters        oUIParams;
            IUIParameter        uiPara;
            IDeviceParameters   devParams;
            IDeviceParameter    devPara;
            LkUiTagDataNode     lkTagData;
            thePR = _theDevice.ApplicationProgram;
            oUIParams = thePR.UIParameters;
            lkTagData = (LkUiTagDataNode)e.Node.Tag;
            devParams = _theDevice.DeviceParameters;
            devPara = GetDeviceParameterFromPath(lkTagData._sPath, devParams);


            // The table is rebuilt on every selection, including reselecting the same page after a
            // rebuild.
            buildTable(oUIParams, e.Node);

            Log_Info("Function " + (new StackFrame()).GetMethod().Name + "(...) Ende");
        }


        private void UpdateSelectedNode()
        {
            // Rebuilds the selected node's subtree up to 5 levels and then its table, after a
            // value change that may show or hide dependent parameters. SelectedNode must be set
            // before this runs.
            Log_Info("Function " + (new StackFrame()).GetMethod().Name + "(...) Start");
 
            IApplicationProgram thePR;
            UIParameters        oUIParams;
            IUIParameter        uiPara;
            TreeNode            selectedNode = SelectedNode;
            // Untergeordnete Knoten löschen
            selectedNode.Nodes.Clear();

            IDeviceParameters   devParams;
            IDeviceParameter    devPara;
            LkUiTagDataNode     lkTagData;
            thePR = _theDevice.ApplicationProgram;
            oUIParams = thePR.UIParameters;
            devParams = _theDevice.DeviceParameters;
            lkTagData = (LkUiTagDataNode)selectedNode.Tag;
            
            devPara = GetDeviceParameterFromPath(lkTagData._sPath, devParams);
            uiPara = devPara.Parameter;

            // The node is already marked examined, so BuildTree fills its cleared children again;
            // new nodes at the last level receive dummies.
            BuildTree(uiPara, selectedNode, oUIParams, 5);
            buildTable(oUIParams, selectedNode);

            Log_Info("Function " + (new StackFrame()).GetMethod().Name + "(...) Ende");
        }

        private void panelParameters_SizeChanged(object sender, EventArgs e)
        {
        }

        private void panelParameters_Resize(object sender, EventArgs e)
        {
            // Selecting the tree moves focus out of any editor, and the editor's Leave handler
            // then writes its value back.
            Log_Info("Function " + (new StackFrame()).GetMethod().Name + "(...) Start");
            treeViewParameter.Select();
            Log_Info("Function " + (new StackFrame()).GetMethod().Name + "(...) Ende");
        }

        private void FormLkUiPlugInDialog_Click(object sender, EventArgs e)
        {
            Log_Info("Function " + (new StackFrame()).GetMethod().Name + "(...) Start");
            // A click on the form's background also moves focus to the tree, which commits the
            // current editor through its Leave handler.
            treeViewParameter.Select();
            Log_Info("Function " + (new StackFrame()).GetMethod().Name + "(...) Ende");
        }

        private void panelParameters_Click(object sender, EventArgs e)
        {
            Log_Info("Function " + (new StackFrame()).GetMethod().Name + "(...) Start");
            // A click on the empty parameter area does the same.
            treeViewParameter.Select();
            Log_Info("Function " + (new StackFrame()).GetMethod().Name + "(...) Ende");
        }

        private void FormLkUiPlugInDialog_Closed(object sender, EventArgs e)
        {
            // Moving focus on close lets the last editor's Leave handler run before the logs are
            // flushed.
            Log_Info("Function " + (new StackFrame()).GetMethod().Name + "(...) Start");
            treeViewParameter.Select();
            Log_Info("Function " + (new StackFrame()).GetMethod().Name + "(...) Ende");

            // Log schreiben
            Debug.Flush();
            // Flushes both Debug and Trace listeners so log output reaches its destination after
            // the dialog closes.
            Trace.Flush();
        }

        private void treeViewParameter_Click(object sender, EventArgs e)
        {
            // Clicking the tree commits the current editor by taking focus.
            Log_Info("Function " + (new StackFrame()).GetMethod().Name + "(...) Start");
            treeViewParameter.Select();
            Log_Info("Function " + (new StackFrame()).GetMethod().Name + "(...) Ende");
        }

        // Nichts zu erledigen
        private void panelParameters_DoubleClick(object sender, EventArgs e)
        {
        }

        private void treeViewParameter_BeforeExpand(object sender, TreeViewCancelEventArgs e)
        {
            // Loads a node's children the first time it is expanded. It removes the dummy child
            // that BuildTree added and builds one level, so each level is read from the database
            // only on demand.
            Log_Info("Function " + (new StackFrame()).GetMethod().Name + "(...) Start");
            if (((LkUiTagDataNode)e.Node.Tag)._fExamined == false)
            {
                TreeNode selectedNode = SelectedNode;
                // SelectedNode points at the expanding node only while its children are built, and
                // is restored afterwards so edits still target the page shown in the table.
                SelectedNode = e.Node;

                IApplicationProgram thePR;
                UIParameters        oUIParams;
                IUIParameter        uiPara;
                LkUiTagDataNode     lkTagData;
                IDeviceParameters   devParams;
                IDeviceParameter    devPara;

                thePR = _theDevice.ApplicationProgram;
                oUIParams = thePR.UIParameters;
                lkTagData = (LkUiTagDataNode)e.Node.Tag;
                devParams = _theDevice.DeviceParameters;
                String szPath = lkTagData._sPath;
                    devPara = GetDeviceParameterFromPath(szPath, devParams);
                uiPara = devPara.Parameter;
                    
                // Löschen des Platzhalterknotens(falls vorhanden)
                if (e.Node.Nodes.Count == 1)
                {
                // A single child with the dummy text is the placeholder; real children are left
                // alone.
                if (e.Node.Nodes[0].Text == LkUiKonstanten.sDummyName)
                    {
                        e.Node.Nodes[0].Remove();
                    }
                }

                // The one level built here gives each new child page its own dummy, so further
                // expansion repeats this step.
                BuildTree(uiPara, e.Node, oUIParams, 1);
                SelectedNode = selectedNode;
            }
            Log_Info("Function " + (new StackFrame()).GetMethod().Name + "(...) Ende");
        }

        /// <summary>
        /// 
        /// </summary>
        /// <param name="parameter"></param>
        /// <returns></returns>
        public DialogResult ConfirmDeletingAssociatedObjects(IUIParameter parameter)
        {
            // Checks whether any communication object depending on the parameter is connected. It
            // asks Yes or No at the first connected one and returns the answer, or returns Retry
            // when none is connected.
            Log_Info("Function " + (new StackFrame()).GetMethod().Name + "(...) Start");
            // Retry means no connected object was found, and callers read it as permission to
            // check further.
            DialogResult ret = DialogResult.Retry;

            IApplicationProgram theProg = _theDevice.ApplicationProgram;
            ICommunicationObjects oCommObjects = theProg.CommunicationObjects;
            IDeviceCommunicationObjects oDeviceOjects = _theDevice.DeviceCommunicationObjects;
			
			IRefCommunicationObjects oComObjects;
            string szComObjectPath = "";

            oComObjects = parameter.DependentCommunicationObjects;
            Log_Info(@"" + parameter.Name + ", Abhängige Objekte: " + oComObjects.Count);
            // Paths are taken relative to the program's communication objects and looked up in the
            // device object cache.
            foreach (ICommunicationObject comObj in oComObjects)
            {
                szComObjectPath = comObj.get_Path(oCommObjects);
                IDeviceCommunicationObject devOjek = GetConnectedDeviceObjectFromPath(szComObjectPath, oDeviceOjects);
                // Only the first connected object leads to the question; the rest are not
                // examined.
                if (devOjek != null)
                {
                    Log_Info("Objekt mit Verbindungen sichtbar: " + devOjek.Name);
                    ret = System.Windows.Forms.MessageBox.Show(lkUiPluginParameter.sMsgAssocWarn, 
                                                               lkUiPluginParameter.sCapAssocWarn,
                                                               MessageBoxButtons.YesNo, MessageBoxIcon.Warning);
                    Log_Info("Return: " + ret.ToString());
                    Log_Info("Function " + (new StackFrame()).GetMethod().Name + "(...) Ende 1");
                    return ret;
                }
            }
            Log_Info("Return: " + ret.ToString());
            Log_Info("Function " + (new StackFrame()).GetMethod().Name + "(...) Ende 2");
            return ret; 
        }

        /// <summary>
        /// Parameterprüfung nach verbundenen Objekten
        /// </summary>
        /// <param name="_parameter"></param>
        /// <returns></returns>
        public DialogResult CheckParameters(IUIParameter _parameter)
        {
            // Decides whether a parameter may change. If its own objects are connected, the user's
            // answer decides. Otherwise its visible dependents are checked recursively, and Retry
            // from that check becomes Yes. The result is always Yes or No.
            Log_Info("Function " + (new StackFrame()).GetMethod().Name + "(...) Start");
            DialogResult ret;
            ret = DialogResult.Yes;
            DialogResult ret2;             
            // A direct Yes or No from the user ends the check without looking at dependents.
            ret2 = ConfirmDeletingAssociatedObjects(_parameter);
            switch (ret2)
            {
                case DialogResult.Retry: // Verbundene Objekte vorhanden
                    // gefundene AbhängikeitsParameter prüfen
                    ret = CheckAllDependentParameters(_parameter);
                    ret2 = ret;
                    switch (ret2)
                    {
                        // No connected object anywhere below the parameter means the change is
                        // allowed without asking.
                        case DialogResult.Retry:
                            ret = DialogResult.Yes;
                            Log_Info("Return: " + ret.ToString());
                            Log_Info("Function " + (new StackFrame()).GetMethod().Name + "(...) Ende 4");
                            return ret;
                        case DialogResult.Yes:
                            Log_Info("Return: " + ret.ToString());
                            Log_Info("Function " + (new StackFrame()).GetMethod().Name + "(...) Ende 5");
                            return ret;
                        case DialogResult.No:
                            Log_Info("Return: " + ret.ToString());
                            Log_Info("Function " + (new StackFrame()).GetMethod().Name + "(...) Ende 6");
                            return ret;
                    }
                    break;
                case DialogResult.Yes: // Keine verbundenen Objekte vorhanden
                    ret = DialogResult.Yes;                 
                    Log_Info("Return: " + ret.ToString());
                    Log_Info("Function " + (new StackFrame()).GetMethod().Name + "(...) Ende 1");
                    return ret;
                case DialogResult.No: // Verbundene Objekte vorhanden und löschen nicht erlaubt
                    ret = DialogResult.No;                 
                    Log_Info("Return: " + ret.ToString());
                    Log_Info("Function " + (new StackFrame()).GetMethod().Name + "(...) Ende 2");
                    return ret;
            }
            Log_Info("Return: " + ret.ToString());
            Log_Info("Function " + (new StackFrame()).GetMethod().Name + "(...) Ende 3");
            return ret;
        }

        /// <summary>
        /// Überprüfung aller abhängigen Parameter
        /// </summary>
        /// <param name="_parameter"></param>
        /// <returns></returns>
        public DialogResult CheckAllDependentParameters(IUIParameter _parameter)
        {
            // Walks the visible dependents in order and asks about the first one with connected
            // communication objects. The answer, Yes or No, ends the walk at once, and later
            // siblings are not checked. Returns Retry when no visible dependent in the subtree has
            // connected objects.
            Log_Info("Function " + (new StackFrame()).GetMethod().Name + "(...) Start");
            DialogResult ret, ret2;
            ret = DialogResult.Retry;
            ret2 = DialogResult.Yes;
            IDeviceParameter    devPara;

            RefUIParameters oDepParams = _parameter.DependentParameters;
            Log_Info("Abhängige Parameter: " + Convert.ToString(oDepParams.Count));

            // A parameter without dependents returns Retry at once.
            if (oDepParams.Count > 0)
            {
                foreach (IUIParameter uiPara in oDepParams)
                {
                    devPara = GetDeviceParameterFromPath(uiPara.get_Path(_theDevice.ApplicationProgram.UIParameters),
                        _theDevice.DeviceParameters);
                    Log_Info("DevParameter gefunden " + devPara.Name);
                    // Hidden dependents are skipped together with their own dependents.
                    if (devPara.Visible == true)
                    {
                        ret = ConfirmDeletingAssociatedObjects(uiPara);
                        switch (ret)
                        {
                            // Without connected objects on this dependent, its own dependents are
                            // checked before moving on to the next sibling.
                            case DialogResult.Retry: // Verbundene Objekte vorhanden
                                ret2 = CheckAllDependentParameters(uiPara);
                                switch (ret2)
                                {
                                    // Retry from below continues with the next sibling.
                                    case DialogResult.Retry:
                                        // keine Aktion
                                        break;
                                    case DialogResult.Yes:
                                        Log_Info("Return: " + ret.ToString());
                                        Log_Info("Function " + (new StackFrame()).GetMethod().Name + "(...) Ende 4");
                                        return ret2;
                                    case DialogResult.No:
                                        Log_Info("Return: " + ret.ToString());
                                        Log_Info("Function " + (new StackFrame()).GetMethod().Name + "(...) Ende 5");
                                        return ret2;
                                }
                                break;
                            // A Yes from the user for one dependent allows the change without
                            // checking further dependents.
                            case DialogResult.Yes: // Keine verbundenen Objekte vorhanden
                                ret = DialogResult.Yes;                 
                                Log_Info("Return: " + ret.ToString());
                                Log_Info("Function " + (new StackFrame()).GetMethod().Name + "(...) Ende 1");
                                return ret;
                            case DialogResult.No: // Verbundene Objekte vorhanden und löschen nicht erlaubt
                                ret = DialogResult.No;                 
                                Log_Info("Return: " + ret.ToString());
                                Log_Info("Function " + (new StackFrame()).GetMethod().Name + "(...) Ende 2");
                                return ret;
                        }
                    }
                }
            }
            Log_Info("Return: " + ret.ToString());
            Log_Info("Function " + (new StackFrame()).GetMethod().Name + "(...) Ende 3");
            return ret;
        }

        #region Logging

        /// <summary>
        /// 
        /// </summary>
        /// <param name="_sInfo"></param>
        public void Log_Intern(String _sInfo)
        {
            // auf Fensterlog.out
            System.Diagnostics.Debug.WriteLine(DateTime.Now.ToString("HH:mm:ss.fff ") + _sInfo);
        }

        /// <summary>
        /// 
        /// </summary>
        /// <param name="_sInfo"></param>
        public void Log_Info(String _sInfo)
        {
            // auf Fensterlog.out
            System.Diagnostics.Debug.WriteLine(DateTime.Now.ToString("HH:mm:ss.fff ") + _sInfo);
            // Info lines go to Debug listeners, which the compiler keeps only in builds defining
            // DEBUG, and always to log; warnings and errors below use Trace instead.
            log.Log(LOGSEVERITY.logInfo, _sInfo);
        }

        /// <summary>
        /// 
        /// </summary>
        /// <param name="_sWarning"></param>
        public void Log_Warning(String _sWarning)
        {
            // auf Fensterlog.out
            System.Diagnostics.Trace.WriteLine(DateTime.Now.ToString("HH:mm:ss.fff ") + _sWarning);
            // Warnings go to Trace listeners with a timestamp and to log at warning severity.
            log.Log(LOGSEVERITY.logWarning, _sWarning);
        }

        /// <summary>
        /// 
        /// </summary>
        /// <param name="_sError"></param>
        public void Log_Error(String _sError)
        {
            // auf Fensterlog.out
            System.Diagnostics.Trace.WriteLine(DateTime.Now.ToString("HH:mm:ss.fff ") + _sError);
            // Errors go to Trace listeners with a timestamp and to log at error severity.
            log.Log(LOGSEVERITY.logError, _sError);
        }
        #endregion

        private void BtnCreateHelp_Click(object sender, EventArgs e)
        {
            // Writes the help template with the configured nesting depth; the button is visible
            // only when the .conf file enables it.
            CreateHelpFileTemplate(m_nHelpFileVerschachtelungstiefe);
        }

        /// <summary>
        /// 
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void buttonStandard_Click(object sender, System.EventArgs e)
        {
            // After one confirmation, sets every cached device parameter whose value differs from
            // its default back to that default, then rebuilds the tree from the root. Unlike the
            // editors, it runs no association check per parameter.
            Log_Info("Function " + (new StackFrame()).GetMethod().Name + "(...) Start");

            Cursor    OldCursor;
            OldCursor = this.Cursor;

            int nCountTotal = 0;
            int nCountReset = 0;
            int nCountOk = 0;

            // The warning text and caption come from the settings page; only Yes proceeds.
            if (MessageBox.Show(lkUiPluginParameter.sMsgResetWarn, 
                lkUiPluginParameter.sCapResetWarn,
                MessageBoxButtons.YesNo, MessageBoxIcon.Warning) == DialogResult.Yes)
            {
                this.Cursor    = Cursors.WaitCursor;

                // Walks the whole cache, so parameters that were never shown are reset too.
                foreach (LkUiDeviceParameter lkDevPara in m_alBufferDeviceParameter)
                {
                    nCountTotal ++;

                    IDeviceParameter devPara = lkDevPara.m_DeviceParameter;
                    
                    IUIParameter uiPara = devPara.Parameter;

                    // Equals compares the boxed values, so a value and a default of different
                    // boxed types count as different and are reset.
                    if (devPara.Value.Equals(uiPara.DefaultValue) == false)
                    {
                        Log_Info("Wert:    " + devPara.Value);
                        Log_Info("Default: " + uiPara.DefaultValue);

                        // Non-text values take the default as it is.
                        if (uiPara.ParameterType.BaseType != EtecBaseType.etcText)
                        {
                            devPara.Value = uiPara.DefaultValue;
                            Log_Info("Parameter zurückgesetzt: " + uiPara.Name);
                            nCountReset ++;
                        }
                        else
                        {
                            string sTmp;
                            sTmp = "";
                            // A text parameter with a default gets it as a string; without a
                            // default, a non-empty value is set to an empty string.
                            if (uiPara.DefaultValue.Equals(System.DBNull.Value) == false)
                            {
                                sTmp = (string) uiPara.DefaultValue;
                                devPara.Value = sTmp;
                                        
                                Log_Info("Parameter zurückgesetzt: " + uiPara.Name);
                                nCountReset ++;
                            }
                            else if ((string)devPara.Value != sTmp)
                            {
                                // Workaround: Text in Datenbank bleibt erhalten obwohl diese
                                // auf Leerstring gesetzt wird
                                devPara.Value = sTmp;
                                        
                                // Counts the forced empty-string write as a reset.
                                Log_Info("Parameter zurückgesetzt: " + uiPara.Name);
                                nCountReset ++;
                            }
                        }
                    }
                    else
                    {
                        nCountOk ++;
                    }
                }
                Log_Info("Para gesamt: " + nCountTotal);
                Log_Info("Para Reset: " + nCountReset);
                Log_Info("Para OK: " + nCountOk);
            
            
            
                // Neu bauen der Baumansicht
                IApplicationProgram thePR = _theDevice.ApplicationProgram;
                UIParameters        oUIParams = thePR.UIParameters;

                // The tree is hidden while its nodes are cleared and rebuilt.
                treeViewParameter.Hide();
                // Selecting the root before clearing moves the selection off the child nodes being
                // removed, and a change of selection rebuilds the table through AfterSelect.
                treeViewParameter.SelectedNode = m_rootNode;
                m_rootNode.Nodes.Clear();
                // Rebuilds one level as at startup; the newly created children get dummies again.
                BuildTree(m_UIRootPara, m_rootNode, oUIParams, 1);
                if (m_rootNode != null)
                {
                    m_rootNode.Expand();
                    treeViewParameter.SelectedNode = m_rootNode;
                }
                treeViewParameter.Show();

                this.Cursor    = OldCursor;
            }
            Log_Info("Function " + (new StackFrame()).GetMethod().Name + "(...) Ende");
        }

        /// <summary>
        /// 
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void buttonHelp_Click(object sender, EventArgs e)
        {
            // Opens the compiled help file named after the base name and the language reported by
            // Ets3Helper. It falls back to m_sDefaultLCID, and does nothing if neither file
            // exists.
            Log_Info("Function " + (new StackFrame()).GetMethod().Name + "(...) Start");

            // Uses the running application's language, while the RTF help in the constructor uses
            // the language from Localise.
            uint Ets3Language = Ets3Helper.CurrentRunningEts3Language;
            String sHelpFile = System.IO.Path.GetDirectoryName(m_sBaseName) + "\\" + System.IO.Path.GetFileNameWithoutExtension(m_sBaseName);
            sHelpFile = sHelpFile + "_" + Ets3Language.ToString() + ".chm";

            if (File.Exists(sHelpFile) == false)
            {
                // Pfad für Hilfdatei zusammensetzen inkl. bev. Sprache          
                sHelpFile = System.IO.Path.GetDirectoryName(m_sBaseName) + "\\" + System.IO.Path.GetFileNameWithoutExtension(m_sBaseName);
                sHelpFile = sHelpFile + "_" + m_sDefaultLCID + ".chm";
            }

            // Help.ShowHelp with an empty keyword opens the file at its default page.
            if (File.Exists(sHelpFile) == true)
            {
                System.Windows.Forms.Help.ShowHelp(this, sHelpFile, "");
            }             
    
            Log_Info("Function " + (new StackFrame()).GetMethod().Name + "(...) Ende");
        }

        /// <summary>
        /// Initialisierung der Plugin-Parameter über Textdateiwerte
        /// </summary>
        private void InitPlugin()
        {
            // Imports values from an XML text-config file into the device parameters. It runs from
            // ReadDatabase when the PlugInInit setting was 1. Each path attribute selects a
            // parameter whose value is set to the value attribute's string, with one retry after a
            // COMException.
            Log_Info("Function " + (new StackFrame()).GetMethod().Name + "(...) Start");
            // *.conf - Datei einlesen

            IApplicationProgram thePR = _theDevice.ApplicationProgram;
            IDeviceParameters devParams = _theDevice.DeviceParameters;
            IDeviceParameter devPara;

            String sParameterName = "";
            String sParameterValue = "";
            bool fParameterName = false;
            bool fParameterValue = false;
            bool fCOMException = false;

            // Pfad für Txtdatei zusammensetzen aus DLL-Name und aktueller Programmsprache
            uint Ets3Language = Ets3Helper.CurrentRunningEts3Language;
            
            // Example: base "dir\TSRTRPlugin.dll" and language 1031 give
            // "dir\TSRTRPlugin_Txt_1031.conf"; the default language code is used when that file is
            // missing.
            String sPathTxtFile = System.IO.Path.GetDirectoryName(m_sBaseName) + "\\" + System.IO.Path.GetFileNameWithoutExtension(m_sBaseName);
            sPathTxtFile = sPathTxtFile + "_Txt_" + Ets3Language.ToString() + ".conf";
  
            if (File.Exists(sPathTxtFile) == false)
            {
                // Pfad für Txtdatei zusammensetzen aus DLL-Name und default-Sprache
                sPathTxtFile = System.IO.Path.GetDirectoryName(m_sBaseName) + "\\" + System.IO.Path.GetFileNameWithoutExtension(m_sBaseName);
                sPathTxtFile = sPathTxtFile + "_Txt_" + m_sDefaultLCID + ".conf";
            }        
 
 
            // Without either file nothing is imported and no message is shown.
            if (File.Exists(sPathTxtFile) == true)
            {
                // Built exactly like the App element name in ReadDatabase's XML dump, so a dump
                // taken from the same program version matches.
                String szCreateXmlAPPNode = "App" + Convert.ToString(thePR.DeviceType) + "_" + Convert.ToString(thePR.Version);
                szCreateXmlAPPNode = szCreateXmlAPPNode.Replace(" ", "_");

                XmlDocument xmlDoc = new XmlDocument();
                // External resources are not resolved while loading; a parse error is not caught
                // in this method.
                xmlDoc.XmlResolver = null;

                // Datei laden
                xmlDoc.Load(sPathTxtFile);

                // Get all "RCD_FD" nodes.
                XmlNodeList RCD_FD_List = xmlDoc.GetElementsByTagName("RCD_FD");

                // Every RCD_FD element is searched, and within it only App elements named for this
                // device type and version are applied.
                foreach (XmlNode RCD_FD_Node in RCD_FD_List)
                {
                    // Get the child element nodes of this RCD_FD element.
                    XmlNodeList RCD_FD_NodeChilds = RCD_FD_Node.ChildNodes;

                    // Loop through each application element.
                    foreach (XmlNode APP_Node in RCD_FD_NodeChilds)
                        {
                            if (APP_Node.Name == szCreateXmlAPPNode)
                            { 
                                // Retrieve the child nodes of the application node.
                                XmlNodeList APP_NodeChilds = APP_Node.ChildNodes;
                                
                                // Get each node.
                                foreach (XmlNode oDevParam_Node in APP_NodeChilds)
                                {
                                    // Flags are reset for each element, so an element missing
                                    // either attribute is skipped rather than reusing values from
                                    // the previous one.
                                    fParameterName = false;
                                    fParameterValue = false;
                                    fCOMException = false;

                                    // Read the attributes of each node.
                                    foreach (XmlAttribute xmlAttrib in oDevParam_Node.Attributes)
                                    {
                                        if (xmlAttrib.Name == "path")
                                        {
                                            sParameterName = xmlAttrib.Value;
                                            fParameterName = true;
                                        }
                                        if (xmlAttrib.Name == "value")
                                        {
                                            sParameterValue = xmlAttrib.Value;
                                            fParameterValue = true;
                                        }
                                    }
                                    
                                    // Only elements with both a path and a value attribute are
                                    // applied.
                                    if (fParameterValue == true && fParameterName == true)
                                    {
                                        if (sParameterName != null)
                                        {
                                            // Mapping des gefundenen Pfades, auf den zugeh. DevParameter
                                            devPara = GetDeviceParameterFromPath(sParameterName, devParams);

                                            // Values are compared as strings, so an unchanged
                                            // value causes no write.
                                            if (sParameterValue != Convert.ToString(devPara.Value))
                                            {
                                                try
                                                {
                                                    Log_Info("Vor Para speichern Text Init");
                                                    // The string is handed to the device's Value
                                                    // property as it is, whatever the parameter type.
                                                    devPara.Value = sParameterValue;
                                                    Log_Info("Nach Para speichern");
                                                }
                                                catch (COMException)
                                                {
                                                    Log_Error("ParameterValue schreiben fehlgeschlagen, Name: " + devPara.Name
                                                        + " Value: " + devPara.Value);
                                                    fCOMException = true;
                                                }

                                                // 2. Schreibversuch bei Fehler durchführen
                                                if (fCOMException == true)
                                                {
                                                    // A second failure is shown as a warning and the
                                                    // import goes on with the next element.
                                                    try
                                                    {
                                                        Log_Info("Vor Para speichern Text 2. Versuch");
                                                        devPara.Value = sParameterValue;
                                                        Log_Info("Nach Para speichern 2. Versuch");
                                                    }
                                                    catch (COMException e)
                                                    {
                                                        Log_Error("ParameterValue schreiben erneut fehlgeschlagen, Name: " + devPara.Name
                                                            + " Value: " + devPara.Value);
                                                        MessageBox.Show("Error writing Database Value!\r\n\r\n"
                                                            + e.Message
                                                            , "Warning", MessageBoxButtons.OK, MessageBoxIcon.Warning);
                                                    }
                                                }
                                            }
                                        }
                                    }
                                }
                            }
                        }
                    }
                }
            Log_Info("Function " + (new StackFrame()).GetMethod().Name + "(...) Ende");
        }
	}
}
