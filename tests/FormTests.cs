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
            Timer timeout = new Timer { Interval = 60000 };
            timeout.Tick += (sender, e) =>
            {
                timeout.Stop();
                form.DialogResult = DialogResult.Abort;
            };
            timeout.Start();
            DialogResult result = form.ShowDialog();
            timeout.Stop();
            return result;
        }

        [Fact]
        public void PreprocessingDialogRunsEngineAndClosesWithOk()
        {
            DelineationData data = DelineationEngineTests.PitDem();

            using (PreprocessingProgressDlg dialog = new PreprocessingProgressDlg(new DelineationEngine(data), true))
            {
                Assert.Equal(DialogResult.OK, ShowDialog(dialog));
            }

            Assert.True(data.LakeRaster.IsLake(2, 2));
            Assert.Equal(DirectionRaster.directionEnum.south, data.DirectionRaster.GetDirection(2, 2));
        }
    }
}
