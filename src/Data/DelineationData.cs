/*
 * Bundles an elevation raster with four derived layers, each created empty at the elevation
 * raster's nx by ny size, so that delineation steps fill them in place and share one (k, l) cell
 * indexing.
 */
namespace LANNOLOR.MHydro.CatchmentDelineation.Data
{
    /// <summary>
    /// An elevation raster and the layers that delineation derives from it, each sized like the
    /// elevation raster.
    /// </summary>
    public class DelineationData
    {
        public DelineationData(ElevationRaster elevationRaster)
        {
            // The raster is held by reference, so when depressions are filled its own elevation
            // array is raised.
            ElevationRaster = elevationRaster;
            LakeRaster = new LakeRaster(elevationRaster.nx, elevationRaster.ny);
            DirectionRaster = new DirectionRaster(elevationRaster.nx, elevationRaster.ny);
            BranchRaster = new BranchRaster(elevationRaster.nx, elevationRaster.ny);
            CatchmentRaster = new CatchmentRaster(elevationRaster.nx, elevationRaster.ny);
        }

        public ElevationRaster ElevationRaster { get; private set; }
        public LakeRaster LakeRaster { get; private set; }
        public DirectionRaster DirectionRaster { get; private set; }
        public BranchRaster BranchRaster { get; private set; }
        public CatchmentRaster CatchmentRaster { get; private set; }
    }
}
