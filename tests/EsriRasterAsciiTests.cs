/*
 * Reads ESRI ASCII grids from files written by TestFiles and checks the parsed header, the delete
 * value, the cell order, the failure cases and unit conversion. Rewriting a file after a read
 * shows that the reader closed it, even when it failed.
 */
using LANNOLOR.MHydro.CatchmentDelineation.Data;
using LANNOLOR.MHydro.CatchmentDelineation.Util;
using System.IO;
using Xunit;

namespace Tests
{
    public class EsriRasterAsciiTests
    {
        /// <summary>
        /// 4 columns by 3 rows of 10-unit cells with lower-left corner (100.5, 200); Rows gives the
        /// 12 values top row first.
        /// </summary>
        private const string Header = "ncols 4\nnrows 3\nxllcorner 100.5\nyllcorner 200\ncellsize 10\n";
        private const string Rows = "1 2 3 4\n5 -1 7 8\n9 10 11 12\n";

        [Fact]
        public void ReadsGridWithNodataLineFirstFileRowOnTop()
        {
            bool status;
            string path = TestFiles.Write("dem.asc", Header + "NODATA_value -1\n" + Rows);
            ElevationRaster dem = EsriRasterASCII_DEMFactory.ReadEsriRasterAsciifile(path, out status);
            // The reader has let the file go, so it can be written again.
            File.WriteAllText(path, Rows);

            Assert.True(status);
            Assert.Equal(4, dem.nx);
            Assert.Equal(3, dem.ny);
            Assert.Equal(10.0, dem.dx);
            Assert.Equal(100.5, dem.LowerLeftCorner.X);
            Assert.Equal(200.0, dem.LowerLeftCorner.Y);
            Assert.Equal(-1f, dem.DelVal);
            // The last file row comes first, so index x + y * 4 counts y from the bottom: 9 is
            // cell (0, 0) and 4 is cell (3, 2); the -1 stays in place as a value equal to the
            // delete value.
            Assert.Equal(new float[] { 9, 10, 11, 12, 5, -1, 7, 8, 1, 2, 3, 4 }, dem.fArrar);
        }

        [Fact]
        public void GridWithoutNodataLineReadsAsWithIt()
        {
            bool status;
            ElevationRaster with = EsriRasterASCII_DEMFactory.ReadEsriRasterAsciifile(TestFiles.Write("with.asc", Header + "NODATA_value -9999\n" + Rows), out status);
            ElevationRaster without = EsriRasterASCII_DEMFactory.ReadEsriRasterAsciifile(TestFiles.Write("without.asc", Header + Rows), out status);

            // With no NODATA_value line the delete value is -9999, and the cells read as they do
            // with the line.
            Assert.Equal(-9999f, without.DelVal);
            Assert.Equal(with.nx, without.nx);
            Assert.Equal(with.ny, without.ny);
            Assert.Equal(with.fArrar, without.fArrar);
        }

        [Fact]
        public void ReadsCommaDecimals()
        {
            // Decimal commas in header and values: 12,5 reads as 12.5 and 2,25 as 2.25.
            string text = "ncols 3\nnrows 1\nxllcorner 12,5\nyllcorner 7,25\ncellsize 0,5\nNODATA_value -9999\n1,5 2,25 3\n";
            bool status;
            ElevationRaster dem = EsriRasterASCII_DEMFactory.ReadEsriRasterAsciifile(TestFiles.Write("comma.asc", text), out status);

            Assert.Equal(12.5, dem.LowerLeftCorner.X);
            Assert.Equal(7.25, dem.LowerLeftCorner.Y);
            Assert.Equal(0.5, dem.dx);
            Assert.Equal(new[] { 1.5f, 2.25f, 3f }, dem.fArrar);
        }

        [Fact]
        public void TooFewValuesOrBadNodataAreRejectedAndFileLetGo()
        {
            bool status;
            // Eight values for 4 x 3 = 12 cells throw an Exception with this message instead of
            // clearing status.
            string path = TestFiles.Write("short.asc", Header + "1 2 3 4\n5 6 7 8\n");

            var error = Assert.Throws<System.Exception>(() => EsriRasterASCII_DEMFactory.ReadEsriRasterAsciifile(path, out status));
            Assert.Equal("Invalid number of pixels found.", error.Message);
            File.WriteAllText(path, Header + Rows);

            // A NODATA_value that is no number throws FormatException, unlike the bad ncols below,
            // which only clears status.
            path = TestFiles.Write("nodata.asc", Header + "NODATA_value none\n" + Rows);
            Assert.Throws<System.FormatException>(() => EsriRasterASCII_DEMFactory.ReadEsriRasterAsciifile(path, out status));
            File.WriteAllText(path, Header + Rows);
        }

        [Fact]
        public void UnreadableHeaderFailsWithEmptyRaster()
        {
            bool status;
            string path = TestFiles.Write("bad.asc", Header.Replace("ncols 4", "ncols four") + Rows);

            // An unparsable ncols gives status false and a raster with no cells, without an
            // exception.
            ElevationRaster dem = EsriRasterASCII_DEMFactory.ReadEsriRasterAsciifile(path, out status);

            Assert.False(status);
            Assert.Equal(0, dem.nx * dem.ny);
            File.WriteAllText(path, Header + Rows);
        }

        [Fact]
        public void HeaderInfoGivesColumnsAndRowsAndFailsForMissingFile()
        {
            int nx, ny;
            double cellsize, x, y;
            bool status;
            string path = TestFiles.Write("dem.asc", Header + Rows);
            EsriRasterASCII_DEMFactory.GetRasterInfo(path, out nx, out ny, out cellsize, out x, out y, out status);
            File.WriteAllText(path, Rows);
            Assert.True(status);
            Assert.Equal(4, nx);
            Assert.Equal(3, ny);

            // A file that does not exist gives status false instead of throwing.
            EsriRasterASCII_DEMFactory.GetRasterInfo("/nonexistent/dem.asc", out nx, out ny, out cellsize, out x, out y, out status);
            Assert.False(status);
        }

        [Fact]
        public void ConvertsFeetToMetresLeavingDeleteValues()
        {
            ElevationRaster dem = new ElevationRaster(new LANNOLOR.Solutions.GISManager.Common.Point(0, 0), 2, 1, 1, 1, 0, -9999f, new[] { 10f, -9999f });

            // EUM unit keys, 1003 feet to 1000 metres: 10 becomes 10 × 0.3048 = 3.048, and the
            // -9999 delete value stays as it is.
            EsriRasterASCII_DEMFactory.ConvertRasterUnit(1003, 1000, dem);

            Assert.Equal(3.048f, dem.fArrar[0], 4);
            Assert.Equal(-9999f, dem.fArrar[1]);
        }
    }
}
