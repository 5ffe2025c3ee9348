/*
 * Builds a small geographical ASCII grid whose cell values form a linear plane in longitude and
 * latitude, then runs RasterReprojectionEngine on it and checks the World Mercator DFS2 file it
 * writes. Because the plane is known, each interior target cell is checked by mapping its centre
 * back to degrees with ProjNet and evaluating the plane there. Other tests cancel the run from the
 * progress event, which must leave no target file. Another test covers the error raised when the
 * source coordinate system is undefined.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Text;
using LANNOLOR.MHydro.CatchmentDelineation.Data;
using LANNOLOR.MHydro.CatchmentDelineation.Util;
using ProjNet.CoordinateSystems;
using ProjNet.CoordinateSystems.Transformations;
using Xunit;

namespace Tests
{
    public class RasterReprojectionEngineTests
    {
        /// <summary>
        /// The grid's lower-left corner is at 10°E 55°N, with 0.01 degree cells.
        /// </summary>
        private const double Xll = 10.0, Yll = 55.0, Cell = 0.01;
        private const int Columns = 5, Rows = 4;

        private static double Plane(double longitude, double latitude)
        {
            // The value is 100 at the lower-left corner and rises by 1000 per degree east and 2000
            // per degree north. For example, the first cell centre (10.005, 55.005) gives 100 + 5
            // + 10 = 115.
            return 100 + 1000 * (longitude - Xll) + 2000 * (latitude - Yll);
        }

        /// <summary>A geographical ASCII grid whose values are a plane in longitude and latitude.</summary>
        public static RasterReprojectionData GeographicalSource(int columns = Columns, int rows = Rows)
        {
            // The invariant culture writes decimal points as dots whatever the machine locale.
            StringBuilder text = new StringBuilder(string.Format(CultureInfo.InvariantCulture, "ncols {0}\nnrows {1}\nxllcorner {2}\nyllcorner {3}\ncellsize {4}\nNODATA_value -9999\n", columns, rows, Xll, Yll, Cell));
            // ESRI ASCII grids list the top row first, so rows are written from rows - 1 down to
            // 0. Each value is sampled at its cell centre.
            for (int row = rows - 1; row >= 0; row--)
            {
                for (int column = 0; column < columns; column++)
                {
                    text.Append(Plane(Xll + (column + 0.5) * Cell, Yll + (row + 0.5) * Cell).ToString(CultureInfo.InvariantCulture)).Append(' ');
                }
                text.Append('\n');
            }
            RasterReprojectionData data = new RasterReprojectionData();
            data.SourceRasterFilename = TestFiles.Write("geo.asc", text.ToString());
            data.SourceRasterCoordinateType = RasterReprojectionData.RasterCoordinateTypeEnum.GEOGRAPHICAL;
            data.SourceRasterAsciiUnitKey = 1000;
            // The target is placed in the same fresh folder, with _Reprojected.dfs2 appended to
            // the source stem.
            data.TargetRasterFilename = Path.ChangeExtension(data.SourceRasterFilename, null) + "_Reprojected.dfs2";
            return data;
        }

        [Fact]
        public void GeographicalGridIsReprojectedToWorldMercator()
        {
            RasterReprojectionData data = GeographicalSource();
            RasterReprojectionEngine engine = new RasterReprojectionEngine(data);
            List<RasterReprojectionEngine.EngineState> states = new List<RasterReprojectionEngine.EngineState>();
            engine.ProgressEvent += (RasterReprojectionEngine.EngineState state, ref bool stopThread) => states.Add(state);

            engine.Reproject();

            Assert.True(data.HasReprojectedTargetRaster);
            Assert.Equal(data.TargetRasterFilename, data.FinalRasterFilename);
            Assert.Equal(RasterReprojectionEngine.EngineState.Finished, states[states.Count - 1]);
            // Every event but the last is counted once per source cell, giving 20 for the 5 by 4
            // grid.
            Assert.Equal(Columns * Rows, states.Count - 1);

            bool status;
            ElevationRaster target = Dfs2FileRasterElevationFactory.OpenDfs2File(data.FinalRasterFilename, data.FinalRasterItemNo, out status);
            // This transform runs from the default WGS84 geographic system to the target's
            // projection. It gives the expected lower-left corner, and its inverse maps target
            // cell centres back to degrees.
            MathTransform toMercator = new CoordinateTransformationFactory().CreateFromCoordinateSystems(
                new CoordinateSystemFactory().CreateFromWkt(RasterReprojectionData.DefaultWGS84GeoProjectionString),
                new CoordinateSystemFactory().CreateFromWkt(data.FinalRasterProjectionString)).MathTransform;
            double[] corner = toMercator.Transform(new[] { Xll, Yll });

            Assert.Equal(Columns, target.nx);
            Assert.Equal(Rows, target.ny);
            Assert.Equal(corner[0], target.LowerLeftCorner.X, 3);
            Assert.Equal(corner[1], target.LowerLeftCorner.Y, 3);
            // Only interior cells are compared: columns 1 to 3 and rows 1 to 2.
            for (int i = 1; i < Columns - 1; i++)
            {
                for (int j = 1; j < Rows - 1; j++)
                {
                    LANNOLOR.Solutions.GISManager.Common.Point centre = target.PixelCoordToMapPoint(i, j);
                    double[] lonLat = toMercator.Inverse().Transform(new[] { centre.X, centre.Y });
                    // fArrar is stored row by row, so cell (i, j) is at index i + j * Columns.
                    Assert.Equal(Plane(lonLat[0], lonLat[1]), target.fArrar[i + j * Columns], 3);
                }
            }
        }

        [Fact]
        public void CancelAtFirstProgressWritesNoFile()
        {
            RasterReprojectionData data = GeographicalSource();
            RasterReprojectionEngine engine = new RasterReprojectionEngine(data);
            List<RasterReprojectionEngine.EngineState> states = new List<RasterReprojectionEngine.EngineState>();
            engine.ProgressEvent += (RasterReprojectionEngine.EngineState state, ref bool stopThread) =>
            {
                states.Add(state);
                // Asking to stop on the first report must give exactly one Running event and then
                // one Canceled event. It must also leave the flag unset and write no file.
                stopThread = true;
            };

            engine.Reproject();

            Assert.Equal(new[] { RasterReprojectionEngine.EngineState.Running, RasterReprojectionEngine.EngineState.Canceled }, states.ToArray());
            Assert.False(data.HasReprojectedTargetRaster);
            Assert.False(File.Exists(data.TargetRasterFilename));
        }

        [Fact]
        public void UndefinedCoordinateSystemCannotBeReprojected()
        {
            RasterReprojectionData data = GeographicalSource();
            data.SourceRasterCoordinateType = RasterReprojectionData.RasterCoordinateTypeEnum.NONE;

            // Assert.Throws matches the exact type, so the engine must throw a plain Exception
            // rather than a subclass.
            Exception error = Assert.Throws<Exception>(() => new RasterReprojectionEngine(data).Reproject());
            Assert.Equal("Cannot reproject raster data as coordinate system is undefined", error.Message);
        }
    }
}
