/*
 * Writes small rasters to dfs2 and reads them back, checking that size, cell size, corner,
 * rotation, delete value, values and projection survive, and that a missing item or file reports
 * failure through status rather than an exception.
 */
using LANNOLOR.MHydro.CatchmentDelineation.Data;
using LANNOLOR.MHydro.CatchmentDelineation.Util;
using LANNOLOR.Solutions.GISManager.Common;
using System.IO;
using Xunit;

namespace Tests
{
    public class Dfs2Tests
    {
        private static ElevationRaster Raster()
        {
            // Corner (510000, 6090000), 3 by 2 cells of 30 by 20, rotation 0; the fifth value is
            // the delete value and must come back as it is.
            return new ElevationRaster(new Point(510000, 6090000), 3, 2, 30, 20, 0, -9999f, new float[] { 1, 2, 3, 4, -9999, 6 });
        }

        [Fact]
        public void WrittenRasterOpensAsItWasWritten()
        {
            string path = Path.Combine(TestFiles.Folder(), "dem.dfs2");
            Dfs2FileRasterElevationFactory.WriteDfs2File(Raster(), Projections.Utm32, path);

            bool status;
            ElevationRaster dem = Dfs2FileRasterElevationFactory.OpenDfs2File(path, 1, out status);

            Assert.True(status);
            Assert.Equal(3, dem.nx);
            Assert.Equal(2, dem.ny);
            Assert.Equal(30.0, dem.dx, 6);
            Assert.Equal(20.0, dem.dy, 6);
            Assert.Equal(510000.0, dem.LowerLeftCorner.X, 4);
            Assert.Equal(6090000.0, dem.LowerLeftCorner.Y, 4);
            Assert.Equal(0.0, dem.Rotation, 6);
            Assert.Equal(-9999f, dem.DelVal);
            Assert.Equal(Raster().fArrar, dem.fArrar);
        }

        [Fact]
        public void RasterInProjectionInFeetKeepsItsCornerAndCells()
        {
            string path = Path.Combine(TestFiles.Folder(), "feet.dfs2");
            // In a projection measured in feet the cell size 30 and the corner still read back as
            // written.
            Dfs2FileRasterElevationFactory.WriteDfs2File(Raster(), Projections.Utm32Feet, path);

            bool status;
            ElevationRaster dem = Dfs2FileRasterElevationFactory.OpenDfs2File(path, 1, out status);

            Assert.Equal(30.0, dem.dx, 6);
            Assert.Equal(510000.0, dem.LowerLeftCorner.X, 4);
            Assert.Equal(6090000.0, dem.LowerLeftCorner.Y, 4);
        }

        [Fact]
        public void RasterInfoGivesGridProjectionAndCorner()
        {
            string path = Path.Combine(TestFiles.Folder(), "dem.dfs2");
            Dfs2FileRasterElevationFactory.WriteDfs2File(Raster(), Projections.Utm32, path);

            int nx, ny;
            double dx, dy, easting, northing, rotation;
            string projection;
            bool status;
            Dfs2FileRasterElevationFactory.GetRasterInfo(path, 1, out nx, out ny, out dx, out dy, out easting, out northing, out rotation, out projection, out status);

            Assert.True(status);
            Assert.Equal(3, nx);
            Assert.Equal(2, ny);
            // The projection string comes back exactly as it was written.
            Assert.Equal(Projections.Utm32, projection);
            Assert.Equal(510000.0, easting, 4);
            Assert.Equal(6090000.0, northing, 4);
        }

        [Fact]
        public void MissingFileOrItemFailsWithEmptyRaster()
        {
            string path = Path.Combine(TestFiles.Folder(), "dem.dfs2");
            Dfs2FileRasterElevationFactory.WriteDfs2File(Raster(), Projections.Utm32, path);
            bool status;

            // The file holds only one item, so item 2 fails with an empty raster, nx 0; a missing
            // file fails the same way.
            ElevationRaster dem = Dfs2FileRasterElevationFactory.OpenDfs2File(path, 2, out status);
            Assert.False(status);
            Assert.Equal(0, dem.nx);

            Dfs2FileRasterElevationFactory.OpenDfs2File(path + ".missing", 1, out status);
            Assert.False(status);
        }
    }
}
