/*
 * Plain record of a parameter's unique number, path, name and description; the parameterless
 * constructor sets zero and empty strings, and the other stores its arguments unchanged.
 */
using System.Runtime.InteropServices;

namespace ZALNOVIO.TSRTRPluginH0
{
	[ComVisible(false)]
	public class LkUiParameter
	{
		public int		_nUniqueNumber;
		public string	_sPath;
		public string	_sName;
		public string	_sDescription;

		public LkUiParameter()
		{
			_nUniqueNumber	= 0;
			_sPath			= "";
			_sName			= "";
			_sDescription	= "";
		}


		public LkUiParameter(int nUniqueNumber,string sPath,string sName,string sDescription)
		{
			_nUniqueNumber	= nUniqueNumber;
			_sPath			= sPath;
			_sName			= sName;
			_sDescription	= sDescription;
		}

		
	}
}
