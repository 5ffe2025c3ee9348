using System;
using LANNOLOR.Solutions.GISManager.Common;

namespace LANNOLOR.MHydro.CatchmentDelineation.Data
{
    /// <summary>
    /// A regular grid of elevations. The z array runs with x fastest (index = i + j*nx), and j = 0
    /// is the bottom row, whose lower-left corner is LowerLeftCorner.
    /// </summary>
    public class ElevationRaster
    {
        public ElevationRaster(Point lowerLeftCorner, int nx, int ny, double dx, double dy, double rotation, float delVal, float[] z)
        {
            LowerLeftCorner = lowerLeftCorner;
            this.nx = nx;
            this.ny = ny;
            this.dx = dx;
            this.dy = dy;
            Rotation = rotation;
            DelVal = delVal;
            fArrar = z;
        }

        public Point LowerLeftCorner { get; private set; }
        public int nx { get; private set; }
        public int ny { get; private set; }
        public double dx { get; private set; }
        public double dy { get; private set; }
        public double Rotation { get; private set; }
        public float DelVal { get; private set; }
        public float[] fArrar { get; private set; }

        public void SetZValue(int i, int j, float value)
        {
            fArrar[i + j * nx] = value;
        }

        /// <summary>The map point of the centre of cell (i, j).</summary>
        public Point PixelCoordToMapPoint(int i, int j)
        {
            return new Point(LowerLeftCorner.X + (i + 0.5) * dx, LowerLeftCorner.Y + (j + 0.5) * dy);
        }

        /// <summary>
        /// The bilinear value between the four cell centres around (x, y); within half a cell of
        /// the edge the outermost centres are used. Outside the raster, or where one of the cells
        /// holds the delete value, the delete value is returned.
        /// </summary>
        public float GetInterpolatedZValue(double x, double y)
        {
            double fx = (x - LowerLeftCorner.X) / dx - 0.5;
            double fy = (y - LowerLeftCorner.Y) / dy - 0.5;
            if (fx < -0.5 || fy < -0.5 || fx > nx - 0.5 || fy > ny - 0.5)
            {
                return DelVal;
            }
            fx = Math.Max(0, Math.Min(nx - 1, fx));
            fy = Math.Max(0, Math.Min(ny - 1, fy));
            int i0 = (int)fx, j0 = (int)fy;
            int i1 = Math.Min(i0 + 1, nx - 1), j1 = Math.Min(j0 + 1, ny - 1);
            double tx = fx - i0, ty = fy - j0;
            float z00 = fArrar[i0 + j0 * nx], z10 = fArrar[i1 + j0 * nx], z01 = fArrar[i0 + j1 * nx], z11 = fArrar[i1 + j1 * nx];
            if (z00 == DelVal || z10 == DelVal || z01 == DelVal || z11 == DelVal)
            {
                return DelVal;
            }
            return (float)((1 - ty) * ((1 - tx) * z00 + tx * z10) + ty * ((1 - tx) * z01 + tx * z11));
        }
    }
}
