/*
 * Shows a borderless start window with a picture, a progress label overlaid on it and a progress
 * bar beneath. The constructor reads the file version and product name of the plugin assembly into
 * the caption, the label and m_sVersion. The public methods then set or append label text and move
 * the bar. Each of them calls Refresh so that the change paints at once, not only when the message
 * loop next runs. Every step is logged through the parent dialog's Log_Info.
 */
using System;
using System.Drawing;
using System.ComponentModel;
using System.Runtime.InteropServices;
using System.Windows.Forms;

namespace ZALNOVIO.TSRTRPluginH0
{
    /// <summary>
    /// Summary description for FormStart.
    /// </summary>
    [ComVisible(false)]
    public class FormStart : System.Windows.Forms.Form
    {
        private System.Windows.Forms.Label labelProgress;
        private System.Windows.Forms.ProgressBar progressBarStart;
        private System.Windows.Forms.PictureBox pictureBox1;
        /// <summary>
        /// Set by the constructor to the product name, one space and the file version.
        /// </summary>
        public string m_sVersion;

        private FormLkUiPlugInDialog ParentWindow;

 

        /// <summary>
        /// Only Dispose reads this container, and it disposes it only when it is non-null.
        /// </summary>
        private System.ComponentModel.Container components = null;

        /// <summary>
        /// The parent must not be null, because logging through it starts before anything else.
        /// </summary>
        public FormStart(FormLkUiPlugInDialog _Parent)
        {
            ParentWindow = _Parent;
            ParentWindow.Log_Info("Function " + new System.Diagnostics.StackFrame().GetMethod().Name + "(...) Start");
            ParentWindow.Log_Info("Konstruktor FormStart");

            ParentWindow.Log_Info("Vor InitializeComponent()");
            InitializeComponent();
            ParentWindow.Log_Info("Nach InitializeComponent()");

            // Label ins Bild setzen
            this.Controls.Remove(labelProgress);
            // Parenting the label to the picture box makes its transparent background show the
            // image instead of the form. Its designer location (7,353) then counts from the
            // picture box's corner.
            pictureBox1.Controls.Add(labelProgress);

            // Version erbringen und in Caption + labelProgress stellen
            string sFileName = this.GetType().Assembly.Location;
            // Reads the version resource of the assembly file on disk, located through
            // Assembly.Location.
            System.Diagnostics.FileVersionInfo fvi = System.Diagnostics.FileVersionInfo.GetVersionInfo(sFileName);
            string sVersion = fvi.FileVersion;
            string sProductName = fvi.ProductName;

            ParentWindow.Log_Info("PluginVersion: " + sVersion);

            this.Text = sProductName;
            m_sVersion = sProductName + " " + sVersion;
            labelProgress.Text = sProductName + "  Version: " + sVersion;

            ParentWindow.Log_Info("Konstruktor FormStart");
            ParentWindow.Log_Info("Function " + new System.Diagnostics.StackFrame().GetMethod().Name + "(...) Ende");
        }


        /// <summary>
        /// Clean up any resources being used.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            // Managed components are disposed only on an explicit Dispose, not when the finalizer
            // runs.
            if (disposing)
            {
                if (components != null)
                {
                    components.Dispose();
                }
            }
            base.Dispose(disposing);
        }


