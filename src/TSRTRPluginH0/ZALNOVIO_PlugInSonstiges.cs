/*
 * Supplies IComparer classes that order parameter objects by DisplayOrder or by path, plus small
 * record classes that hold the data for path-sorted device parameters and tree-node tags. Some
 * comparers compare two elements of the same type and suit Sort. Others cast their second argument
 * to a bare key (a string path or an int display order), so they only work in calls where the
 * second argument is the searched value, as in a binary search. All of them cast with as or a
 * direct cast, so an element of the wrong type throws rather than comparing.
 */
using System;
using System.Collections;
using System.Runtime.InteropServices;
using EIBA.Interop.EtecDOM;


namespace ZALNOVIO.TSRTRPluginH0
{
    #region Sortiereinrichtungen
    /// <summary>
    /// Sortier-Klasse
    /// </summary> 
    [ComVisible(false)]
    public class LkIUiEnumSortLess : IComparer
    {

        /// <summary>
        /// Negating y minus x gives x minus y, which sorts ascending by DisplayOrder: x=3, y=5
        /// returns -2, so x comes first. A non-enum argument becomes null through as and throws.
        /// </summary>
        int IComparer.Compare(Object x, Object y)
        {
            int nTemp;
            nTemp = (y as IParameterEnumValue).DisplayOrder - (x as IParameterEnumValue).DisplayOrder;
            return (nTemp * -1);
        }
    }
    /// <summary>
    /// Sortier-Klasse
    /// </summary>  
    [ComVisible(false)]
    public class LkIUiEnumSortGreater : IComparer
    {
        /// <summary>
        /// Returns y minus x, which sorts descending: x=3, y=5 returns 2, so x goes after y.
        /// </summary>
        int IComparer.Compare(Object x, Object y)
        {
            int nTemp;
            nTemp = (y as IParameterEnumValue).DisplayOrder - (x as IParameterEnumValue).DisplayOrder;
            return nTemp;
        }
    }




    /// <summary>
    /// Eintrag für Sortierung nach dem Pfad
    /// </summary>
    [ComVisible(false)]
    public class LkUiDeviceParameter
    {
        /// <summary>
        /// m_sPath is the key that both path comparers use, and they compare it without regard to
        /// case.
        /// </summary>
        public string m_sPath;
        public IDeviceParameter m_DeviceParameter;
        public string m_sName;
        public int m_nDon;
        public string m_sHierachiePath;
        public string m_sHelpPathId;

        /// <summary>
        /// Only the five-argument constructor sets the DON and the hierarchy path; the other two
        /// leave them at 0 and empty. m_sHelpPathId starts empty in all three.
        /// </summary>
        public LkUiDeviceParameter(string _sPath, IDeviceParameter _DeviceParameter, string sName)
        {
            m_sPath = _sPath;
            m_DeviceParameter = _DeviceParameter;
            m_sName = sName;
            m_nDon = 0;
            m_sHierachiePath = "";
            m_sHelpPathId = "";
            return;
        }

        /// <summary>
        /// This form leaves the name empty instead of taking it as an argument.
        /// </summary>
        public LkUiDeviceParameter(string _sPath, IDeviceParameter _DeviceParameter)
        {
            m_sPath = _sPath;
            m_sName = "";
            m_DeviceParameter = _DeviceParameter;
            m_nDon = 0;
            m_sHierachiePath = "";
            m_sHelpPathId = "";
            return;
        }

        public LkUiDeviceParameter(string _sPath, IDeviceParameter _DeviceParameter, string sName, Int32 _nDon, string _sHierachiePath)
        {
            m_sPath = _sPath;
            m_DeviceParameter = _DeviceParameter;
            m_sName = sName;
            m_nDon = _nDon;
            m_sHierachiePath = _sHierachiePath;
            m_sHelpPathId = "";
            return;
        }
    };


    [ComVisible(false)]
    public class LkUiDeviceParameterCompare : IComparer
    {
        /// <summary>
        /// Here y is the bare path string, not an LkUiDeviceParameter, and the comparison ignores
        /// case. To find elements, the list must already be sorted by the matching element comparer
        /// below.
        /// </summary>
        int IComparer.Compare(Object x, Object y)
        {
            int nTemp;
            nTemp = string.Compare(((LkUiDeviceParameter)x).m_sPath, (string)y, true);

            return nTemp;
        }
    }

