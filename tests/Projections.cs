/*
 * Holds well-known-text strings for the WGS 1984 UTM zone 32N projection, in metres and in feet,
 * for the reprojection tests.
 */
namespace Tests
{
    internal static class Projections
    {
        public const string Utm32 = "PROJCS[\"WGS_1984_UTM_Zone_32N\",GEOGCS[\"GCS_WGS_1984\",DATUM[\"D_WGS_1984\",SPHEROID[\"WGS_1984\",6378137.0,298.257223563]],PRIMEM[\"Greenwich\",0.0],UNIT[\"Degree\",0.0174532925199433]],PROJECTION[\"Transverse_Mercator\"],PARAMETER[\"False_Easting\",500000.0],PARAMETER[\"False_Northing\",0.0],PARAMETER[\"Central_Meridian\",9.0],PARAMETER[\"Scale_Factor\",0.9996],PARAMETER[\"Latitude_Of_Origin\",0.0],UNIT[\"Meter\",1.0]]";

        /// <summary>
        /// Only the linear unit changes, so a test can see the effect of the unit alone.
        /// </summary>
        public static readonly string Utm32Feet = Utm32.Replace("UNIT[\"Meter\",1.0]", "UNIT[\"Foot\",0.3048]");
    }
}
