// Stand-in für ETS3s Interop-Assembly EIBA.Interop.EtecFwk (ETS3 selbst wird nicht nachgebaut).
// Nur die Typen und Member, die das Plug-in aufruft: Log, Sprache und Gruppenadressformat.
using System;
using System.IO;
using System.Threading;

namespace EIBA.Interop.EtecFwk
{
    public enum LOGSEVERITY { logInfo, logWarning, logError }

    /// <summary>
    /// ETS3-Log: jede Zeile wird an ETS3.log neben dieser Assembly angehängt.
    /// </summary>
    public class LogSourceClass
    {
        public static string LogFile = Path.Combine(Path.GetDirectoryName(typeof(LogSourceClass).Assembly.Location), "ETS3.log");

        public string Source { get; set; }

        public void Log(LOGSEVERITY severity, string sText)
        {
            File.AppendAllText(LogFile, DateTime.Now.ToString("HH:mm:ss.fff ") + severity + Source + ": " + sText + Environment.NewLine);
        }
    }

    public interface ILocalise
    {
        void GetDefaultLCID(out uint lcid);
    }

    /// <summary>
    /// ETS3s Sprache: die der aktuellen UI-Kultur.
    /// </summary>
    public class Localise : ILocalise
    {
        public void GetDefaultLCID(out uint lcid)
        {
            lcid = (uint)Thread.CurrentThread.CurrentUICulture.LCID;
        }
    }

    public class LocaliseClass : Localise { }

    public class FormatterParserClass
    {
        /// <summary>
        /// Gruppenadressen in ETS3s dreistufiger Standardform Haupt/Mittel/Untergruppe.
        /// </summary>
        public string Format(object oValue, string sFormat, int nFlags)
        {
            if (sFormat != "eteC.GroupAddress")
            {
                throw new ArgumentException("Unknown format: " + sFormat, "sFormat");
            }
            int nAddress = Convert.ToInt32(oValue);
            return (nAddress >> 11) + "/" + ((nAddress >> 8) & 7) + "/" + (nAddress & 0xFF);
        }
    }
}
