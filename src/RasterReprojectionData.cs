/*
 * Holds the settings for a source elevation raster and an optional reprojected target, and
 * resolves which of the two later steps should use. Each Final property returns the target value
 * when HasReprojectedTargetRaster is set and the source value otherwise. The exception is the
 * ASCII unit key, which always comes from the source. The target is fixed as projected, uses item
 * 1, and takes a World Mercator WGS 1984 definition when the source is geographical. Setting
 * SourceRasterFilename also sets the format type from the file extension, and a projected source's
 * x-axis unit is read from its projection string through ThinkGeo's Proj4Projection.
 */
using System;
using LANNOLOR.Generic.MikeZero;
using LANNOLOR.MHydro.CatchmentDelineation.Data;
using ThinkGeo.MapSuite.Core;
using System.IO;

namespace LANNOLOR.MHydro.CatchmentDelineation.Util
{
    public class RasterReprojectionData
    {
        public enum RasterCoordinateTypeEnum
        {
            NONE,
            PROJECTED,
            GEOGRAPHICAL
        }

        /// <summary>
        /// Maps each enum value to its display text; any other value, such as an out-of-range cast
        /// integer, throws.
        /// </summary>
        public static string GetRasterCoordinateTypeString(RasterCoordinateTypeEnum type)
        {
            switch (type)
            {
                case RasterCoordinateTypeEnum.NONE:
                    return "None";
                case RasterCoordinateTypeEnum.GEOGRAPHICAL:
                    return "Geographical";
                case RasterCoordinateTypeEnum.PROJECTED:
                    return "Projected";
                default:
                    throw new Exception("Unknown raster coordinate type");
            }
        }

        public enum RasterFormatTypeEnum
        {
            ASCII,
            DFS2
        }

        public static string GetRasterFormatTypeString(RasterFormatTypeEnum type)
        {
            switch (type)
            {
                case RasterFormatTypeEnum.ASCII:
                    return "ASCII";
                case RasterFormatTypeEnum.DFS2:
                    return "dfs2";
                default:
                    throw new Exception("Unknown raster format type");
            }
        }

        /// <summary>
        /// Well-known-text definition used as the target projection for geographical sources, with
        /// zero false easting, false northing, central meridian and standard parallel.
        /// </summary>
        private static string World_Mercator_WGS_1984 =
    "PROJCS[\"World_Mercator\",GEOGCS[\"GCS_WGS_1984\"," +
      "DATUM[\"D_WGS_1984\",SPHEROID[\"WGS_1984\",6378137,298.257223563]],PRIMEM[\"Greenwich\",0],UNIT[\"Degree\",0.017453292519943295]]," +
      "PROJECTION[\"Mercator\"],PARAMETER[\"False_Easting\",0],PARAMETER[\"False_Northing\",0]," +
      "PARAMETER[\"Central_Meridian\",0],PARAMETER[\"Standard_Parallel_1\",0],UNIT[\"Meter\",1]]";

        public static string DefaultWGS84GeoProjectionString = "GEOGCS[\"GCS_WGS_1984\",DATUM[\"D_WGS_1984\",SPHEROID[\"WGS_1984\",6378137,298.257223563]],PRIMEM[\"Greenwich\",0],UNIT[\"Degree\",0.017453292519943295]]";

        /// <summary>
        /// Starts with no reprojected target, source item -1 and the WGS 1984 geographical
        /// definition. Other fields keep their type defaults, so SourceRasterCoordinateType starts
        /// as NONE.
        /// </summary>
        public RasterReprojectionData()
        {
            SourceRasterItemNo = -1;
            HasReprojectedTargetRaster = false;
            SourceRasterGeoProjectionString = DefaultWGS84GeoProjectionString;
        }
        public RasterFormatTypeEnum SourceRasterFormatType { get; set; }
        private string _sourceRasterFilename;
        public string SourceRasterFilename
        {
            get
            {
                return _sourceRasterFilename;
            }
            set
            {
                _sourceRasterFilename = value;
                // The extension check ignores case, so "DEM.DFS2" counts as dfs2; every other
                // extension, including none, is treated as ASCII.
                if (Path.GetExtension(_sourceRasterFilename).ToLower() == ".dfs2")
                {
                    SourceRasterFormatType = RasterFormatTypeEnum.DFS2;
                }
                else
                {
                    SourceRasterFormatType = RasterFormatTypeEnum.ASCII;
                }
            }
        }
        public int SourceRasterItemNo { get; set; }
        public RasterCoordinateTypeEnum SourceRasterCoordinateType;
        public string SourceRasterMapProjectionString { get; set; }
        public string SourceRasterGeoProjectionString { get; set; }
        public int SourceRasterAsciiUnitKey { get; set; }
        public int SourceRasterAsciiXaxisUnitKey { get; set; }

