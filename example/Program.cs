/*
 * Takes an optional raster path from the command line into the reprojection dialog, then loads the
 * raster the dialog settles on, either as a dfs2 item or as an Esri ASCII grid converted to
 * metres. The preprocessing dialog runs a DelineationEngine that writes into the same
 * DelineationData, which is why the writer is handed that object afterwards.
 */
using System;
using System.IO;
using System.Windows.Forms;
using LANNOLOR.Generic.MikeZero;
using LANNOLOR.MHydro.CatchmentDelineation.Data;
using LANNOLOR.MHydro.CatchmentDelineation.Engine;
using LANNOLOR.MHydro.CatchmentDelineation.Util;

namespace LANNOLOR.MHydro.CatchmentDelineation.Example
{
    /// <summary>
    /// Does the calling program's part: the DEM dialog, the raster it settles on, the preprocessing
    /// dialog on that raster, and the preprocessed layers written next to it. Cancel ends it.
    /// </summary>
    internal static class Program
    {
        [STAThread]
        private static void Main(string[] args)
        {
            RasterReprojectionData data = new RasterReprojectionData();
            if (args.Length > 0)
            {
                // Made absolute against the current folder, so a relative argument still names the
                // same file for the dialog.
                data.SourceRasterFilename = Path.GetFullPath(args[0]);
            }
            using (RasterReprojectionForm form = new RasterReprojectionForm(data))
            {
                // A cancelled dialog ends the program before any raster is read.
                if (form.ShowDialog() != DialogResult.OK) return;
            }

            bool status;
            ElevationRaster dem;
            if (data.FinalRasterFormatType == RasterReprojectionData.RasterFormatTypeEnum.DFS2)
            {
                dem = Dfs2FileRasterElevationFactory.OpenDfs2File(data.FinalRasterFilename, data.FinalRasterItemNo, out status);
            }
            else
            {
                dem = EsriRasterASCII_DEMFactory.ReadEsriRasterAsciifile(data.FinalRasterFilename, out status);
                // Converts the elevations in place, from the unit chosen in the dialog to metres;
                // the dfs2 branch above does no such conversion.
                EsriRasterASCII_DEMFactory.ConvertRasterUnit(data.FinalRasterASCIIUnitKey, (int)eumUnit.eumUmeter, dem);
            }
            if (!status)
            {
                Console.Error.WriteLine("Could not open " + data.FinalRasterFilename);
                return;
            }

            DelineationData delineationData = new DelineationData(dem);
            using (PreprocessingProgressDlg dialog = new PreprocessingProgressDlg(new DelineationEngine(delineationData), true))
            {
                if (dialog.ShowDialog() != DialogResult.OK) return;
            }
            // ChangeExtension with null drops the extension, so dem.asc in a folder gives
            // dem_Preprocessed.dfs2 in the same folder.
            string preprocessedFile = Path.ChangeExtension(data.FinalRasterFilename, null) + "_Preprocessed.dfs2";
            Dfs2FileRasterElevationFactory.WritePreprocessedDelineationDataInDfs2Format(delineationData, preprocessedFile);
            Console.WriteLine(preprocessedFile);
        }
    }
}
