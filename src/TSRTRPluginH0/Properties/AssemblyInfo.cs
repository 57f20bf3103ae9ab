using System.Reflection;
using System.Runtime.InteropServices;

[assembly: AssemblyTitle("TSRTRPluginH0")]
[assembly: AssemblyDescription("ETS3-Plug-in für die Parameter des Raumtemperaturreglers")]
[assembly: AssemblyCompany("ZALNOVIO")]
[assembly: AssemblyProduct("TS RTR Plugin")]
[assembly: ComVisible(true)]
[assembly: AssemblyVersion("1.0.0.0")]
[assembly: AssemblyFileVersion("1.0.0.0")]
