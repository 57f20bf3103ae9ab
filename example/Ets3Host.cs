// Beispiel: spielt ETS3s Rolle (ETS3 selbst wird nicht nachgebaut). Lädt die Gerätedatei in den
// Stand-in, öffnet das Plug-in wie ETS3 über IDeviceParameterDialog und gibt nach OK die Werte aus.
using System;
using System.Runtime.InteropServices;
using EIBA.Interop.EtecDOM;
using ZALNOVIO.TSRTRPluginH0;

namespace Ets3Host
{
    public class Program
    {
        [STAThread]
        public static int Main(string[] args)
        {
            Console.OutputEncoding = new System.Text.UTF8Encoding(false);
            IDevice device = Device.Load(args.Length > 0 ? args[0] : "Device.xml");
            IDeviceParameterDialog dialog = new LkUiPlugInAdapter();
            object oDevice = device;
            _RemotableHandle hWnd = new _RemotableHandle();
            dialog.SetObjects(1, ref oDevice);
            try
            {
                dialog.ShowModal(ref hWnd);
            }
            catch (COMException e)
            {
                if (e.ErrorCode != unchecked((int)0x80004004))
                {
                    throw;
                }
                Console.WriteLine("Abgebrochen: Änderungen verworfen");
                return 1;
            }
            foreach (IDeviceParameter devPara in device.DeviceParameters)
            {
                Console.WriteLine(devPara.get_Path(device.DeviceParameters) + " " + devPara.Name + " = " + devPara.Value);
            }
            return 0;
        }
    }
}
