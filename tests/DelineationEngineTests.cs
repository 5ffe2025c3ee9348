/*
 * Builds 5 x 5 elevation grids, runs PrepareForDelineation on them and checks the lakes, filled
 * elevations and flow directions left in the DelineationData, and the layers of the preprocessed
 * dfs2 file. FormTests runs PitDem through the progress dialog too.
 */
using System.IO;
using LANNOLOR.MHydro.CatchmentDelineation.Data;
using LANNOLOR.MHydro.CatchmentDelineation.Engine;
using LANNOLOR.MHydro.CatchmentDelineation.Util;
using LANNOLOR.Solutions.GISManager.Common;
using Xunit;
using Direction = LANNOLOR.MHydro.CatchmentDelineation.Data.DirectionRaster.directionEnum;

namespace Tests
{
    public class DelineationEngineTests
    {
        /// <summary>
        /// Delete value of every test grid; a D cell has no elevation.
        /// </summary>
        private const float D = -9999f;

        /// <summary>A 5 x 5 DEM from its rows, the top row first.</summary>
        public static DelineationData Dem(params float[][] rowsFromTop)
        {
            float[] z = new float[25];
            for (int l = 0; l < 5; l++)
            {
                // Row l from the bottom is rowsFromTop[4 - l] and fills z[l * 5 .. l * 5 + 4], so
                // cell (k, l) is z[k + l * 5]; in PitDem the 6 of the last row given is z[2], cell
                // (2, 0).
                rowsFromTop[4 - l].CopyTo(z, l * 5);
            }
            return new DelineationData(new ElevationRaster(new Point(1000, 2000), 5, 5, 10, 10, 0, D, z));
        }

        /// <summary>A pit of 1 in a ring of 5, inside a rim of 9 whose lowest cell, 6, is at (2, 0).</summary>
        public static DelineationData PitDem()
        {
            return Dem(
                new float[] { 9, 9, 9, 9, 9 },
                new float[] { 9, 5, 5, 5, 9 },
                new float[] { 9, 5, 1, 5, 9 },
                new float[] { 9, 5, 5, 5, 9 },
                new float[] { 9, 9, 6, 9, 9 });
        }

        [Fact]
        public void PitBecomesLakeSpillingThroughLowestRimCell()
        {
            DelineationData data = PitDem();

            // The first flag decides whether an inner undefined area becomes a lake, as
            // InnerUndefinedAreaIsLakeOrOutlet shows; this grid has no undefined cell.
            new DelineationEngine(data).PrepareForDelineation(true, true);

            // All nine inner cells, the 1 and its ring of 5s, make one lake at level 6, the lowest
            // rim cell, with outlet (2, 0), and their elevations are raised to 6.
            for (int k = 1; k <= 3; k++)
            {
                for (int l = 1; l <= 3; l++)
                {
                    Assert.True(data.LakeRaster.IsLake(k, l));
                    Assert.Equal(6f, data.LakeRaster.GetLakeLevel(k, l));
                    Assert.Equal(2, data.LakeRaster.GetLakePixel(k, l).outletPixel.FloorX);
                    Assert.Equal(0, data.LakeRaster.GetLakePixel(k, l).outletPixel.FloorY);
                    Assert.Equal(6f, data.ElevationRaster.fArrar[k + l * 5]);
                }
            }
            // The top rim cell and the centre flow south down column 2, the lake corner (1, 1)
            // points south-east straight at the outlet, and the outlet on the grid edge gets
            // direction zero.
            Assert.False(data.LakeRaster.IsLake(2, 0));
            Assert.Equal(Direction.south, data.DirectionRaster.GetDirection(2, 4));
            Assert.Equal(Direction.south, data.DirectionRaster.GetDirection(2, 2));
            Assert.Equal(Direction.southEast, data.DirectionRaster.GetDirection(1, 1));
            Assert.Equal(Direction.zero, data.DirectionRaster.GetDirection(2, 0));

            // Items checked below: 1 filled elevations, 2 lake levels, 3 outlet marks, 4 and 5 the
            // east and north parts of each direction.
            string path = Path.Combine(TestFiles.Folder(), "dem_Preprocessed.dfs2");
            Dfs2FileRasterElevationFactory.WritePreprocessedDelineationDataInDfs2Format(data, path);
            bool status;
            float[] filled = Dfs2FileRasterElevationFactory.OpenDfs2File(path, 1, out status).fArrar;
            ElevationRaster lakeLevels = Dfs2FileRasterElevationFactory.OpenDfs2File(path, 2, out status);
            float[] outlets = Dfs2FileRasterElevationFactory.OpenDfs2File(path, 3, out status).fArrar;
            float[] east = Dfs2FileRasterElevationFactory.OpenDfs2File(path, 4, out status).fArrar;
            float[] north = Dfs2FileRasterElevationFactory.OpenDfs2File(path, 5, out status).fArrar;

            Assert.Equal(1000.0, lakeLevels.LowerLeftCorner.X);
            Assert.Equal(data.ElevationRaster.fArrar, filled);
            // Level 6 at the centre, D at the top rim cell outside the lake; the outlet, index 2,
            // is marked 1 and a lake cell is D.
            Assert.Equal(6f, lakeLevels.fArrar[2 + 2 * 5]);
            Assert.Equal(D, lakeLevels.fArrar[2 + 4 * 5]);
            Assert.Equal(1f, outlets[2]);
            Assert.Equal(D, outlets[2 + 2 * 5]);
            // Cell (1, 1), index 6, points south-east, giving north -0.7 and east 0.7; the
            // outlet's zero direction gives (0, 0).
            Assert.Equal(new[] { -0.7f, 0.7f }, new[] { north[1 + 5], east[1 + 5] });
            Assert.Equal(new[] { 0f, 0f }, new[] { north[2], east[2] });
            Assert.Equal(D, Dfs2FileRasterElevationFactory.OpenDfs2File(path, 7, out status).fArrar[12]);
        }

