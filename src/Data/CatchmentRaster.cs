namespace LANNOLOR.MHydro.CatchmentDelineation.Data
{
    /// <summary>The catchment number of each cell, 0 for none; later delineation steps number them, so it starts empty.</summary>
    public class CatchmentRaster
    {
        private readonly int[] _catchmentNumbers;

        public CatchmentRaster(int nx, int ny)
        {
            this.nx = nx;
            this.ny = ny;
            _catchmentNumbers = new int[nx * ny];
        }

        public int nx { get; private set; }
        public int ny { get; private set; }

        public int GetCatchmentNumber(int k, int l)
        {
            return _catchmentNumbers[k + l * nx];
        }
    }
}
