using System;
using EIBA.Interop.EtecDOM;
using System.Runtime.InteropServices;
using System.Diagnostics;
using System.Threading;
using System.Globalization;
using System.Windows.Forms;

namespace ZALNOVIO.TSRTRPluginH0
{
	/// <summary>
	/// Summary description for LkUiPlugInAdapter.
	/// </summary>
    [
    ClassInterface(ClassInterfaceType.None),
    Guid("85D8ED1E-D5F6-481D-BB57-FD25B45FC8B6")
    ]
    public class LkUiPlugInAdapter : IDeviceParameterDialog
    {
        /// <summary>
        /// The only state kept between calls is the device from SetObjects. ShowModal refuses to
        /// run until it is set.
        /// </summary>
        private IDevice _theDevice = null;

        /// <summary>
        /// Defaultconstructor
        /// </summary>
        public LkUiPlugInAdapter()
        {
            // Set current culture to ETS current culture
            CultureInfo LanguageCulture = new CultureInfo((int)Ets3Helper.CurrentRunningEts3Language);
            // The culture comes from the running ETS language as an LCID, and the CultureInfo
            // constructor throws for an unsupported one. Only the current thread is changed, so
            // the dialog must be built on this thread.
            Thread.CurrentThread.CurrentUICulture = LanguageCulture;
            Thread.CurrentThread.CurrentCulture = LanguageCulture;
            Application.CurrentCulture = LanguageCulture;
            InputLanguage.CurrentInputLanguage = InputLanguage.FromCulture(LanguageCulture);

        }

        #region IDeviceParameterDialog-Members

        /// <summary>
        /// Handles the SetObjects-Request from ETS
        /// </summary>
        /// <param name="cObjects">Count of objects to handle</param>
        /// <param name="theDevice">The Device object or various object types in the future</param>
        public void SetObjects(uint cObjects, ref object theDevice)
        {
            try
            {
                // ETS must hand over exactly one object, and it must implement IDevice. On failure
                // _theDevice keeps its previous value.
                if (cObjects != 1)
                {
                    throw new ArgumentException("cObjects must be exactly 1", "cObjects");
                }

                if (!(theDevice is IDevice))
                {
                    throw new ArgumentException("the ppUnk object must implement IDevice ", "ppUnk");
                }

                _theDevice = theDevice as IDevice;
            }
            catch (Exception ex)
            {
                // Debug.Fail only shows in debug builds. The exception is rethrown to ETS either
                // way.
                Debug.Fail(ex.Message);
                throw;
            }
        }


        // Flag to prevent multiple application called
        static bool _pluginOpen = false;

        /// <summary>
        /// Handles the ShowModal call
        /// Initially connect the Plugins to the Datamodel
        /// Call Dialog and leave after user has finished or canceled, Applys or Rejects the Databaseobject according to the number he pressed
        /// </summary>
        /// <param name="hWndOwner">Windowhandle for The Owner of this Dialog</param>
        public void ShowModal(ref _RemotableHandle hWndOwner)
        {
            try
            {
                // The flag is set before the device check, and the finally block clears it on
                // every exit, including when that check fails. It is static, so all adapter
                // instances share it.
                _pluginOpen = true;

                // Check for SetObjects
                if (_theDevice == null)
                {
                    throw new InvalidOperationException("SetObjects() has not been called! This must be done by ETS 3 previous to this call");
                }
                FormLkUiPlugInDialog myDlg = null;

                bool bException = false;
                try
                {
                    myDlg = new FormLkUiPlugInDialog();

                }
                catch (System.ArithmeticException ex)
                {
                    // Deutsche UI mag keine Punkte im Dezimalkomma
                    bException = true;
                    Trace.WriteLine(ex.Message);
                }


                // The dialog gets one retry after an ArithmeticException. If the second attempt
                // throws too, the exception is rethrown and reaches the outer handler.
                if (bException == true)
                {
                    // für Deutsch
                    try
                    {
                        myDlg = new FormLkUiPlugInDialog();

                    }
                    catch (System.ArithmeticException ex)
                    {
                        Trace.WriteLine(ex.Message);
                        throw;
                    }


                }

               
                // myDlg is never null here, because either a construction succeeded or an
                // exception has already left the method.
                DialogResult myDlgResult = myDlg.StartForThisDevice(_theDevice);
                // unchecked is required because the value is above int.MaxValue. It is the code
                // sent with both failure exceptions and becomes 0 only for OK.
                int result = unchecked((int)0x80004004);

                switch (myDlgResult)
                {

                    // Throwing instead of returning is what makes ETS roll back. Any result other
                    // than OK or Cancel ends the same way, with a different message.
                    case DialogResult.Cancel:
                        {
                            // abort here to rollback database changes
                            // plugin returns this error
                            throw new COMException("Plugin canceled by User", result);
                        }

                    case DialogResult.OK:
                        {
                            // Do NOT call any ReleaseComObject here!!
                            result = 0;
                            break;
                        }

                    default:
                        {
                            throw new COMException("Plugin canceled by Error", result);
                        }
                }

            }
            catch (COMException comException)
            {
                // COMExceptions, including the cancel path, are only traced and never passed to
                // Debug.Fail, because this clause comes first.
                Trace.WriteLine(comException.Message);
                throw;
            }
            catch (Exception ex)
            {
                Debug.Fail(ex.Message);
                throw;
            }
            finally
            {
                _pluginOpen = false;
                // do this safe at last!!
                System.GC.Collect();
                // The sequence is collect, wait for finalizers, then collect again. This way
                // objects kept alive until their finalizers ran are reclaimed before control
                // returns to ETS.
                System.GC.WaitForPendingFinalizers();
                System.GC.Collect();
            }
        }
        #endregion
    }




}
