using System;
using LANNOLOR.Generic.MikeZero.DFS;
using LANNOLOR.Generic.MikeZero.DFS.dfs123;
using LANNOLOR.Projections;
using LANNOLOR.MHydro.CatchmentDelineation.Data;
using LANNOLOR.Solutions.GISManager.Common;
using LANNOLOR.Generic.MikeZero;
using System.Globalization;

namespace LANNOLOR.MHydro.CatchmentDelineation.Util
{
    /// <summary>
    /// Use a method in this static class to open a Dfs2 file and return ElevationRaster object.
    /// </summary>
    public static class Dfs2FileRasterElevationFactory
    {
        ///<summary>
        ///Open a *.dfs2 file.
        ///</summary>
        ///<param name="dfs2FilePath">The full filepath of the dfs2 file</param>
        ///<param name="itemNo">The item (or layer) number; the first item has a number of 1.</param>
        ///<param name="status">Returns wether or not the file was successfully opened.</param>
        ///<returns>An object of type ElevationRaster</returns>
        public static ElevationRaster OpenDfs2File(string dfs2FilePath, int itemNo, out bool status)
        {
            // read data from the DFS2 file.
            int nx, ny;
            double dx, dy, long0, lat0, rotation;
            string sProjStr, sItemName;
            float fDelVal;
            float[] arr;
            // The status is only reported to the caller. On a failed read the defaults (0x0 cells,
            // cell size 1, empty array) still produce a raster.
            status = _ReadDfs2Item(dfs2FilePath, itemNo, out nx, out ny, out dx, out dy, out long0, out lat0, out sProjStr, out rotation, out fDelVal, out sItemName, out arr);

            double LowerLeftEasting;
            double LowerLeftNorthing;
            double LowerLeftRotation;
            // This runs before the unit factor is known, so the corner comes back in the
            // projection's own units and is divided afterwards.
            GetLowerLeftCorner(dx, dy, sProjStr, long0, lat0, rotation,out LowerLeftEasting, out LowerLeftNorthing, out LowerLeftRotation);

            double conversionFactor = 1.0;
            try
            {
                // Takes the number after the first comma of the first UNIT clause following
                // PROJECTION in the WKT. For a projected CRS that is metres per projection unit; a
                // unit of 0.3048 turns 30 m cells into about 98.4 units.
                int indexProjection = sProjStr.IndexOf("PROJECTION");
                string sProjStrNew = sProjStr.Substring(indexProjection);

                int indexUnit = sProjStrNew.IndexOf("UNIT");
                string sUnitString = sProjStrNew.Substring(indexUnit);

                int indexComma = sUnitString.IndexOf(",");
                string sUnitStringNew = sUnitString.Substring(indexComma);

                int indexUnitEnd = sUnitStringNew.IndexOf("]") - 1;
                string sUnitStringNew2 = sUnitStringNew.Substring(1, indexUnitEnd);

                // Invariant culture is used because WKT always writes a dot as the decimal
                // separator; a comma-decimal culture would misread the factor.
                conversionFactor = System.Convert.ToDouble(sUnitStringNew2, System.Globalization.CultureInfo.InvariantCulture);
            }
            catch
            {
                // Any failure, such as a missing PROJECTION or UNIT, a non-numeric value or a null
                // string after a failed read, leaves the coordinates unscaled (factor 1).
                conversionFactor = 1.0;
            }
            

            // create elevationData object
            Point lowerLeftCorner = new Point(LowerLeftEasting / conversionFactor, LowerLeftNorthing / conversionFactor);

            // The rotation is passed on from GetLowerLeftCorner as it is; only the position and
            // cell sizes are divided by the unit factor.
            ElevationRaster elevationRaster = new ElevationRaster(lowerLeftCorner, nx, ny, dx / conversionFactor, dy / conversionFactor, (LowerLeftRotation), fDelVal, arr);

            return elevationRaster;
        }

