// Stand-in for the commercial GIS library ThinkGeo.MapSuite.Core, which no registry here serves:
// the projection between two coordinate systems, and the polygon and vertex types that src/ uses.
// The parameter strings hold WKT; the coordinate math is done by ProjNET.
using System;
using System.Collections.ObjectModel;
using System.Linq;
using ProjNet.CoordinateSystems;
using ProjNet.CoordinateSystems.Transformations;

namespace ThinkGeo.MapSuite.Core
{
    public enum GeographyUnit
    {
        Unknown,
        DecimalDegree,
        Meter,
        Feet
    }

    public struct Vertex
    {
        public Vertex(double x, double y)
            : this()
        {
            X = x;
            Y = y;
        }

        public double X { get; private set; }
        public double Y { get; private set; }
    }

    public class RectangleShape
    {
        public Vertex LowerLeftPoint { get; set; }
        public Vertex UpperRightPoint { get; set; }
    }

    public class RingShape
    {
        private readonly Collection<Vertex> _vertices = new Collection<Vertex>();

        public Collection<Vertex> Vertices
        {
            get { return _vertices; }
        }

        public RectangleShape GetBoundingBox()
        {
            return new RectangleShape
            {
                LowerLeftPoint = new Vertex(_vertices.Min(v => v.X), _vertices.Min(v => v.Y)),
                UpperRightPoint = new Vertex(_vertices.Max(v => v.X), _vertices.Max(v => v.Y))
            };
        }
    }

    public class PolygonShape
    {
        private readonly RingShape _outerRing = new RingShape();

        public RingShape OuterRing
        {
            get { return _outerRing; }
        }
    }

    /// <summary>Projects from the internal to the external coordinate system and back.</summary>
    public class Proj4Projection
    {
        private CoordinateSystem _internal;
        private MathTransform _toExternal, _toInternal;

        public Proj4Projection()
        {
        }

        public Proj4Projection(string internalProjectionParametersString, string externalProjectionParametersString)
        {
            InternalProjectionParametersString = internalProjectionParametersString;
            ExternalProjectionParametersString = externalProjectionParametersString;
        }

        public string InternalProjectionParametersString { get; set; }
        public string ExternalProjectionParametersString { get; set; }

        /// <summary>The stand-in keeps projections as WKT, so the .prj text is its parameter string.</summary>
        public static string ConvertPrjToProj4(string prjString)
        {
            return prjString;
        }

        public void Open()
        {
            CoordinateSystemFactory factory = new CoordinateSystemFactory();
            _internal = factory.CreateFromWkt(InternalProjectionParametersString);
            CoordinateSystem external = factory.CreateFromWkt(ExternalProjectionParametersString);
            CoordinateTransformationFactory transformations = new CoordinateTransformationFactory();
            _toExternal = transformations.CreateFromCoordinateSystems(_internal, external).MathTransform;
            _toInternal = transformations.CreateFromCoordinateSystems(external, _internal).MathTransform;
        }

        public void Close()
        {
            _internal = null;
            _toExternal = null;
            _toInternal = null;
        }

        /// <summary>
        /// Only the outer ring is projected; ThinkGeo's PolygonShape also has inner rings, which
        /// its projection converts too, but this stub's polygon has none.
        /// </summary>
        public PolygonShape ConvertToExternalProjection(PolygonShape shape)
        {
            PolygonShape result = new PolygonShape();
            foreach (Vertex vertex in shape.OuterRing.Vertices)
            {
                double[] xy = _toExternal.Transform(new[] { vertex.X, vertex.Y });
                result.OuterRing.Vertices.Add(new Vertex(xy[0], xy[1]));
            }
            return result;
        }

        public Vertex ConvertToInternalProjection(double x, double y)
        {
            double[] xy = _toInternal.Transform(new[] { x, y });
            return new Vertex(xy[0], xy[1]);
        }

        public GeographyUnit GetInternalGeographyUnit()
        {
            if (_internal is GeographicCoordinateSystem) return GeographyUnit.DecimalDegree;
            ProjectedCoordinateSystem projected = _internal as ProjectedCoordinateSystem;
            if (projected == null) return GeographyUnit.Unknown;
            double metresPerUnit = projected.LinearUnit.MetersPerUnit;
            if (metresPerUnit == 1.0) return GeographyUnit.Meter;
            if (Math.Abs(metresPerUnit - 0.3048) < 1e-5) return GeographyUnit.Feet;
            return GeographyUnit.Unknown;
        }
    }
}
