/*
 * Reprojects an elevation raster from its source coordinate system into a target map projection
 * and writes the result as a dfs2 file. Reproject reads the source raster, samples its border as a
 * densified polygon and projects that polygon to find the target's bounding box. It then allocates
 * a target grid with the same column and row counts as the source. Each target pixel's map point
 * is projected back into the source system and filled by interpolating the source raster. All
 * inputs and results live in the shared RasterReprojectionData object, and ProgressEvent handlers
 * can cancel the run through the stopThread flag.
 */
using System;

namespace LANNOLOR.MHydro.CatchmentDelineation.Util {

    using LANNOLOR.Generic.MikeZero;
    using LANNOLOR.Solutions.GISManager.Common;
    using ThinkGeo.MapSuite.Core;

    public class RasterReprojectionEngine {
        #region Members
        /// <summary>
        /// Holds the inputs and receives SourceRaster, TargetRaster, the target format type and the
        /// HasReprojectedTargetRaster flag, so the engine changes the caller's object in place.
        /// </summary>
        private RasterReprojectionData _data;
        /// <summary>
        /// Divisor for how often resampling raises a Running event: with a 200 x 150 target and the
        /// default 100, an event fires every 300 cells.
        /// </summary>
        public int NumberProgessEvents;

        public enum EngineState { Running, Canceled, Finished };
        /// <summary>
        /// A handler asks for cancellation by setting stopThread to true; only the Running events
        /// raised during resampling check it.
        /// </summary>
        public delegate void ProgressHandler(EngineState state, ref bool stopThread);
        public event ProgressHandler ProgressEvent;
        #endregion Members
        #region Constructor
        public RasterReprojectionEngine(RasterReprojectionData data) {
            _data = data;
            NumberProgessEvents = 100;
        }
        #endregion Constructor

        #region Methods
        /// <summary>
        /// Start reprojection
        /// </summary>
        public void Reproject() {
            // Fills _data.SourceRaster; an unsupported format or an undefined dfs2 item number
            // throws from inside this call instead of returning false.
            bool rasterReadOk = _OpenSourceRaster();
            if (!rasterReadOk) {
                throw (new Exception("Could not open input file: \n" + _data.SourceRasterFilename));
            }
            
            //Get boundary polygon 
            int noVertex = 10;
            // With 10 vertices per edge the border polygon has 40 points.
            var sourceBoundaryPolygonInt = _GetSourceBoundaryPolygon(noVertex);
            var proj4Int2Ext = _GetProj4Projection_Source2Target(); //This is a projection, not an engine
            proj4Int2Ext.Open(); //Open projection
            // The border is densified because a reprojected edge can bend, and the bounding box of
            // only four projected corners could miss parts of the raster.
            PolygonShape sourceBoundaryOut = proj4Int2Ext.ConvertToExternalProjection(sourceBoundaryPolygonInt) as PolygonShape;
            proj4Int2Ext.Close();

            //Target definition (rectangular box)
            var sourceBoundaryOutBoundingBox = sourceBoundaryOut.OuterRing.GetBoundingBox();
            var xllTarget = sourceBoundaryOutBoundingBox.LowerLeftPoint.X;
            var yllTarget = sourceBoundaryOutBoundingBox.LowerLeftPoint.Y;
            var xurTarget = sourceBoundaryOutBoundingBox.UpperRightPoint.X;
            var yurTarget = sourceBoundaryOutBoundingBox.UpperRightPoint.Y;
            var nxSource = _data.SourceRaster.nx;
            var nySource = _data.SourceRaster.ny;
            // Keeping the counts means the cell sizes follow the box instead: a box 5000 units
            // wide with 100 columns gives dxTarget 50.
            var nxTarget = nxSource; // Same number of points as original
            var nyTarget = nySource;
            var dxTarget = (xurTarget - xllTarget) / nxTarget;
            var dyTarget = (yurTarget - yllTarget) / nyTarget;
            var fDelVal = _data.SourceRaster.DelVal;
            // The target grid is always axis-aligned in the target projection.
            var rotation = 0.0;

            _CreateEmptyTargetRaster(xllTarget, yllTarget, nxTarget, nyTarget, dxTarget, dyTarget, fDelVal, rotation);
            // False only after a cancel, which has already raised Canceled, so no file is written
            // and Finished is not raised.
            var success = _ResampleRasterFromSourceToTarget();
            if (!success) {
                return;
            }

            // Finished is raised only after the dfs2 file has been written.
            _WriteDfs2TargetRasterFile();

            bool stopThread = false;
            _ProgressEvent(EngineState.Finished, ref stopThread);
        }