        #region Read Dfs2 file details using MikeZero 
        // read details of the dfs2 file using MikeZero software
        private static bool _ReadDfs2Item(string Dfs2FilePath, int ItemNumber, out int nx, out int ny, out double dx, out double dy, out double long0,
           out double lat0, out string sUTM, out double Rotation, out float fDelVal, out string sItemName, out float[] Arr)
        {
            // Rasters are always read from the first time step.
            return _ReadDfs2Item(Dfs2FilePath, ItemNumber, 1, out nx, out ny, out dx, out dy, out long0, out lat0, out sUTM, out Rotation, out fDelVal, out sItemName, out Arr);
        }
        private static bool _ReadDfs2Item(string Dfs2FilePath, int ItemNumber, int TimeStepNr, out int nx, out int ny, out double dx, out double dy,
     out double long0, out double lat0, out string sUTM, out double Rotation, out float fDelVal, out string sItemName, out float[] Arr)
        {
            
            Dfs2File demFile = null;
            try
            {
                IDfsParameters pars = DfsFileFactory.CreateDefaultParameters();
                // DfsConvertToBaseUnit makes the axis and item values arrive in EUM base units, so
                // the conversion below starts from a known unit.
                pars.Converters.Add(new LANNOLOR.Generic.MikeZero.DFS.Converters.DfsConvertToBaseUnit());
                demFile = (Dfs2File)DfsFileFactory.Dfs2FileOpen(Dfs2FilePath, pars);
                // A bad item number or a non-equidistant 2D axis jumps to the catch and yields the
                // default outputs with a false return.
                if (ItemNumber <= 0 || ItemNumber > demFile.ItemInfo.Count) throw new Exception();
                if (demFile.SpatialAxis.AxisType != SpaceAxisType.EqD2) throw new Exception();
                IDfsAxisEqD2 demAxis = (IDfsAxisEqD2)demFile.SpatialAxis;
                nx = demAxis.XCount;
                ny = demAxis.YCount;
                dx = demAxis.Dx;
                dy = demAxis.Dy;
                // Unit 1000 is passed to eumConvertUnit as the target unit for the cell sizes. A
                // failed conversion is treated as a failed read.
                if (!LANNOLOR.Generic.MikeZero.EUMWrapper.eumConvertUnit((int)demAxis.AxisUnit, dx, (int)eumUnit.eumUmeter, out dx)) throw new Exception();
                if (!LANNOLOR.Generic.MikeZero.EUMWrapper.eumConvertUnit((int)demAxis.AxisUnit, dy, (int)eumUnit.eumUmeter, out dy)) throw new Exception();
                sUTM = demFile.FileInfo.Projection.WKTString;
                long0 = demFile.FileInfo.Projection.Longitude;
                lat0 = demFile.FileInfo.Projection.Latitude;
                Rotation = demFile.FileInfo.Projection.Orientation;
                fDelVal = demFile.FileInfo.DeleteValueFloat;
                // Item numbers are 1-based here, while ItemInfo is indexed from 0.
                sItemName = demFile.ItemInfo[ItemNumber-1].Name;

                // The time step passed in is 1-based and converted to the reader's 0-based index.
                // The cast assumes the item is stored as float.
                Arr = (float [])demFile.ReadItemTimeStep(ItemNumber, TimeStepNr-1).Data;
                return true;
            }
            catch { }
            finally { if (demFile != null) demFile.Close(); }
            // The out parameters must all be assigned on this path. dx and dy default to 1 so that
            // later divisions by the cell size cannot divide by zero.
            nx = 0;
            ny = 0;
            dx = 1d;
            dy = 1d;
            long0 = 0d;
            lat0 = 0d;
            // "NON-UTM" keeps GetLowerLeftCorner from building a projection from nothing.
            sUTM = "NON-UTM";
            Rotation = 0d;
            fDelVal = 0f;
            sItemName = "";
            Arr = new float[0];
            return false;
        }
        #endregion

