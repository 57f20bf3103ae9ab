/*
 * Holds small shared types for the plugin: a record tying a group path and name to a device
 * communication object, three case-insensitive comparers over those records, a static helper that
 * caches the running ETS3 language and group address style, a plain node record and a panel
 * position enum. The comparers read the record's public fields, so the values passed to its
 * constructors decide sort order. The helper's static constructor fills every cached value before
 * any property returns it.
 */
namespace ZALNOVIO.TSRTRPluginH0{
	using System;
	using System.Runtime.InteropServices;
	using System.Resources;
	using System.Collections;
	using System.Windows.Forms;
	using WindowsEventHandler = System.EventHandler;

	using EIBA.Interop.EtecDOM;
	using EIBA.Interop.EtecFwk;

	#region declaration of class LkUiDeviceObject
	/// <summary>
	/// Summary description for LkUiDeviceObject.
	/// </summary>
	[System.Runtime.InteropServices.ComVisible(false)]  
	public class LkUiDeviceObject
	{
		public string m_sPath;				// groupaddress
		public string m_sName;				// name of group in adressbook
		public IDeviceCommunicationObject m_DeviceObject;
		/// <summary>
		/// Set to 0 by the two shorter constructors; LkUiDeviceObjectSortHierarchiePath uses it to
		/// break ties between equal hierarchy paths.
		/// </summary>
		public int m_nDon;
		/// <summary>
		/// Empty unless the five-argument constructor sets it; it is the primary key of
		/// LkUiDeviceObjectSortHierarchiePath.
		/// </summary>
		public string m_sHierachiePath;
		public string m_sHelpPathId;		// adresse dieses device objektes (im tag bzw. adress-tree)

		public LkUiDeviceObject(string _sPath, IDeviceCommunicationObject _DeviceObject, string sName)
		{
			m_sPath = _sPath;
			m_DeviceObject = _DeviceObject;
			m_sName = sName;
			m_nDon = 0;
			m_sHierachiePath = "";
			m_sHelpPathId = "";
		}
		/// <summary>
		/// Sets the name to an empty string, not null.
		/// </summary>
		public LkUiDeviceObject(string _sPath, IDeviceCommunicationObject _DeviceObject)
		{
			m_sPath = _sPath;
			m_sName = "";
			m_DeviceObject = _DeviceObject;
			m_nDon = 0;
			m_sHierachiePath = "";
			m_sHelpPathId = "";
		}
		public LkUiDeviceObject(string _sPath, IDeviceCommunicationObject _DeviceObject, string sName,
								int _nDon, string _sHierachiePath)
		{
			m_sPath = _sPath;
			m_DeviceObject = _DeviceObject;
			m_sName = sName;
			m_nDon = _nDon;
			m_sHierachiePath = _sHierachiePath;
			m_sHelpPathId = "";
		}
	}
#endregion declaration of class LkUiDeviceObject

#region declaration of class LkUiDeviceObjectCompare
	[System.Runtime.InteropServices.ComVisible(false)]  
	public class LkUiDeviceObjectCompare : System.Collections.IComparer
	{
		/// <summary>
		/// Compares a device object on the left with a bare path string on the right, ignoring
		/// case, so a list ordered by LkUiDeviceObjectSort can be searched by path alone; y must be
		/// a string or the cast throws.
		/// </summary>
		int System.Collections.IComparer.Compare( Object x, Object y )
		{
			int nResult;
			string s = (string) y;

			nResult = string.Compare(
				(x as LkUiDeviceObject).m_sPath,
				s,
				true);

			return nResult;
		}
	}
#endregion declaration of class LkUiDeviceObjectCompare

#region declaration of class LkUiDeviceObjectSort
	[System.Runtime.InteropServices.ComVisible(false)]  
	public class LkUiDeviceObjectSort : System.Collections.IComparer
	{
		/// <summary>
		/// Orders device objects by group path, ignoring case, which is the same key
		/// LkUiDeviceObjectCompare matches a string against.
		/// </summary>
		int System.Collections.IComparer.Compare( Object x, Object y )
		{
			int nResult;

			nResult = string.Compare(
				(x as LkUiDeviceObject).m_sPath,
				(y as LkUiDeviceObject).m_sPath,
				true);

			return nResult;
		}
	}
#endregion declaration of class LkUiDeviceObjectSort

#region declaration of class LkUiDeviceObjectSortHierarchiePath
	[System.Runtime.InteropServices.ComVisible(false)]  
	public class LkUiDeviceObjectSortHierarchiePath : System.Collections.IComparer
	{
		int System.Collections.IComparer.Compare( Object x, Object y )
		{
			int nResult;

			nResult = string.Compare(
				(x as LkUiDeviceObject).m_sHierachiePath,
				(y as LkUiDeviceObject).m_sHierachiePath,
				true);
			// Equal hierarchy paths fall back to m_nDon: for 3 and 5 the result is 3 - 5 = -2, so
			// the first sorts earlier.
			if (nResult == 0)
			{
				nResult = ( x as LkUiDeviceObject ).m_nDon - ( y as LkUiDeviceObject ).m_nDon;
			}
			
			return nResult;
		}
	}
#endregion declaration of class LkUiDeviceObjectSortHierarchiePath