        [Fact]
        public void InnerUndefinedAreaIsLakeOrOutlet()
        {
            // The undefined centre sits in a basin of 5s whose rim of 10s is lowest, 8, at (2, 0);
            // the two copies differ only in the first flag.
            float[][] rows =
            {
                new float[] { 10, 10, 10, 10, 10 },
                new float[] { 10, 5, 5, 5, 10 },
                new float[] { 10, 5, D, 5, 10 },
                new float[] { 10, 5, 5, 5, 10 },
                new float[] { 10, 10, 8, 10, 10 }
            };
            DelineationData asLake = Dem(rows);
            DelineationData asOutlet = Dem(rows);

            new DelineationEngine(asLake).PrepareForDelineation(true, false);
            new DelineationEngine(asOutlet).PrepareForDelineation(false, false);

            // As a lake, the undefined centre takes the spill level 8 as elevation and drains
            // south toward outlet row 0.
            Assert.True(asLake.LakeRaster.IsLake(2, 2));
            Assert.Equal(8f, asLake.LakeRaster.GetLakeLevel(2, 2));
            Assert.Equal(8f, asLake.ElevationRaster.fArrar[12]);
            Assert.Equal(0, asLake.LakeRaster.GetLakePixel(2, 2).outletPixel.FloorY);
            Assert.Equal(Direction.south, asLake.DirectionRaster.GetDirection(2, 2));

            // As an outlet, the centre keeps D and no direction, its neighbour (2, 1) is no lake
            // but an end point with direction zero, and the rim cell (2, 0) turns north into the
            // basin.
            Assert.False(asOutlet.LakeRaster.IsLake(2, 1));
            Assert.Equal(D, asOutlet.ElevationRaster.fArrar[12]);
            Assert.Equal(Direction.undefined, asOutlet.DirectionRaster.GetDirection(2, 2));
            Assert.Equal(Direction.zero, asOutlet.DirectionRaster.GetDirection(2, 1));
            Assert.Equal(Direction.north, asOutlet.DirectionRaster.GetDirection(2, 0));
        }

        [Fact]
        public void UndefinedAreaTouchingEdgeTakesWaterAndHasNoDirection()
        {
            DelineationData data = Dem(
                new float[] { 9, 9, 9, 9, 9 },
                new float[] { 9, 5, 5, 5, 9 },
                new float[] { 9, 5, 5, 5, 9 },
                new float[] { 9, 5, 5, 5, D },
                new float[] { 9, 9, 9, D, D });

            new DelineationEngine(data).PrepareForDelineation(true, false);

            // With the undefined cells (3, 0), (4, 0) and (4, 1) on the grid edge the basin forms
            // no lake although the first flag is true; (1, 2) flows south-east to the end point
            // (2, 1).
            Assert.False(data.LakeRaster.IsLake(2, 2));
            Assert.Equal(Direction.undefined, data.DirectionRaster.GetDirection(4, 1));
            Assert.Equal(Direction.zero, data.DirectionRaster.GetDirection(2, 1));
            Assert.Equal(Direction.southEast, data.DirectionRaster.GetDirection(1, 2));
        }

        [Fact]
        public void CancelAtFirstStepLeavesNoResults()
        {
            DelineationData data = PitDem();
            DelineationEngine engine = new DelineationEngine(data);
            int events = 0;
            // Cancelling on the first event, which must carry a message, is expected to stop the
            // engine there: no direction, no lake, and the pit still at 1.
            engine.PreProcessEvent += info =>
            {
                events++;
                Assert.False(string.IsNullOrEmpty(info.ProgressBar_Message));
                info.cancelOperation = true;
            };

            engine.PrepareForDelineation(true, true);

            Assert.Equal(1, events);
            Assert.Equal(Direction.undefined, data.DirectionRaster.GetDirection(2, 4));
            Assert.False(data.LakeRaster.IsLake(2, 2));
            Assert.Equal(1f, data.ElevationRaster.fArrar[12]);
        }
    }
}
