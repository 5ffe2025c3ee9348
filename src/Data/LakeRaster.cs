namespace LANNOLOR.MHydro.CatchmentDelineation.Data
{
    /// <summary>A cell position in a raster.</summary>
    public class Pixel
    {
        public Pixel(int x, int y)
        {
            FloorX = x;
            FloorY = y;
        }

        public int FloorX { get; private set; }
        public int FloorY { get; private set; }
    }

    /// <summary>What the cells of one lake share: the level it is filled to and the cell it spills through.</summary>
    public class LakePixel
    {
        public LakePixel(float lakeLevel, Pixel outletPixel)
        {
            this.lakeLevel = lakeLevel;
            this.outletPixel = outletPixel;
        }

        public float lakeLevel { get; private set; }
        public Pixel outletPixel { get; private set; }
    }

    /// <summary>Marks the lake cells of a raster; a cell without a lake holds null.</summary>
    public class LakeRaster
    {
        private readonly LakePixel[] _lakePixels;

        public LakeRaster(int nx, int ny)
        {
            this.nx = nx;
            this.ny = ny;
            _lakePixels = new LakePixel[nx * ny];
        }

        public int nx { get; private set; }
        public int ny { get; private set; }

        public bool IsLake(int k, int l)
        {
            return _lakePixels[k + l * nx] != null;
        }

        public float GetLakeLevel(int k, int l)
        {
            return _lakePixels[k + l * nx].lakeLevel;
        }

        public LakePixel GetLakePixel(int k, int l)
        {
            return _lakePixels[k + l * nx];
        }

        public void SetLakePixel(int k, int l, LakePixel lakePixel)
        {
            _lakePixels[k + l * nx] = lakePixel;
        }
    }
}
