/*
 * Shows the preprocessing progress dialog and the DEM reprojection dialog modally and drives them
 * from inside their own message loop. Shown handlers click buttons found by control name, and
 * Windows Forms timers poll for the state to react to. Every run goes through ShowDialog, which
 * closes a dialog still open after a minute with Abort, so the assertion on its result fails
 * instead of blocking. The grids come from DelineationEngineTests.PitDem and
 * RasterReprojectionEngineTests.GeographicalSource.
 */
using System;
using System.IO;
using System.Reflection;
using System.Windows.Forms;
using LANNOLOR.MHydro.CatchmentDelineation.Data;
using LANNOLOR.MHydro.CatchmentDelineation.Engine;
using LANNOLOR.MHydro.CatchmentDelineation.Util;
using Xunit;

namespace Tests
{
    /// <summary>The dialogs, shown for real; they need a display (xvfb-run).</summary>
    public class FormTests
    {
        /// <summary>Shows the dialog modally; one that has not closed after a minute is closed with Abort.</summary>
        private static DialogResult ShowDialog(Form form)
        {
            // A Windows Forms timer ticks on the UI thread within the modal loop, so setting
            // DialogResult there closes the form.
            Timer timeout = new Timer { Interval = 60000 };
            timeout.Tick += (sender, e) =>
            {
                timeout.Stop();
                form.DialogResult = DialogResult.Abort;
            };
            timeout.Start();
            DialogResult result = form.ShowDialog();
            // Stopped once the dialog returns, so a later tick cannot touch the closed form.
            timeout.Stop();
            return result;
        }

        [Fact]
        public void PreprocessingDialogRunsEngineAndClosesWithOk()
        {
            DelineationData data = DelineationEngineTests.PitDem();

            // The dialog itself is expected to run the engine and close with OK; afterwards the
            // pit is a lake draining south, as in the engine test.
            using (PreprocessingProgressDlg dialog = new PreprocessingProgressDlg(new DelineationEngine(data), true))
            {
                Assert.Equal(DialogResult.OK, ShowDialog(dialog));
            }

            Assert.True(data.LakeRaster.IsLake(2, 2));
            Assert.Equal(DirectionRaster.directionEnum.south, data.DirectionRaster.GetDirection(2, 2));
        }

        [Fact]
        public void DemDialogEnablesOkOnceGeographicalGridIsReprojected()
        {
            RasterReprojectionData data = RasterReprojectionEngineTests.GeographicalSource();
            // Starts true, so the assertion fails if the Shown handler never runs.
            bool okEnabledBeforeReprojection = true;

            using (RasterReprojectionForm form = new RasterReprojectionForm(data))
            {
                Button ok = (Button)form.Controls.Find("OkBtn", true)[0];
                // Every 50 ms waits until OK is enabled and the target raster file exists, then
                // stops and clicks OK once.
                Timer poll = new Timer { Interval = 50 };
                poll.Tick += (sender, e) =>
                {
                    if (!ok.Enabled || !File.Exists(data.TargetRasterFilename)) return;
                    poll.Stop();
                    ok.PerformClick();
                };
                // Notes whether OK was enabled before any reprojection, then starts it with the
                // reproject button.
                form.Shown += (sender, e) =>
                {
                    okEnabledBeforeReprojection = ok.Enabled;
                    ((Button)form.Controls.Find("reprojectButton", true)[0]).PerformClick();
                    poll.Start();
                };
                Assert.Equal(DialogResult.OK, ShowDialog(form));
            }

            Assert.False(okEnabledBeforeReprojection);
            Assert.True(data.HasReprojectedTargetRaster);
        }

