// Stand-in for the maker's cartography library (LANNOLOR.Projections): a grid origin kept as
// longitude/latitude is turned back into projection coordinates, and local grid offsets into
// projection coordinates. The coordinate math is done by ProjNET.
using System;
using ProjNet.CoordinateSystems;
using ProjNet.CoordinateSystems.Transformations;

namespace LANNOLOR.Projections
{
    public class Cartography
    {
        private readonly double _x0, _y0, _orientation;

        /// <param name="wkt">A projection; a geographic or empty string keeps the origin as given.</param>
        /// <param name="orientation">Angle of the grid's y-axis from projection north, in degrees clockwise.</param>
        public Cartography(string wkt, double lon0, double lat0, double orientation, bool validate)
        {
            double[] origin = ProjectionMath.Transform(wkt, lon0, lat0, false);
            _x0 = origin[0];
            _y0 = origin[1];
            _orientation = orientation;
        }

        public double ProjectionNorth
        {
            get { return _orientation; }
        }

        /// <summary>Projection coordinates of a point given in the grid's own axes from its origin.</summary>
        public void Xy2Proj(double x, double y, out double easting, out double northing)
        {
            double angle = _orientation * Math.PI / 180.0;
            easting = _x0 + x * Math.Cos(angle) + y * Math.Sin(angle);
            northing = _y0 - x * Math.Sin(angle) + y * Math.Cos(angle);
        }
    }

    /// <summary>Between a projection's coordinates, in metres, and longitude/latitude on its own datum.</summary>
    internal static class ProjectionMath
    {
        internal static double[] Transform(string wkt, double x, double y, bool toGeographic)
        {
            ProjectedCoordinateSystem projection = string.IsNullOrEmpty(wkt) ? null : new CoordinateSystemFactory().CreateFromWkt(wkt) as ProjectedCoordinateSystem;
            if (projection == null) return new[] { x, y };
            MathTransform transform = new CoordinateTransformationFactory().CreateFromCoordinateSystems(projection.GeographicCoordinateSystem, projection).MathTransform;
            double metresPerUnit = projection.LinearUnit.MetersPerUnit;
            if (toGeographic) return transform.Inverse().Transform(new[] { x / metresPerUnit, y / metresPerUnit });
            double[] xy = transform.Transform(new[] { x, y });
            return new[] { xy[0] * metresPerUnit, xy[1] * metresPerUnit };
        }
    }
}
