/*
 * Reads an Esri ASCII grid elevation file into an ElevationRaster, and can also read just its
 * header or convert a raster's units in place. ReadEsriRasterAsciifile first scans the whole file
 * to see whether any comma appears. That choice sets both the decimal separator and the token
 * separators, and is passed on to ReadHeader for the five header lines. The method then reads an
 * optional NODATA line and fills the value array, so the file is opened twice per read.
 * GetRasterInfo reuses ReadHeader on its own stream to get the grid size and origin without
 * loading any values.
 */
using LANNOLOR.Generic.MikeZero;
using LANNOLOR.MHydro.CatchmentDelineation.Data;
using LANNOLOR.Solutions.GISManager.Common;
using System;
using System.IO;
using System.Linq;

namespace LANNOLOR.MHydro.CatchmentDelineation.Util
{
    public static class EsriRasterASCII_DEMFactory
    {
        /// <summary>
        /// Returns true as soon as any line contains a comma anywhere, header lines included; the
        /// whole file is read only when no comma is found.
        /// </summary>
        private static bool IsCommaSplit(string filePath)
        {
            FileStream fs = new FileStream(filePath, FileMode.Open, FileAccess.Read);
            StreamReader sReader = new StreamReader(fs);
            string line = sReader.ReadLine();

            while (line != null)
            {
                if (line.Contains(","))
                {
                    sReader.Close();
                    fs.Close();
                    return true;
                }

                line = sReader.ReadLine();
            }
            sReader.Close();
            fs.Close();

            return false;
        }

        public static ElevationRaster ReadEsriRasterAsciifile(string filePath, out bool status)
        {
            bool comma = IsCommaSplit(filePath);

            string line = string.Empty;
            // In comma mode, periods become token separators along with space and tab, and commas
            // stay inside numbers; otherwise commas separate tokens. For example, "12,5 13,0"
            // parses as 12.5 and 13.0 under the comma culture.
            char[] splitchars = (comma ? " .\t" : " ,\t").ToCharArray();
            // A clone is needed because InvariantCulture itself is read-only; the clone's
            // separators are changed only in comma mode.
            System.Globalization.CultureInfo cInfo = (System.Globalization.CultureInfo)System.Globalization.CultureInfo.InvariantCulture.Clone();
            if (comma)
            {
                cInfo.NumberFormat.NumberDecimalSeparator = ",";
                cInfo.NumberFormat.NumberGroupSeparator = ".";
            }

            FileStream fs = new FileStream(filePath, FileMode.Open, FileAccess.Read);
            StreamReader sReader = new StreamReader(fs);

            int ncols, nrows; double cellsize, xllcorner, yllcorner;
            ReadHeader(sReader, out ncols, out nrows, out cellsize, out xllcorner, out yllcorner, out status, comma);
            // A header that cannot be read gives an empty raster and keeps status false.
            if (!status) { sReader.Close(); return new ElevationRaster(new LANNOLOR.Solutions.GISManager.Common.Point(xllcorner, yllcorner), 0, 0, cellsize, cellsize, 0.0, -9999f, new float[0]); }

            double rotation = 0.0;
            int readlines = 6;
            // ReadHeader leaves the reader just after the five header lines, so this sixth line is
            // either the NODATA line or the first data row.
            line = sReader.ReadLine();
            int llenline = line.Length;
            string[] strArr = line.Split(splitchars, StringSplitOptions.RemoveEmptyEntries);
            //Check if last line is the NODATA definition
            float delval = -9999f;
            // A line whose token count differs from ncols is taken as the NODATA line, and its
            // last token becomes the delete value. For example, with ncols 4, "NODATA_value -9999"
            // gives two tokens. A first data row with exactly ncols tokens is read as data, and
            // delval stays -9999.
            if (strArr.Length != ncols)
            {
                try { delval = Convert.ToSingle(strArr[strArr.Length - 1], cInfo); }
                catch { sReader.Close(); throw; }
                line = sReader.ReadLine(); readlines += 1;
            }
            //::end header...start reading rows eg 'nrows' lines
            float[] values = new float[ncols * nrows];
            int valueCount = 0;
            // linenumber starts at the last row, so the first row in the file is stored at the end
            // of the array and rows run bottom-up in memory.
            int nbcol = 0; int linenumber = nrows - 1;
            // Reading stops at end of file or once ncols*nrows values are stored. Values may wrap
            // across lines, since the column counter, not the line, decides where each value goes.
            while (line != null && valueCount < ncols * nrows)
            {

                string[] arr = line.Split(splitchars, StringSplitOptions.RemoveEmptyEntries);

                foreach (string s in arr)
                {
                    try
                    {
                        float z = float.Parse(s, System.Globalization.NumberStyles.Float, cInfo);

                        // The row stride is ncols. For example, with 3 columns and 2 rows, the
                        // first value goes to 1*3+0=3.
                        int current = linenumber * ncols + nbcol;
                        valueCount += 1;
                        nbcol += 1;
                        // In a 3-column, 2-row grid, after the third value nbcol returns to 0 and
                        // linenumber drops from 1 to 0, so the fourth value lands at index 0.
                        if (nbcol == ncols)
                        {
                            nbcol = 0;
                            linenumber--;
                        }
                        values[current] = z;
                    }
                    catch (Exception e)
                    {
                        // The reader is closed before rethrowing so the file is not left open
                        // after a parse failure.
                        sReader.Close();
                        throw e;
                    }
                }
                line = sReader.ReadLine(); readlines += 1;
            }
            sReader.Close();


            // Too few values, for example from a truncated file, ends in an exception rather than
            // through status.
            if (valueCount != ncols * nrows)
            {
                throw new Exception("Invalid number of pixels found.");
            }

            else
            {
                ElevationRaster dem = new ElevationRaster(new LANNOLOR.Solutions.GISManager.Common.Point(xllcorner, yllcorner), ncols, nrows, cellsize, cellsize, rotation, delval, values);
                status = true;
                return dem;
            }
        }