        /// <summary>
        /// Returns the position and rotation of the lower left corner of the raster.
        /// </summary>
        /// <param name="dx">The cell size in x-direction</param>
        /// <param name="dy">The cell size in y-direction</param>
        /// <param name="sProjStr">A string defining the projection</param>
        /// <param name="long0">The longitude of origin in some projections</param>
        /// <param name="lat0">Latitude of origin in some projections</param>
        /// <param name="orientation">Orientation relative to true north</param>
        /// <param name="easting">Longitude (geographical) or easting (projected) of the lower left corner of the raster</param>
        /// <param name="northing">Latitude (geographical) or northing (projected) of the lower left corner of the raster</param>
        /// <param name="rotation">Rotation of the raster object relative to true north</param>
        public static void GetLowerLeftCorner(double dx, double dy, string sProjStr, double long0,
          double lat0, double orientation, out double easting, out double northing,
          out double rotation)
        {
            // NON-UTM marks a raster with no map projection. Its origin and orientation are copied
            // as they are, with the orientation sign flipped to match the projected branch.
            if (sProjStr.ToUpper() != "NON-UTM")
            {
                LANNOLOR.Projections.Cartography projection = new Cartography(sProjStr, long0, lat0, orientation, true);
                // The grid origin is the centre of the first cell. Half a cell towards negative x
                // and y gives its outer lower-left corner. For dx = dy = 30 this is local (-15,
                // -15), which is then converted to projection coordinates.
                projection.Xy2Proj(-dx / 2.0, -dy / 2.0, out easting, out northing);
                // ProjectionNorth is the angle between grid north and projection north at the
                // origin. It is negated so the raster rotation is measured relative to true north.
                rotation = -(projection.ProjectionNorth);
            }
            else
            {
                rotation = -orientation;
                easting = long0;
                northing = lat0;
            }
        }

        /// <summary>Write an elevation raster object to dfs2 file.</summary>
        /// <param name="elevationData">Elevation raster to be written to dfs2 file.</param>
        /// <param name="projStrPrj">Projection string with specific projection information.</param>
        /// <param name="dfsFilename">Filename with path of dfs2 file to be written.</param>
        public static void WriteDfs2File(ElevationRaster elevationData, string projStrPrj,string dfsFilename)
        {           

            int nx = elevationData.nx;
            int ny = elevationData.ny;
            double dx = elevationData.dx;
            double dy = elevationData.dy;
            // The readers negate the stored orientation, so it is written negated.
            double orientation = -elevationData.Rotation;

            string sItemName = "Elevation";
            float fDelVal = elevationData.DelVal;
            float[] Arr = elevationData.fArrar;

            double easting = elevationData.LowerLeftCorner.X;
            double northing = elevationData.LowerLeftCorner.Y;
            // In a projection the grid origin is the centre of the first cell, as GetLowerLeftCorner reads it.
            if (projStrPrj.ToUpper() != "NON-UTM") { easting += dx / 2.0; northing += dy / 2.0; }

            double conversionFactor = 1.0;
            try
            {
                int indexProjection = projStrPrj.IndexOf("PROJECTION");
                string sProjStrNew = projStrPrj.Substring(indexProjection);

                int indexUnit = sProjStrNew.IndexOf("UNIT");
                string sUnitString = sProjStrNew.Substring(indexUnit);

                int indexComma = sUnitString.IndexOf(",");
                string sUnitStringNew = sUnitString.Substring(indexComma);

                int indexUnitEnd = sUnitStringNew.IndexOf("]") - 1;
                string sUnitStringNew2 = sUnitStringNew.Substring(1, indexUnitEnd);

                conversionFactor = System.Convert.ToDouble(sUnitStringNew2, System.Globalization.CultureInfo.InvariantCulture);
            }
            catch
            {
                conversionFactor = 1.0;
            }
 
            // This reverses the division done when reading: the stored corner and cell sizes are
            // scaled back into the projection's units before writing.
            WriteDfs2File(dfsFilename, nx, ny, dx*conversionFactor, dy*conversionFactor, easting* conversionFactor, northing*conversionFactor, projStrPrj, orientation, fDelVal, sItemName, Arr);
        }