	#region declaration of class Ets3Helper
	public class Ets3Helper
	{
		private static uint s_ets3LCID = 0;
		private static bool s_twoLevelGroups = false;
		private static uint s_windowMessageHotParameter = 0;

		delegate int GetLifeDeviceConnection(IDevice device, bool localConnection, bool connectionless, uint accessKey, ref Guid riid, out IntPtr deviceManagement);


		/// <summary>
		/// Runs once, before the first use of any static member, so the cached language, group
		/// style and message id stay fixed afterwards.
		/// </summary>
		static Ets3Helper()
		{
			ReadLCIDfromEts3();
			ReadTwoLevelGroupAddresses();
			s_windowMessageHotParameter = RegisterWindowMessageA("ETS3:GETAPPPROC");
		}

		[DllImport("User32.dll", SetLastError=true, CharSet=CharSet.Ansi)]
		static extern int SendMessageA( IntPtr hwnd, int message, int wparam, int lparam );
 
		[DllImport("User32.dll", SetLastError=true, CharSet=CharSet.Ansi)]
		static extern uint RegisterWindowMessageA( string messageName );

		// this variable holds the LCID of the localised ETS3 which is running right now
		public static uint CurrentRunningEts3Language
		{
			get
			{
				return s_ets3LCID;
			}
		}

		/// <summary>
		/// Returns the first device parameter whose parameter is the parent parameter of <paramref name="deviceCommObject"/>.
		/// </summary>
		/// <param name="deviceCommObject"></param>
		/// <returns></returns>
		public static IDeviceParameter GetVisibilityParameterFor(IDeviceCommunicationObject deviceCommObject)
		{
			IUIParameter childParameter = deviceCommObject.CommunicationObject.ParentParameter;
			// Walks the owning device's parameters and returns the first whose Parameter is the
			// same object as the communication object's parent parameter, or null when none
			// matches.
			foreach (IDeviceParameter devParameter in ((IDevice) deviceCommObject.Parent).DeviceParameters)
			{
				if (devParameter.Parameter == childParameter)
					return devParameter;
			}

			return null;
		}

		public static bool UsesTwoLevelGroupaddresses
		{
			get
			{
				return s_twoLevelGroups;
			}
		}

		private static void ReadLCIDfromEts3()
		{		
			ILocalise localiser = new LocaliseClass();
			// Only a starting value; GetDefaultLCID writes the out parameter.
			uint lcid = 1033;
			localiser.GetDefaultLCID(out lcid);

			s_ets3LCID = lcid;
		}

		private static void ReadTwoLevelGroupAddresses()
		{
			FormatterParserClass fpp = new FormatterParserClass();
			// Formats the number 1 as a group address and counts the '/'-separated parts: a result
			// like "0/1" has two parts and sets the flag, "0/0/1" has three and clears it.
			string s = fpp.Format((object) 1, "eteC.GroupAddress", 0);

			s_twoLevelGroups = s.Split(new char[]{'/'}).Length == 2;
		}

	}
	#endregion declaration of class Ets3Helper

#region declaration of class LkUiTagDataNode
	/// <summary>
	/// Summary description for LkUiTagDataNode.
	/// </summary>
	[System.Runtime.InteropServices.ComVisible(false)]  
	public class LkUiTagDataNode
	{
		/// <summary>
		/// False unless the full constructor passes true.
		/// </summary>
		public bool _fExamined;
		public int _nUniqueNumber;
		public string _sPath;
		public string _sName;
		public string _sDescription;
		
		public LkUiTagDataNode()
		{
			_fExamined = false;
			_nUniqueNumber = 0;
			_sPath = "";
			_sName = "";
			_sDescription = "";
		}

		public LkUiTagDataNode(bool fExamined, int nUniqueNumber, string sPath, string sName, string sDescription) 
		{
			_fExamined = fExamined;
			_nUniqueNumber = nUniqueNumber;
			_sPath = sPath;
			_sName = sName;
			_sDescription = sDescription;
		}
	}
#endregion declaration of class LkUiTagDataNode
	#region declaration of enum LkPanelPosition
	
	[System.Runtime.InteropServices.ComVisible(false)]
	public enum LkPanelPosition
	{
		ppNames,
		ppValues
	};
	#endregion declaration of enum LkPanelPosition
}