        [Fact]
        public void DemDialogCancelStopsReprojectionAndCloses()
        {
            // The Cancel click follows the reproject click in the same handler, so it arrives
            // while reprojection is under way; the dialog must close with Cancel and leave no
            // reprojected raster and no target file.
            RasterReprojectionData data = RasterReprojectionEngineTests.GeographicalSource(300, 200);

            using (RasterReprojectionForm form = new RasterReprojectionForm(data))
            {
                form.Shown += (sender, e) =>
                {
                    ((Button)form.Controls.Find("reprojectButton", true)[0]).PerformClick();
                    ((Button)form.Controls.Find("cancelBtn", true)[0]).PerformClick();
                };
                Assert.Equal(DialogResult.Cancel, ShowDialog(form));
            }

            Assert.False(data.HasReprojectedTargetRaster);
            Assert.False(File.Exists(data.TargetRasterFilename));
        }

        [Fact]
        public void DemDialogCancelAfterLastProgressEventCloses()
        {
            RasterReprojectionData data = RasterReprojectionEngineTests.GeographicalSource();

            using (RasterReprojectionForm form = new RasterReprojectionForm(data))
            {
                Button cancel = (Button)form.Controls.Find("cancelBtn", true)[0];
                form.Shown += (sender, e) =>
                {
                    // The user's Cancel arrives after the last Running event, ahead of the dialog's own handler.
                    RasterReprojectionEngine engine = (RasterReprojectionEngine)typeof(RasterReprojectionForm).GetField("_reprojEngine", BindingFlags.NonPublic | BindingFlags.Instance).GetValue(form);
                    // The engine sits in a private field, so reflection fetches it; on Finished,
                    // Invoke runs the Cancel click on the form's thread and waits for it.
                    engine.ProgressEvent += (RasterReprojectionEngine.EngineState state, ref bool stopThread) =>
                    {
                        if (state == RasterReprojectionEngine.EngineState.Finished) form.Invoke(new Action(cancel.PerformClick));
                    };
                    ((Button)form.Controls.Find("reprojectButton", true)[0]).PerformClick();
                };
                Assert.Equal(DialogResult.Cancel, ShowDialog(form));
            }
        }

        [Fact]
        public void DemDialogShowsEngineErrorAndStillCancels()
        {
            RasterReprojectionData data = RasterReprojectionEngineTests.GeographicalSource();
            // A 5 x 4 grid with only three values, which the ASCII reader rejects, so the engine
            // hits an error.
            File.WriteAllText(data.SourceRasterFilename, "ncols 5\nnrows 4\nxllcorner 10\nyllcorner 55\ncellsize 0.01\n1 2 3\n");
            bool messageShown = false;

            using (RasterReprojectionForm form = new RasterReprojectionForm(data))
            {
                Timer poll = new Timer { Interval = 50 };
                poll.Tick += (sender, e) =>
                {
                    // Any open form besides the dialog is taken as the error message; it is
                    // closed, and Cancel is posted with BeginInvoke so the click runs after this
                    // tick returns.
                    foreach (Form open in Application.OpenForms)
                    {
                        if (open == form) continue;
                        poll.Stop();
                        messageShown = true;
                        open.Close();
                        form.BeginInvoke(new Action(((Button)form.Controls.Find("cancelBtn", true)[0]).PerformClick));
                        return;
                    }
                };
                form.Shown += (sender, e) =>
                {
                    ((Button)form.Controls.Find("reprojectButton", true)[0]).PerformClick();
                    poll.Start();
                };
                Assert.Equal(DialogResult.Cancel, ShowDialog(form));
            }

            Assert.True(messageShown);
            Assert.False(data.HasReprojectedTargetRaster);
        }

        [Fact]
        public void DemDialogKeepsUnitsThatCallerSet()
        {
            RasterReprojectionData data = RasterReprojectionEngineTests.GeographicalSource();
            // 1003 is the feet unit key; the dialog is closed as soon as it shows and must leave
            // both keys as the caller set them.
            data.SourceRasterAsciiUnitKey = 1003;
            data.SourceRasterAsciiXaxisUnitKey = 1003;

            using (RasterReprojectionForm form = new RasterReprojectionForm(data))
            {
                form.Shown += (sender, e) => form.DialogResult = DialogResult.Cancel;
                ShowDialog(form);
            }

            Assert.Equal(1003, data.SourceRasterAsciiUnitKey);
            Assert.Equal(1003, data.SourceRasterAsciiXaxisUnitKey);
        }
    }
}