        /// <summary>
        /// Writes preprocessed delineation data object to dfs2 file.
        /// </summary>
        /// <param name="delineationData">DelineationData object with preprocessed delineation data</param>
        /// <param name="dfs2File">Filepath of the destination dfs2 file.</param>
        public static void WritePreprocessedDelineationDataInDfs2Format(DelineationData delineationData,string dfs2File)
        {
            // The combined file is always written without a projection. The corner and rotation
            // from the elevation raster are stored directly as origin and orientation.
            string sProjStrPrj = "NON-UTM";  
            LANNOLOR.Generic.MikeZero.DFS.DfsFactory dfsFactory = new LANNOLOR.Generic.MikeZero.DFS.DfsFactory();
 
            LANNOLOR.Generic.MikeZero.DFS.dfs123.Dfs2Builder dfsBuilder = LANNOLOR.Generic.MikeZero.DFS.dfs123.Dfs2Builder.Create("Preprocessed catchment delineation data", "Catchment delineation", 1);
            //dfs builder set projection
            double easting = delineationData.ElevationRaster.LowerLeftCorner.X;
            double northing = delineationData.ElevationRaster.LowerLeftCorner.Y;
            
            int nx = delineationData.ElevationRaster.nx;
            int ny = delineationData.ElevationRaster.ny;
            double dx = delineationData.ElevationRaster.dx;
            double dy = delineationData.ElevationRaster.dy;
            double orientation = -delineationData.ElevationRaster.Rotation;

            // Here the origin is the lower-left corner as held in the raster, which a NON-UTM file
            // gives back as it stands; WriteDfs2File writes the centre of the first cell instead
            // for a projection.
            dfsBuilder.SetGeographicalProjection(dfsFactory.CreateProjectionProjOrigin(sProjStrPrj, easting, northing, orientation));
            
            //dfs builder set temporal axis
            dfsBuilder.SetTemporalAxis(dfsFactory.CreateTemporalEqCalendarAxis(LANNOLOR.Generic.MikeZero.eumUnit.eumUsec, DateTime.Now, 0.0, 1.0));
            
            //dfs builder set spatial axis
            dfsBuilder.SetSpatialAxis(dfsFactory.CreateAxisEqD2(LANNOLOR.Generic.MikeZero.eumUnit.eumUmeter, nx, 0.0, dx, ny, 0.0, dy));
            
            dfsBuilder.DeleteValueFloat = delineationData.ElevationRaster.DelVal;
            
            // Data type 0 is written as it stands and is not interpreted here.
            dfsBuilder.DataType = 0;

            //dfs builder add item, output data type related DFS2 file, recorded as
            
            //after preprocessing the preconditioned lake elevation may be changed, (so better to name it as filled-lake elevation) 
            //to deal with the summation of the elevations of a lake cluster
            dfsBuilder.AddDynamicItem("Elevation-filled", LANNOLOR.Generic.MikeZero.eumQuantity.Create(LANNOLOR.Generic.MikeZero.eumItem.eumIElevation, LANNOLOR.Generic.MikeZero.eumUnit.eumUmeter), DfsSimpleType.Float, DataValueType.Instantaneous);
            //for thos pixels which are not lake pixels, the value is delVal
            dfsBuilder.AddDynamicItem("Lake-elevation", LANNOLOR.Generic.MikeZero.eumQuantity.Create(LANNOLOR.Generic.MikeZero.eumItem.eumIElevation, LANNOLOR.Generic.MikeZero.eumUnit.eumUmeter), DfsSimpleType.Float, DataValueType.Instantaneous);
            //for other pixels which are not lake outlets, the value is delVal
            dfsBuilder.AddDynamicItem("Outlet", LANNOLOR.Generic.MikeZero.eumQuantity.Create(LANNOLOR.Generic.MikeZero.eumItem.eumIElevation, LANNOLOR.Generic.MikeZero.eumUnit.eumUmeter), DfsSimpleType.Float, DataValueType.Instantaneous);
            //for direction pixels using 0.7 for 45 degrees direction pixels, value is delVal for pixels except direction pixels

            dfsBuilder.AddDynamicItem("X-direction", LANNOLOR.Generic.MikeZero.eumQuantity.Create(LANNOLOR.Generic.MikeZero.eumItem.eumIItemUndefined, LANNOLOR.Generic.MikeZero.eumUnit.eumUUnitUndefined), DfsSimpleType.Float, DataValueType.Instantaneous);
            dfsBuilder.AddDynamicItem("Y-direction", LANNOLOR.Generic.MikeZero.eumQuantity.Create(LANNOLOR.Generic.MikeZero.eumItem.eumIItemUndefined, LANNOLOR.Generic.MikeZero.eumUnit.eumUUnitUndefined), DfsSimpleType.Float, DataValueType.Instantaneous);
            //for branching pixels which are not branching pixels, delVal
            dfsBuilder.AddDynamicItem("Branches", LANNOLOR.Generic.MikeZero.eumQuantity.Create(LANNOLOR.Generic.MikeZero.eumItem.eumITotalChannelLength, LANNOLOR.Generic.MikeZero.eumUnit.eumUmeter), DfsSimpleType.Float, DataValueType.Instantaneous);
            //for catchment pixels which are zero, value is delVal else value is the catchment number
            dfsBuilder.AddDynamicItem("Catchments", LANNOLOR.Generic.MikeZero.eumQuantity.Create(LANNOLOR.Generic.MikeZero.eumItem.eumITotalChannelLength, LANNOLOR.Generic.MikeZero.eumUnit.eumUmeter), DfsSimpleType.Float, DataValueType.Instantaneous);
            
            // Items are written in the order they were added, one step each. The
            // WriteItemTimeStepNext calls below must keep the same order: filled elevation, lake
            // level, outlet, X, Y, branches, catchments.
            dfsBuilder.CreateFile(dfs2File);                      
            
            LANNOLOR.Generic.MikeZero.DFS.dfs123.Dfs2File dfs2FilePreconditoned = dfsBuilder.GetFile();
            
            //write lake raster with preconditioned elevation values
            LakeRaster lakeRaster = delineationData.LakeRaster;         
            ElevationRaster elevationRaster = delineationData.ElevationRaster;
            // Every layer array must hold exactly nx*ny values, laid out row by row with x varying
            // fastest (index = k + l*nx). The other rasters are assumed to have the elevation
            // raster's size.
            int nTotalPixel = nx * ny;
            float[] lakePreconditionedElevation = new float[nTotalPixel];
            
            for (int i = 0; i < nTotalPixel; i++)
            { 
                // Pre-filling with the delete value leaves non-lake cells as missing data. A plain
                // new float[] would leave them at 0, which reads as a valid elevation.
                lakePreconditionedElevation[i] = elevationRaster.DelVal; 
            }            
            
            float[] lakeOutletArray = new float[nTotalPixel];
            
            for (int i = 0; i < nTotalPixel; i++)
            {
                lakeOutletArray[i] = elevationRaster.DelVal;
            }
            
            for (int k = 0; k < lakeRaster.nx; k++)
            {
                for (int l = 0; l < lakeRaster.ny; l++)
                {
                    if (lakeRaster.IsLake(k,l))
                    {
                        // Each lake cell gets its lake level. The cell its outlet points to is
                        // flagged with 1 in the outlet layer.
                        float preconditionedLakeElevation = lakeRaster.GetLakeLevel(k, l);

                        lakePreconditionedElevation[k + l * lakeRaster.nx] = preconditionedLakeElevation;

                        int lakeOutletPixelX = lakeRaster.GetLakePixel(k, l).outletPixel.FloorX;
                        int lakeOutletPixelY = lakeRaster.GetLakePixel(k, l).outletPixel.FloorY;

                        // Many lake cells share one outlet, so the same outlet cell is set to 1
                        // more than once; this is harmless.
                        lakeOutletArray[(lakeOutletPixelX + lakeOutletPixelY * lakeRaster.nx)] = 1f;
                    }
                }
            }
            //write direction raster and change values because a DFS2 raster works with mathematical cell coordinates

            DirectionRaster directionRaster = delineationData.DirectionRaster;
            
            float[] dirRasterNorth = new float[nTotalPixel];

            float[] dirRasterEast = new float[nTotalPixel];

            // Cells that are skipped or have no known direction remain delete values.
            for (int i = 0; i < nTotalPixel; i++)
            {
                dirRasterNorth[i] = elevationRaster.DelVal;
                dirRasterEast[i] = elevationRaster.DelVal;
            }

            for (int k = 0; k < directionRaster.nx; k++)
            {
                for (int l = 0; l < directionRaster.ny; l++)
                {
                    DirectionRaster.directionEnum directionValue = directionRaster.GetDirection(k, l);
                    
                    switch (directionValue)
                    {
                        // Each direction becomes a unit vector of a north and an east component
                        // (dirRasterNorth, dirRasterEast). Diagonals use
                        // 0.7, about 1/√2. For example, north-east gives (0.7, 0.7) and south-west
                        // gives (-0.7, -0.7).
                        case DirectionRaster.directionEnum.north:
                            dirRasterNorth[k + l * directionRaster.nx] = 1f;
                            dirRasterEast[k + l * directionRaster.nx] = 0f;
                            break;
                        case DirectionRaster.directionEnum.northEast:
                            dirRasterNorth[k + l * directionRaster.nx] = 0.7f;
                            dirRasterEast[k + l * directionRaster.nx] = 0.7f;
                            break;

                        case DirectionRaster.directionEnum.east:
                            dirRasterNorth[k + l * directionRaster.nx] = 0f;
                            dirRasterEast[k + l * directionRaster.nx] = 1f;
                            break;
                        case DirectionRaster.directionEnum.southEast:
                            dirRasterNorth[k + l * directionRaster.nx] = -0.7f;
                            dirRasterEast[k + l * directionRaster.nx] = 0.7f;
                            break;

                        case DirectionRaster.directionEnum.south:
                            dirRasterNorth[k + l * directionRaster.nx] = -1f;
                            dirRasterEast[k + l * directionRaster.nx] = 0f;
                            break;
                        case DirectionRaster.directionEnum.southWest:
                            dirRasterNorth[k + l * directionRaster.nx] = -0.7f;
                            dirRasterEast[k + l * directionRaster.nx] = -0.7f;
                            break;

                        case DirectionRaster.directionEnum.west:
                            dirRasterNorth[k + l * directionRaster.nx] = 0f;
                            dirRasterEast[k + l * directionRaster.nx] = -1f;
                            break;
                        case DirectionRaster.directionEnum.northWest:
                            dirRasterNorth[k + l * directionRaster.nx] = 0.7f;
                            dirRasterEast[k + l * directionRaster.nx] = -0.7f;
                            break;

                        // The direction value zero gives the vector (0, 0), which keeps such cells
                        // apart from missing cells that hold delVal.
                        case DirectionRaster.directionEnum.zero:
                            dirRasterNorth[k + l * directionRaster.nx] = 0f;
                            dirRasterEast[k + l * directionRaster.nx] = 0f;
                            break;
                        default:
                            dirRasterNorth[k + l * directionRaster.nx] = elevationRaster.DelVal;
                            dirRasterEast[k + l * directionRaster.nx] = elevationRaster.DelVal;
                            break;
                    }
                    
                }
            }

            //write branching raster
            float[] branchingFloat = new float[nTotalPixel];
            // The branch layer sets every cell on each pass, 1 for a branch cell and delVal
            // otherwise, so it needs no prior fill.
            for (int k = 0; k < delineationData.BranchRaster.nx; k++)
            {
                for (int l = 0; l < delineationData.BranchRaster.ny; l++)
                {
                    if (delineationData.BranchRaster.IsBranchPixel(k,l))
                    {
                        branchingFloat[k + l * lakeRaster.nx] = 1f;
                    }

                    else
                    {
                        branchingFloat[k + l * lakeRaster.nx] = delineationData.ElevationRaster.DelVal;
                    }
                }
            }
            
            //write catchment raster
            CatchmentRaster catchmentRaster = delineationData.CatchmentRaster;
            float[] catchmentFloat = new float[nTotalPixel];
            for (int k = 0; k < catchmentRaster.nx; k++)
            {
                for (int l = 0; l < catchmentRaster.ny; l++)
                {
                    // Catchment number 0 is written as missing data; any other number is stored as
                    // a float.
                    if (catchmentRaster.GetCatchmentNumber(k,l) == 0)
                    {
                        catchmentFloat[k + l * catchmentRaster.nx] = delineationData.ElevationRaster.DelVal;
                    }

                    else
                    {
                        catchmentFloat[k + l * catchmentRaster.nx] = catchmentRaster.GetCatchmentNumber(k, l);
                    }
                }
            }
           
            //write all items in dfs2
            dfs2FilePreconditoned.WriteItemTimeStepNext(0.0, elevationRaster.fArrar);
            dfs2FilePreconditoned.WriteItemTimeStepNext(0.0, lakePreconditionedElevation);
            dfs2FilePreconditoned.WriteItemTimeStepNext(0.0, lakeOutletArray);
            dfs2FilePreconditoned.WriteItemTimeStepNext(0.0, dirRasterEast);
            dfs2FilePreconditoned.WriteItemTimeStepNext(0.0, dirRasterNorth);
            dfs2FilePreconditoned.WriteItemTimeStepNext(0.0, branchingFloat);
            dfs2FilePreconditoned.WriteItemTimeStepNext(0.0, catchmentFloat);
            // The file is only complete once it is closed. An exception in the loops above leaves
            // a partly written file on disk.
            dfs2FilePreconditoned.Close();          
        }

