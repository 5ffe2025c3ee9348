/*
 * Shows a progress dialog while a DelineationEngine prepares its elevation model on a
 * BackgroundWorker. Loading the form starts the worker, which subscribes to the engine's
 * PreProcessEvent and runs PrepareForDelineation. Each event relays its message to the text box
 * and polls for cancellation. The Cancel button first requests cancellation, and once the worker
 * has finished it closes the dialog with Cancel; a successful run sets DialogResult to OK.
 */
using System;
using System.ComponentModel;
using System.Windows.Forms;
using LANNOLOR.MHydro.CatchmentDelineation.Data;
using LANNOLOR.MHydro.CatchmentDelineation.Engine;

namespace LANNOLOR.MHydro.CatchmentDelineation.Util
{
    public partial class PreprocessingProgressDlg : Form
    {
        private BackgroundWorker _bw = new BackgroundWorker();
        private DelineationEngine _engine;
        /// <summary>
        /// Kept so the engine's event handler, which does not receive the DoWork arguments, can
        /// mark the run as cancelled.
        /// </summary>
        private DoWorkEventArgs _e;
        private bool _assumeInternalUndefinedAreasAsLakes;

        public PreprocessingProgressDlg(DelineationEngine engine, bool assumeInternalUndefinedAreasAsLakes)
        {
            InitializeComponent();

            _engine = engine;
            _assumeInternalUndefinedAreasAsLakes = assumeInternalUndefinedAreasAsLakes;

            _bw.WorkerReportsProgress = true;
            _bw.WorkerSupportsCancellation = true;
            _bw.DoWork += new DoWorkEventHandler(bw_DoWork);
            _bw.ProgressChanged += new ProgressChangedEventHandler(bw_ProgressChanged);
            _bw.RunWorkerCompleted += new RunWorkerCompletedEventHandler(bw_RunWorkerCompleted);
        }

        private void PreprocessingProgressDlg_Load(object sender, EventArgs e)
        {
            // IsBusy stops the worker from being started a second time if Load fires again while
            // it is still running.
            if (!_bw.IsBusy)
            {
                _bw.RunWorkerAsync();
            }
            PreprocessProgressBar.MarqueeAnimationSpeed = 100;
            PreprocessProgressBar.Show();
        }

        private void buttonCancel_Click(object sender, EventArgs e)
        {
            if (_bw.IsBusy)//Cancel the operation
            {
                if (_bw.WorkerSupportsCancellation)
                {
                    _bw.CancelAsync();
                }
                buttonCancel.Text = "Cancelling";

                PreprocessProgressBar.Hide();
            }
            else
            {
                // Setting DialogResult on a shown form closes it. This branch runs only when the
                // worker has stopped, by which point the button reads Close.
                this.DialogResult = DialogResult.Cancel;
            }
        }

        void bw_DoWork(object sender, DoWorkEventArgs e)
        {
            try
            {
                _e = e;
                _engine.PreProcessEvent += new DelineationEngine.PreProcessHandler(_engine_PreProcessEvent);
                // Runs on the worker thread; progress and cancellation pass back only through the
                // PreProcessEvent callback.
                _engine.PrepareForDelineation(_assumeInternalUndefinedAreasAsLakes, true);
                e.Result = "Preprocessing completed";
            }
            catch (System.Exception ex)
            {
              throw ex;
            }
        }
        
        void _engine_PreProcessEvent(DelineationEventInfo delineationEventInfo)
        {
            // The percentage is always 0 because the bar is a marquee; only the message is shown.
            _bw.ReportProgress(0, delineationEventInfo.ProgressBar_Message);
            if (_bw.CancellationPending)
            {
                // Both flags are set: cancelOperation on the engine's event object, and _e.Cancel
                // so that RunWorkerCompleted sees Cancelled rather than success.
                delineationEventInfo.cancelOperation = true;
                _e.Cancel = true;
            }
        }

        private void bw_RunWorkerCompleted(object sender, RunWorkerCompletedEventArgs e)
        {
            PreprocessProgressBar.Visible = false;

            // Only the success branch sets DialogResult. After a cancel or an error the dialog
            // stays open until the user presses Close.
            if (e.Cancelled == true)
            {
                this.buttonCancel.Text = "Close";
            }
            else if (e.Error != null)
            {
                tbProgress.Text = "Error: " + e.Error.Message;
                this.buttonCancel.Text = "Close";
            }
            else
            {
                buttonCancel.Text = "Close";
                this.DialogResult = DialogResult.OK;
            }
        }

        void bw_ProgressChanged(object sender, ProgressChangedEventArgs e)
        {
            tbProgress.Text = e.UserState.ToString();
        }
    }
}