        public string TargetRasterFilename { get; set; }
        /// <summary>
        /// The target always uses item 1 and the projected coordinate type, whatever the source
        /// uses.
        /// </summary>
        public int TargetRasterItemNo
        {
            get
            {
                return 1;
            }
        }
        public RasterCoordinateTypeEnum TargetRasterCoordinateType
        {
            get
            {
                return RasterCoordinateTypeEnum.PROJECTED;
            }
        }
        public string TargetRasterMapProjectionString 
        {
            get
            {
                // A geographical source gets the World Mercator definition. Otherwise, because the
                // target type is always projected, the source's own map projection string is
                // returned.
                if (SourceRasterCoordinateType == RasterCoordinateTypeEnum.GEOGRAPHICAL)
                {
                    return World_Mercator_WGS_1984;
                }
                else if (TargetRasterCoordinateType == RasterCoordinateTypeEnum.PROJECTED)
                {
                    return SourceRasterMapProjectionString;
                }
                else if (TargetRasterCoordinateType == RasterCoordinateTypeEnum.NONE)
                {
                    return string.Empty;
                }
                else
                {
                    throw new NotImplementedException("Unknown target raster coordinate type");
                }
            }
        }
        public bool HasReprojectedTargetRaster;
        public RasterFormatTypeEnum TargetRasterFormatType;

        public RasterFormatTypeEnum FinalRasterFormatType
        {
            get
            {
                // Each Final property switches between target and source on
                // HasReprojectedTargetRaster alone, so the target fields are read only while that
                // flag is set.
                return HasReprojectedTargetRaster ? TargetRasterFormatType : SourceRasterFormatType;
            }
        }
        public string FinalRasterFilename
        {
            get
            {
                return HasReprojectedTargetRaster ? TargetRasterFilename : SourceRasterFilename;
            }
        }
        public RasterCoordinateTypeEnum FinalRasterCoordinateType 
        {
            get
            {
                return HasReprojectedTargetRaster ? TargetRasterCoordinateType : SourceRasterCoordinateType;
            }
        }
        public string FinalRasterProjectionString 
        {
            get
            {
                return HasReprojectedTargetRaster ? TargetRasterMapProjectionString : SourceRasterMapProjectionString;
            }
        }
        
        public int FinalRasterItemNo
        {
            get
            {
                return HasReprojectedTargetRaster ? TargetRasterItemNo : SourceRasterItemNo;
            }
        }

        /// <summary>
        /// Unlike the other Final properties, this ignores reprojection and always returns the
        /// source's ASCII unit key.
        /// </summary>
        public int FinalRasterASCIIUnitKey
        {
            get
            {
                return SourceRasterAsciiUnitKey;
            }
        }
        public int FinalRasterAsciiXaxisUnitKey
        {
            get
            {
                // A reprojected target is always in metres. For the source, the key depends on its
                // coordinate type: NONE returns the stored x-axis key, PROJECTED asks the
                // projection, and GEOGRAPHICAL returns the fixed key 2401.
                if (HasReprojectedTargetRaster)
                {
                    return (int)eumUnit.eumUmeter;
                }
                else
                {
                    if (SourceRasterCoordinateType == RasterCoordinateTypeEnum.NONE)
                    {
                        return SourceRasterAsciiXaxisUnitKey;
                    }
                    else if (SourceRasterCoordinateType == RasterCoordinateTypeEnum.PROJECTED)
                    {
                        // Using the same string as both internal and external projection is enough
                        // to query its unit. Feet map to the feet key, and every other unit,
                        // including Unknown, maps to metres.
                        Proj4Projection projection = new Proj4Projection();
                        projection.InternalProjectionParametersString = SourceRasterMapProjectionString;
                        projection.ExternalProjectionParametersString = SourceRasterMapProjectionString;
                        projection.Open();
                        GeographyUnit projectionUnit = projection.GetInternalGeographyUnit();
                        projection.Close();
                        switch (projectionUnit)
                        {
                            case GeographyUnit.Meter:
                                return (int)eumUnit.eumUmeter;
                            case GeographyUnit.Feet:
                                return (int)eumUnit.eumUfeet;
                            case GeographyUnit.Unknown:
                                return (int)eumUnit.eumUmeter;
                            default:
                                return (int)eumUnit.eumUmeter;
                        }
                    }
                    else if (SourceRasterCoordinateType == RasterCoordinateTypeEnum.GEOGRAPHICAL)
                    {
                        return 2401;
                    }
                    else
                    {
                        throw new Exception("Unknown raster coordinate type");
                    }
                }
            }
        }
        /// <summary>
        /// ElevationRaster objects for the source and target; nothing in this class sets them.
        /// </summary>
        public ElevationRaster SourceRaster { get; set; }
        public ElevationRaster TargetRaster { get; set; }
    }
}