        private void _WriteDfs2TargetRasterFile() {
            // The output format is recorded on the data object before writing, whatever format was
            // set before.
            _data.TargetRasterFormatType = RasterReprojectionData.RasterFormatTypeEnum.DFS2;
            Dfs2FileRasterElevationFactory.WriteDfs2File(_data.TargetRaster, _data.TargetRasterMapProjectionString, _data.TargetRasterFilename);
        }
        private bool _OpenSourceRaster()
        {
            if (_data.SourceRasterFormatType == RasterReprojectionData.RasterFormatTypeEnum.ASCII)
            {
                bool ok;
                // The values are converted to meters straight after reading, before ok is passed
                // back.
                _data.SourceRaster = EsriRasterASCII_DEMFactory.ReadEsriRasterAsciifile(_data.SourceRasterFilename, out ok);
                EsriRasterASCII_DEMFactory.ConvertRasterUnit(_data.SourceRasterAsciiUnitKey, (int)eumUnit.eumUmeter, _data.SourceRaster);
                return ok;
            }

            if (_data.SourceRasterFormatType == RasterReprojectionData.RasterFormatTypeEnum.DFS2)
            {
                // A negative item number means the caller never chose which dfs2 item holds the
                // elevations.
                if (_data.SourceRasterItemNo < 0)
                {
                    throw(new Exception("Program error.\nItem number for dfs2 raster intput file is undefined."));
                }
                bool ok;
                _data.SourceRaster = Dfs2FileRasterElevationFactory.OpenDfs2File(_data.SourceRasterFilename, _data.SourceRasterItemNo, out ok);
                return ok;
            }

            // Only ASCII and DFS2 source formats can be read.
            throw(new NotImplementedException("Unssuported raster format"));
        }
        private void _CreateEmptyTargetRaster(double xllTarget, double yllTarget, int nxTarget, int nyTarget, double dxTarget, double dyTarget, float fDelVal, double rotation) {
            var p00Target = new Solutions.GISManager.Common.Point(xllTarget, yllTarget);
            // Starts zero-filled; resampling overwrites every cell unless it is canceled part way.
            float[] z = new float[nxTarget * nyTarget];
            _data.TargetRaster = new Data.ElevationRaster(p00Target, nxTarget, nyTarget, dxTarget, dyTarget, rotation, fDelVal, z);
        }
        /// <summary>
        /// The target side always uses the target map projection string, while the source side
        /// takes the map or geographic string according to the source coordinate type.
        /// </summary>
        private Proj4Projection _GetProj4Projection_Source2Target() {

            //Define target (projected) projection
            var mapProjectionStringTarget = _data.TargetRasterMapProjectionString;
            var proj4prjTarget = Proj4Projection.ConvertPrjToProj4(mapProjectionStringTarget);
            
            //Define source (projected or geographical) projection
            if (_data.SourceRasterCoordinateType == RasterReprojectionData.RasterCoordinateTypeEnum.PROJECTED) { //Source is projected
                var proj4prjSource = _data.SourceRasterMapProjectionString;
                var proj4Source =  Proj4Projection.ConvertPrjToProj4(proj4prjSource);
                var proj4Source2Target = new Proj4Projection(proj4Source, proj4prjTarget);
                return proj4Source2Target;
            }
            if (_data.SourceRasterCoordinateType == RasterReprojectionData.RasterCoordinateTypeEnum.GEOGRAPHICAL) { //Source is geographical
                var proj4prjSource = _data.SourceRasterGeoProjectionString;
                var proj4Source =  Proj4Projection.ConvertPrjToProj4(proj4prjSource);
                var proj4Source2Target = new Proj4Projection(proj4Source, proj4prjTarget);
                return proj4Source2Target;
            }
            if (_data.SourceRasterCoordinateType == RasterReprojectionData.RasterCoordinateTypeEnum.NONE) {
                throw(new Exception("Cannot reproject raster data as coordinate system is undefined")); //Source is unknown 
            }
            throw (new Exception("Unknown type of coordinate systsem")); //Source is unknown 
            
        }
        /// <summary>
        /// Walks the raster border clockwise: up the left edge, right along the top, down the right
        /// edge and left along the bottom, so each of the four corners appears once and the ring is
        /// not explicitly closed.
        /// </summary>
        private PolygonShape _GetSourceBoundaryPolygon(int noVertex)
        {
            var lowerLeftCorner = _data.SourceRaster.LowerLeftCorner;
            int numberColumns = _data.SourceRaster.nx;
            int numberRows = _data.SourceRaster.ny;
            var cellSizeColumn = _data.SourceRaster.dx;
            var cellSizeRow = _data.SourceRaster.dy;

            var xll = lowerLeftCorner.X;
            var yll = lowerLeftCorner.Y;
            // The far corner is origin plus cell size times count: xll 1000, dx 25 and 40 columns
            // give xur 2000.
            var xur = xll + cellSizeColumn * numberColumns;
            var yur = lowerLeftCorner.Y + cellSizeRow * numberRows;
            var polygon = new PolygonShape();

            for (var i = 0; i < noVertex; i++) {
                var x = xll;
                var y = yll + (yur - yll) / noVertex * i;
                polygon.OuterRing.Vertices.Add(new Vertex(x, y));
            }
            for (var i = 0; i < noVertex; i++) {
                var x = xll + (xur - xll) / noVertex * i;
                var y = yur;
                polygon.OuterRing.Vertices.Add(new Vertex(x, y));
            }
            for (var i = noVertex; i > 0; i--) {
                var x = xur;
                var y = yll + (yur - yll) / noVertex * i;
                polygon.OuterRing.Vertices.Add(new Vertex(x, y));
            }
            for (var i = noVertex; i > 0; i--) {
                var x = xll + (xur - xll) / noVertex * i;
                var y = yll;
                polygon.OuterRing.Vertices.Add(new Vertex(x, y));
            }
            return polygon;
        }
        private bool _ResampleRasterFromSourceToTarget()
        {
            Proj4Projection source2TargetProjection = _GetProj4Projection_Source2Target();
            source2TargetProjection.Open();
            float delValSource = _data.SourceRaster.DelVal;
            float delValTarget = _data.TargetRaster.DelVal;
            int count = 0;
            // Integer division can give zero for small grids, so it is raised to 1, which then
            // reports every cell.
            int countGUIupdate = _data.TargetRaster.nx * _data.TargetRaster.ny / NumberProgessEvents;
            if (countGUIupdate < 1) {
                countGUIupdate = 1;
            }
            // Columns are the outer loop, so the progress count advances down each column before
            // moving to the next.
            for (var column = 0; column < _data.TargetRaster.nx; column++)
            {
                for (var row = 0; row < _data.TargetRaster.ny; row++)
                {
                    Point sourcePointTarget = _data.TargetRaster.PixelCoordToMapPoint(column, row);
                    // Maps in the inverse direction, target to source, so every target cell gets
                    // exactly one value and no gaps appear as they would when pushing source cells
                    // forward.
                    Vertex sourcePointSource = source2TargetProjection.ConvertToInternalProjection(sourcePointTarget.X, sourcePointTarget.Y);
                    var v = _data.SourceRaster.GetInterpolatedZValue(sourcePointSource.X, sourcePointSource.Y);
                    // Compares exactly against the source delete value and writes the target's own
                    // delete value instead; here both come from the same source value.
                    if (v != delValSource) {
                        _data.TargetRaster.SetZValue(column, row, v);
                    } else {
                        _data.TargetRaster.SetZValue(column, row, delValTarget);
                    }
                    // Because count starts at 0, the first cell already raises a Running event.
                    if (count % countGUIupdate == 0) { // Only for updating GUI - efficiency purpose
                        bool stopThread = false;
                        _ProgressEvent(EngineState.Running, ref stopThread);
                        if (stopThread) {
                            // The projection is closed before leaving, and
                            // HasReprojectedTargetRaster stays unset, so the partly filled target
                            // is not marked as done.
                            _ProgressEvent(EngineState.Canceled, ref stopThread);
                            source2TargetProjection.Close();
                            return false;
                        }
                    }
                    count++;

                }
            }
            source2TargetProjection.Close();
            // Set only when every target cell has been filled.
            _data.HasReprojectedTargetRaster = true;
            return true;
        }
        #endregion Methods
        #region Events

        private void _ProgressEvent(EngineState state, ref bool stopThread) {
            // With no subscribers nothing is raised and stopThread keeps its false value, so the
            // run cannot be canceled.
            if (ProgressEvent != null) {
                ProgressEvent(state, ref stopThread);
            }
        }
        #endregion Events
    }
}
