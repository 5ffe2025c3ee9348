/*
 * Checks how RasterReprojectionData derives its Final* values. They describe the source raster
 * until HasReprojectedTargetRaster is set, and the target raster after it. The tests also check
 * that the x-axis unit key follows the projection string's linear unit, or the directly assigned
 * key when no coordinate system is set, and that the format is read from the file extension.
 */
using LANNOLOR.MHydro.CatchmentDelineation.Util;
using Xunit;

namespace Tests
{
    public class RasterReprojectionDataTests
    {
        [Fact]
        public void FinalValuesNameSourceUntilTargetIsReprojected()
        {
            RasterReprojectionData data = new RasterReprojectionData();
            data.SourceRasterFilename = "dem.asc";
            data.SourceRasterCoordinateType = RasterReprojectionData.RasterCoordinateTypeEnum.GEOGRAPHICAL;
            data.TargetRasterFilename = "dem_Reprojected.dfs2";

            // The .asc source gives ASCII. With no reprojection yet, the item number is -1 and the
            // unit key is 2401 for this geographical source.
            Assert.Equal(RasterReprojectionData.RasterFormatTypeEnum.ASCII, data.FinalRasterFormatType);
            Assert.Equal("dem.asc", data.FinalRasterFilename);
            Assert.Equal(-1, data.FinalRasterItemNo);
            Assert.Equal(RasterReprojectionData.RasterCoordinateTypeEnum.GEOGRAPHICAL, data.FinalRasterCoordinateType);
            Assert.Equal(2401, data.FinalRasterAsciiXaxisUnitKey);

            // Only the flag and the target format are set here. The target is still expected to be
            // a projected World Mercator raster with item 1 and unit key 1000, so these values
            // come from the class itself.
            data.HasReprojectedTargetRaster = true;
            data.TargetRasterFormatType = RasterReprojectionData.RasterFormatTypeEnum.DFS2;

            Assert.Equal(RasterReprojectionData.RasterFormatTypeEnum.DFS2, data.FinalRasterFormatType);
            Assert.Equal("dem_Reprojected.dfs2", data.FinalRasterFilename);
            Assert.Equal(1, data.FinalRasterItemNo);
            Assert.Equal(RasterReprojectionData.RasterCoordinateTypeEnum.PROJECTED, data.FinalRasterCoordinateType);
            Assert.StartsWith("PROJCS[\"World_Mercator\"", data.FinalRasterProjectionString);
            Assert.Equal(1000, data.FinalRasterAsciiXaxisUnitKey);
        }

        [Fact]
        public void XaxisUnitFollowsProjectionOrChosenUnit()
        {
            RasterReprojectionData data = new RasterReprojectionData();
            data.SourceRasterCoordinateType = RasterReprojectionData.RasterCoordinateTypeEnum.PROJECTED;
            // The feet projection yields key 1003 and the metre projection yields 1000, so the key
            // follows the projection's unit.
            data.SourceRasterMapProjectionString = Projections.Utm32Feet;
            Assert.Equal(1003, data.FinalRasterAsciiXaxisUnitKey);

            data.SourceRasterMapProjectionString = Projections.Utm32;
            Assert.Equal(1000, data.FinalRasterAsciiXaxisUnitKey);

            // With coordinate type NONE, the assigned key is returned instead of one derived from
            // the projection string, which is still set.
            data.SourceRasterCoordinateType = RasterReprojectionData.RasterCoordinateTypeEnum.NONE;
            data.SourceRasterAsciiXaxisUnitKey = 1003;
            Assert.Equal(1003, data.FinalRasterAsciiXaxisUnitKey);
        }

        [Fact]
        public void FormatFollowsFileExtension()
        {
            RasterReprojectionData data = new RasterReprojectionData();
            // The upper-case .DFS2 extension is still recognised as DFS2.
            data.SourceRasterFilename = "DEM.DFS2";
            Assert.Equal(RasterReprojectionData.RasterFormatTypeEnum.DFS2, data.SourceRasterFormatType);

            // A .txt extension is also read as ASCII, and GetRasterFormatTypeString names that
            // format "ASCII".
            data.SourceRasterFilename = "dem.txt";
            Assert.Equal(RasterReprojectionData.RasterFormatTypeEnum.ASCII, data.SourceRasterFormatType);
            Assert.Equal("ASCII", RasterReprojectionData.GetRasterFormatTypeString(data.SourceRasterFormatType));
        }
    }
}