    [ComVisible(false)]
    public class LkUiDeviceParameterSort : IComparer
    {
        /// <summary>
        /// The element-to-element form of the same case-insensitive path order, for sorting lists
        /// that are later searched by path.
        /// </summary>
        int IComparer.Compare(Object x, Object y)
        {
            int nTemp;
            nTemp = string.Compare(((LkUiDeviceParameter)x).m_sPath, ((LkUiDeviceParameter)y).m_sPath, true);

            return nTemp;
        }
    }






    /// <summary>
    /// Sortier-Klasse
    /// </summary> 
    [ComVisible(false)]
    public class LkIUiParameterGreater : IComparer
    {
        /// <summary>
        /// Here y is a bare int display order, and the result is negated: DisplayOrder 4 against
        /// key 7 gives (4-7)*-1 = 3. This matches a list sorted in descending order.
        /// </summary>
        int IComparer.Compare(Object x, Object y)
        {
            int nTemp;
            nTemp = ((x as IUIParameter).DisplayOrder - (int)y) * -1;
            return nTemp;
        }
    }

    /// <summary>
    /// Sortier-Klasse
    /// </summary> 
    [ComVisible(false)]
    public class LkIUiParameterLess : IComparer
    {
        /// <summary>
        /// Ascending form with an int key: DisplayOrder 4 against key 7 gives -3.
        /// </summary>
        int IComparer.Compare(Object x, Object y)
        {
            int nTemp;
            nTemp = (x as IUIParameter).DisplayOrder - (int)y;
            return nTemp;
        }
    }

    /// <summary>
    /// Sortier-Klasse
    /// </summary>
    [ComVisible(false)]
    public class LkIUiParameterSortLess : IComparer
    {

        /// <summary>
        /// Same double negation as the enum comparer: x minus y, ascending by DisplayOrder of
        /// IUIParameter.
        /// </summary>
        int IComparer.Compare(Object x, Object y)
        {
            int nTemp;
            nTemp = (y as IUIParameter).DisplayOrder - (x as IUIParameter).DisplayOrder;
            return (nTemp * -1);
        }
    }
    /// <summary>
    /// Sortier-Klasse
    /// </summary>  
    [ComVisible(false)]
    public class LkIUiParameterSortGreater : IComparer
    {
        /// <summary>
        /// y minus x, descending by DisplayOrder of IUIParameter.
        /// </summary>
        int IComparer.Compare(Object x, Object y)
        {
            int nTemp;
            nTemp = (y as IUIParameter).DisplayOrder - (x as IUIParameter).DisplayOrder;
            return nTemp;
        }
    }



    /// <summary>
    /// Sortier-Klasse
    /// </summary>  
    [ComVisible(false)]
    public class LkUiDeviceParameterSortHierarchiePath : IComparer
    {
        int IComparer.Compare(Object x, Object y)
        {
            // nach Hierarchiepfad sortieren
            int nTemp;
            // The hierarchy path is the primary key, compared without regard to case.
            nTemp = string.Compare(((LkUiDeviceParameter)x).m_sHierachiePath, ((LkUiDeviceParameter)y).m_sHierachiePath, true);
            // Only when the paths are equal does DON decide the order: DONs 12 and 10 give 2, so
            // DON 10 comes first.
            if (nTemp != 0)
                return nTemp;

            // nach DON sortieren
            nTemp = ((LkUiDeviceParameter)x).m_nDon - ((LkUiDeviceParameter)y).m_nDon;

            return nTemp;
        }
    }

    #endregion

    /// <summary>
    /// enthält Datensätze mit allen Informationen zu Parametern,
    /// die im TreeView vorhanden sind.
    /// </summary>
    [ComVisible(false)]
    class LkUiTagDataControl
    {
        /// <summary>
        /// The parameter that a tree node stands for; it stays null for text-only tags.
        /// </summary>
        public IDeviceParameter _DeviceParameter;
        public int _nLinepos;
        public string _sPaneltext;
        /// <summary>
        /// Only this parameterless form sets _nLinepos to -1; the other two set it to 0.
        /// </summary>
        public LkUiTagDataControl()
        {
            _DeviceParameter = null;
            _nLinepos = -1;
            _sPaneltext = "";
        }

        public LkUiTagDataControl(IDeviceParameter DeviceParameter)
        {
            _DeviceParameter = DeviceParameter;
            _nLinepos = 0;
            _sPaneltext = "";
        }

        /// <summary>
        /// A tag that carries only panel text and no device parameter.
        /// </summary>
        public LkUiTagDataControl(string sText)
        {
            _DeviceParameter = null;
            _sPaneltext = sText;
            _nLinepos = 0;

        }

    }


}