        /// <summary>Write dfs2 file.</summary>
        /// <param name="dfs2FilePath">Filepath of the destination Dfs2 file.</param>
        /// <param name="nx">Grid number in x-direction.</param>
        /// <param name="ny">Grid number in y-direction.</param>
        /// <param name="dx">Grid spacing in x-direction.</param>
        /// <param name="dy">Grid spacing in y-direction.</param>
        /// <param name="easting">The value of the projection coordinate easting.</param>
        /// <param name="northing">The value of the projection coordinate northing.</param>
        /// <param name="prjString">The mathematical string with the related projection.</param>
        /// <param name="orientation">The value of the rotation.</param>
        /// <param name="fDelVal">The delete value.</param>
        /// <param name="sItemName">The item name.</param>
        /// <param name="Arr">The float values stored in the dfs2File.</param>
        public static void WriteDfs2File(string dfs2FilePath, int nx, int ny, double dx, double dy, double easting, double northing, string prjString, double orientation, float fDelVal, string sItemName, float[] Arr)
        {
            LANNOLOR.Generic.MikeZero.DFS.DfsFactory dfsFactory = new LANNOLOR.Generic.MikeZero.DFS.DfsFactory();
            // An empty title and application name are accepted by the builder. The file always has
            // one item, stored as elevation in metres, whatever sItemName says.
            Dfs2Builder dfsBuilder = Dfs2Builder.Create("", "", 1);
            //dfs builder set projection
            dfsBuilder.SetGeographicalProjection(dfsFactory.CreateProjectionProjOrigin(prjString, easting, northing, orientation));
            //dfs builder set temporal axis
            dfsBuilder.SetTemporalAxis(dfsFactory.CreateTemporalEqCalendarAxis(LANNOLOR.Generic.MikeZero.eumUnit.eumUsec, DateTime.Now, 0.0, 1.0));
            //dfs builder set spatial axis
            dfsBuilder.SetSpatialAxis(dfsFactory.CreateAxisEqD2(LANNOLOR.Generic.MikeZero.eumUnit.eumUmeter, nx, 0.0, dx, ny, 0.0, dy));
            dfsBuilder.DeleteValueFloat = fDelVal;
            dfsBuilder.DataType = 0;

            //dfs builder add item, output data type related DFS2 file, recorded as float results
            dfsBuilder.AddDynamicItem(sItemName, LANNOLOR.Generic.MikeZero.eumQuantity.Create(LANNOLOR.Generic.MikeZero.eumItem.eumIElevation, LANNOLOR.Generic.MikeZero.eumUnit.eumUmeter), DfsSimpleType.Float, DataValueType.Instantaneous);

            dfsBuilder.CreateFile(dfs2FilePath);                       //define path of dfs2 to be write
            Dfs2File dfs2File = dfsBuilder.GetFile();
            // Arr must hold exactly nx*ny float values for the single time step.
            dfs2File.WriteItemTimeStepNext(0.0, Arr);
            dfs2File.Close();   //close the dfs2 files           
        }

