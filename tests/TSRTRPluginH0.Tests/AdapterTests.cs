/*
 * Drives the plug-in adapter through the same SetObjects and ShowModal path that ETS3 uses.
 * PlugInRunner runs the dialog cases, and the rejected-call cases call the adapter directly. The
 * tests check four things: the run switches both thread cultures to the ETS3 language, OK returns
 * normally, and Cancel surfaces as a COMException carrying E_ABORT. They also check that ShowModal
 * before SetObjects is refused, as is SetObjects with a count other than one or with an object
 * that is not a device.
 */
using System;
using System.Runtime.InteropServices;
using System.Threading;
using System.Windows.Forms;
using EIBA.Interop.EtecDOM;
using NUnit.Framework;

namespace ZALNOVIO.TSRTRPluginH0.Tests
{
    /// <summary>
    /// Job 1: Start aus ETS3 über den Adapter.
    /// </summary>
    [TestFixture]
    public class AdapterTests
    {
        [Test]
        public void AdapterUebernimmtEts3SpracheUndOkKehrtZurueck()
        {
            // The culture starts as invariant, so the later 1031 check can only pass if the dialog
            // run changed it.
            Thread.CurrentThread.CurrentCulture = System.Globalization.CultureInfo.InvariantCulture;
            PlugInRunner runner = new PlugInRunner();
            int nKnoten = 0;
            runner.Run("buttonOK", d => nKnoten = PlugInRunner.Baum(d).Nodes[0].Nodes.Count);

            Assert.AreEqual(1031, Thread.CurrentThread.CurrentCulture.LCID);
            Assert.AreEqual(1031, Thread.CurrentThread.CurrentUICulture.LCID);
            Assert.AreEqual(3, nKnoten);
        }

        [Test]
        public void AbbrechenWirftEAbort()
        {
            // Cancel does not return a result code; the adapter reports it to the caller as an
            // exception.
            COMException e = Assert.Throws<COMException>(() => new PlugInRunner().Run("buttonCancel"));
            Assert.AreEqual(unchecked((int)0x80004004), e.ErrorCode);
        }

        [Test]
        public void FalscheAufrufeWerdenAbgewiesen()
        {
            IDeviceParameterDialog adapter = new LkUiPlugInAdapter();
            object oDevice = new PlugInRunner().m_Device;
            object oKeinGeraet = "kein Gerät";
            _RemotableHandle hWnd = new _RemotableHandle();

            Assert.Throws<InvalidOperationException>(() => adapter.ShowModal(ref hWnd));
            Assert.Throws<ArgumentException>(() => adapter.SetObjects(2, ref oDevice));
            Assert.Throws<ArgumentException>(() => adapter.SetObjects(1, ref oKeinGeraet));
        }
    }
}