        /// <summary>
        /// Converts the raster's float array in place through EUMWrapper over nx*ny values, passing
        /// the raster's delete value along; equal unit keys skip the call.
        /// </summary>
        public static void ConvertRasterUnit(int fromUnitKey, int toUnitKey, ElevationRaster dem)
        {
            if (fromUnitKey == toUnitKey) return;
            float[] itemValuesArray = dem.fArrar;
            int numberValues = dem.nx * dem.ny;
            float delVal = dem.DelVal;
            EUMWrapper.eumConvertItemArrayF(fromUnitKey, toUnitKey, itemValuesArray, numberValues, delVal);
        }

        /// <summary>
        /// Reads only the header, so it stays cheap for large files. Any failure, including a
        /// missing file, gives nx and ny of 0, cellsize 1 and status false.
        /// </summary>
        public static void GetRasterInfo(string filePath, out int nx, out int ny, out double cellsize, out double xllcorner, out double yllcorner, out bool status)
        {
            try
            {
                FileStream fs = new FileStream(filePath, FileMode.Open, FileAccess.Read);
                StreamReader sReader = new StreamReader(fs);
                ReadHeader(sReader, out nx, out ny, out cellsize, out xllcorner, out yllcorner, out status);
                sReader.Close();
            }
            catch
            {
                nx = 0; ny = 0; cellsize = 1; xllcorner = 0.0; yllcorner = 0.0; status = false;
            }
        }

        /// <summary>
        /// Reads exactly five lines in the fixed order ncols, nrows, xllcorner, yllcorner,
        /// cellsize, taking the last token of each and never checking the keyword; for example,
        /// "cellsize 25" gives 25. The counts are parsed without the culture, and the coordinates
        /// and cell size with it. Any exception, such as a short file or non-numeric text, is
        /// swallowed and gives status false with cellsize 1.
        /// </summary>
        public static void ReadHeader(StreamReader sReader, out int nx, out int ny, out double cellsize, out double xllcorner, out double yllcorner, out bool status, bool comma = false)
        {
            try
            {
                System.Globalization.CultureInfo cInfo = (System.Globalization.CultureInfo)System.Globalization.CultureInfo.InvariantCulture.Clone();
                if (comma)
                {
                    cInfo.NumberFormat.NumberDecimalSeparator = ",";
                    cInfo.NumberFormat.NumberGroupSeparator = ".";
                }

                char[] splitchars = (comma ? " .\t" : " ,\t").ToCharArray();

                string line = sReader.ReadLine();
                int llenline = line.Length;
                string[] strArr = line.Split(splitchars, StringSplitOptions.RemoveEmptyEntries);
                //We are at col/row definition lines get ncols
                nx = Convert.ToInt32(strArr[strArr.Length - 1]);
                //::go to next line nrows
                line = sReader.ReadLine(); llenline = line.Length;
                strArr = line.Split(splitchars, StringSplitOptions.RemoveEmptyEntries);
                ny = Convert.ToInt32(strArr[strArr.Length - 1]);
                //::go to next line origin X coordinate
                line = sReader.ReadLine(); llenline = line.Length;
                strArr = line.Split(splitchars, StringSplitOptions.RemoveEmptyEntries);
                xllcorner = Convert.ToDouble(strArr[strArr.Length - 1], cInfo);
                //::go to next line origin Y coordinate
                line = sReader.ReadLine(); llenline = line.Length;
                strArr = line.Split(splitchars, StringSplitOptions.RemoveEmptyEntries);
                yllcorner = Convert.ToDouble(strArr[strArr.Length - 1], cInfo);
                //::what is the cell size...get next line
                line = sReader.ReadLine(); llenline = line.Length;
                strArr = line.Split(splitchars, StringSplitOptions.RemoveEmptyEntries);
                cellsize = Convert.ToDouble(strArr[strArr.Length - 1], cInfo);
                
                status = true;
            }
            catch
            {
                nx = 0; ny = 0; cellsize = 1; xllcorner = 0.0; yllcorner = 0.0;  status = false;
            }
        }
    }
}