        /// <summary>
        /// Designer layout: a 239x404 picture on top and a 20-pixel bar at y 404, in a 239x425
        /// client area. With no border and no control box, the user cannot move or close the
        /// window.
        /// </summary>
        private void InitializeComponent()
        {
            System.Resources.ResourceManager resources = new System.Resources.ResourceManager(typeof(FormStart));
            this.labelProgress = new System.Windows.Forms.Label();
            this.progressBarStart = new System.Windows.Forms.ProgressBar();
            this.pictureBox1 = new System.Windows.Forms.PictureBox();
            this.SuspendLayout();
            // 
            // labelProgress
            // 
            this.labelProgress.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)));
            this.labelProgress.BackColor = System.Drawing.Color.Transparent;
            this.labelProgress.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((System.Byte)(0)));
            this.labelProgress.Location = new System.Drawing.Point(7, 353);
            this.labelProgress.Name = "labelProgress";
            this.labelProgress.Size = new System.Drawing.Size(225, 44);
            this.labelProgress.TabIndex = 0;
            this.labelProgress.TextAlign = System.Drawing.ContentAlignment.BottomLeft;
            // 
            // progressBarStart
            // 
            this.progressBarStart.Location = new System.Drawing.Point(1, 404);
            this.progressBarStart.Name = "progressBarStart";
            this.progressBarStart.Size = new System.Drawing.Size(237, 20);
            this.progressBarStart.TabIndex = 1;
            // 
            // pictureBox1
            // 
            this.pictureBox1.BackColor = System.Drawing.SystemColors.Control;
            this.pictureBox1.BorderStyle = System.Windows.Forms.BorderStyle.Fixed3D;
            this.pictureBox1.Image = ((System.Drawing.Image)(resources.GetObject("pictureBox1.Image")));
            this.pictureBox1.Location = new System.Drawing.Point(0, 0);
            this.pictureBox1.Name = "pictureBox1";
            this.pictureBox1.Size = new System.Drawing.Size(239, 404);
            this.pictureBox1.TabIndex = 2;
            this.pictureBox1.TabStop = false;
            // 
            // FormStart
            // 
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.None;
            this.AutoScaleBaseSize = new System.Drawing.Size(5, 13);
            this.ClientSize = new System.Drawing.Size(239, 425);
            this.ControlBox = false;
            this.Controls.Add(this.progressBarStart);
            this.Controls.Add(this.labelProgress);
            this.Controls.Add(this.pictureBox1);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.None;
            this.Name = "FormStart";
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterScreen;
            this.Text = "RCD FD";
            this.ResumeLayout(false);

        }
        #region Properties



        /// <summary>
        /// Refresh repaints the label at once, so the text shows even while the caller keeps the UI
        /// thread busy.
        /// </summary>
        public void SetLabelProgressText(string _sText)
        {

            ParentWindow.Log_Info("Function " + new System.Diagnostics.StackFrame().GetMethod().Name + "(...) Start");
            labelProgress.Text = _sText;
            labelProgress.Refresh();
            ParentWindow.Log_Info("Function " + new System.Diagnostics.StackFrame().GetMethod().Name + "(...) Ende");
            return;
        }

        /// <summary>
        /// Returns the label's current text, including anything appended earlier.
        /// </summary>
        public string GetLabelProgressText()
        {

            ParentWindow.Log_Info("Function " + new System.Diagnostics.StackFrame().GetMethod().Name + "(...) Start");
            labelProgress.Refresh();
            ParentWindow.Log_Info("Function " + new System.Diagnostics.StackFrame().GetMethod().Name + "(...) Ende");
            return labelProgress.Text;
        }

        /// <summary>
        /// Appends to the existing text instead of replacing it, so repeated calls build up a
        /// longer message.
        /// </summary>
        public void AddLabelProgressText(string _sText)
        {

            ParentWindow.Log_Info("Function " + new System.Diagnostics.StackFrame().GetMethod().Name + "(...) Start");
            labelProgress.Text = labelProgress.Text + _sText;
            labelProgress.Refresh();
            ParentWindow.Log_Info("Function " + new System.Diagnostics.StackFrame().GetMethod().Name + "(...) Ende");

            return;
        }


        /// <summary>
        /// The designer leaves Minimum and Maximum at 0 and 100, so a value outside that range
        /// throws ArgumentOutOfRangeException.
        /// </summary>
        public void SetProgressBarStart(Int32 _nValue)
        {
            ParentWindow.Log_Info("Function " + new System.Diagnostics.StackFrame().GetMethod().Name + "(...) Start");
            progressBarStart.Value = _nValue;
            progressBarStart.Refresh();
            ParentWindow.Log_Info("Function " + new System.Diagnostics.StackFrame().GetMethod().Name + "(...) Ende");

        }
        /// <summary>
        /// Unlike setting Value directly, Increment clamps the result to the bar's range, so
        /// overshooting stops at 100.
        /// </summary>
        public void IncrementProgressBarStart(Int32 _nValue)
        {
            ParentWindow.Log_Info("Function " + new System.Diagnostics.StackFrame().GetMethod().Name + "(...) Start");

            progressBarStart.Increment(_nValue);
            progressBarStart.Refresh();
            ParentWindow.Log_Info("Function " + new System.Diagnostics.StackFrame().GetMethod().Name + "(...) Ende");

        }
        #endregion

    }
}
