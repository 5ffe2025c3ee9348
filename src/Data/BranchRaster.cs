namespace LANNOLOR.MHydro.CatchmentDelineation.Data
{
    /// <summary>Marks the cells of river branches; later delineation steps mark them, so it starts empty.</summary>
    public class BranchRaster
    {
        private readonly bool[] _branchPixels;

        public BranchRaster(int nx, int ny)
        {
            this.nx = nx;
            this.ny = ny;
            _branchPixels = new bool[nx * ny];
        }

        public int nx { get; private set; }
        public int ny { get; private set; }

        public bool IsBranchPixel(int k, int l)
        {
            return _branchPixels[k + l * nx];
        }
    }
}