        /// <summary>Read spatial information, such as grid number, grid spacing and grid projection, from a Dfs2 file.</summary>
        /// <param name="dfs2FilePath">The filepath of the Dfs2 file to read</param>
        /// <param name="itemNo">The item (or layer) number of the Dfs2 file</param>
        /// <param name="nx">Grid number in x-direction.</param>
        /// <param name="ny">Grid number in y-direction.</param>
        /// <param name="dx">Grid spacing in x-direction.</param>
        /// <param name="dy">Grid spacing in y-direction.</param>
        /// <param name="easting">The value of the projection coordinate easting.</param>
        /// <param name="northing">The value of the projection coordinate northing.</param>
        /// <param name="rotation">Grid rotation angle.</param>
        /// <param name="sProjStr">The mathematical string with the related projection.</param>
        /// <param name="status">The status of whether reading a Dsf2 file successfully.</param>
        public static void GetRasterInfo(string dfs2FilePath, int itemNo, out int nx, out int ny, out double dx, out double dy, out double easting, out double northing, out double rotation, out string sProjStr, out bool status)
        {
            Dfs2File demFile = null;
            try
            {
                IDfsParameters pars = DfsFileFactory.CreateDefaultParameters();
                pars.Converters.Add(new LANNOLOR.Generic.MikeZero.DFS.Converters.DfsConvertToBaseUnit());
                // Cell sizes here are read in base units without the metre conversion that
                // _ReadDfs2Item applies.
                demFile = (Dfs2File)DfsFileFactory.Dfs2FileOpen(dfs2FilePath, pars);
                if (itemNo <= 0 || itemNo > demFile.ItemInfo.Count) throw new Exception();
                if (demFile.SpatialAxis.AxisType != SpaceAxisType.EqD2) throw new Exception();
                IDfsAxisEqD2 demAxis = (IDfsAxisEqD2)demFile.SpatialAxis;
                nx = demAxis.XCount;
                ny = demAxis.YCount;
                dx = demAxis.Dx;
                dy = demAxis.Dy;
                sProjStr = demFile.FileInfo.Projection.WKTString;
                double long0 = demFile.FileInfo.Projection.Longitude;
                double lat0 = demFile.FileInfo.Projection.Latitude;
                double orientation = demFile.FileInfo.Projection.Orientation;

                // The corner is returned in projection units and is not divided by the WKT unit
                // factor, unlike in OpenDfs2File.
                GetLowerLeftCorner(dx, dy, sProjStr, long0, lat0, orientation, out easting, out northing, out rotation);
                status = true;
                return;
            }
            catch { }
            finally { if (demFile != null) demFile.Close(); }
            // The defaults match _ReadDfs2Item: dx and dy are 1 so that a failed read cannot lead
            // to division by zero.
            nx = 0;
            ny = 0;
            dx = 1d;
            dy = 1d;
            easting = 0d;
            northing = 0d;
            rotation = 0d;
            sProjStr = "";
            status = false;
        }
    }
}
