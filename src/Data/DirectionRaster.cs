namespace LANNOLOR.MHydro.CatchmentDelineation.Data
{
    /// <summary>The flow direction of each cell, towards one of its eight neighbours.</summary>
    public class DirectionRaster
    {
        /// <summary>
        /// undefined: the cell has no direction. zero: the water leaves the raster here. The eight
        /// compass directions follow each other clockwise from north (north is +y).
        /// </summary>
        public enum directionEnum
        {
            undefined,
            zero,
            north,
            northEast,
            east,
            southEast,
            south,
            southWest,
            west,
            northWest
        }

        private readonly directionEnum[] _directions;

        public DirectionRaster(int nx, int ny)
        {
            this.nx = nx;
            this.ny = ny;
            _directions = new directionEnum[nx * ny];
        }

        public int nx { get; private set; }
        public int ny { get; private set; }

        public directionEnum GetDirection(int k, int l)
        {
            return _directions[k + l * nx];
        }

        public void SetDirection(int k, int l, directionEnum direction)
        {
            _directions[k + l * nx] = direction;
        }
    }
}
