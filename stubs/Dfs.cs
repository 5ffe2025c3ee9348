// Stand-in for the maker's dfs file library (LANNOLOR.Generic.MikeZero.DFS, .dfs123, .Converters):
// a dfs2 file in the stand-in's own simple binary layout, written by Dfs2Builder and read back by
// DfsFileFactory.Dfs2FileOpen. The layout: a tag, the title, the projection (WKT, origin as
// longitude/latitude, orientation), the time axis, the delete value, the equidistant 2D axis with
// its unit, the items (name, item and unit key), then one time step of float data per item, in the
// order the items were added.
using System;
using System.Collections.Generic;
using System.IO;
using LANNOLOR.Generic.MikeZero.DFS.dfs123;
using LANNOLOR.Projections;

namespace LANNOLOR.Generic.MikeZero.DFS
{
    public enum SpaceAxisType
    {
        EqD2
    }

    public enum DfsSimpleType
    {
        Float
    }

    public enum DataValueType
    {
        Instantaneous
    }

    public interface IDfsAxisEqD2
    {
        SpaceAxisType AxisType { get; }
        eumUnit AxisUnit { get; }
        int XCount { get; }
        int YCount { get; }
        double Dx { get; }
        double Dy { get; }
    }

    public class DfsAxisEqD2 : IDfsAxisEqD2
    {
        public SpaceAxisType AxisType
        {
            get { return SpaceAxisType.EqD2; }
        }

        public eumUnit AxisUnit { get; set; }
        public int XCount { get; set; }
        public int YCount { get; set; }
        public double X0 { get; set; }
        public double Y0 { get; set; }
        public double Dx { get; set; }
        public double Dy { get; set; }
    }

    public class DfsProjection
    {
        public string WKTString { get; set; }
        public double Longitude { get; set; }
        public double Latitude { get; set; }
        public double Orientation { get; set; }
    }

    public class DfsTemporalAxis
    {
        public DateTime StartDateTime { get; set; }
        public double TimeStep { get; set; }
    }

    public class DfsFileInfo
    {
        public string FileTitle { get; set; }
        public string ApplicationTitle { get; set; }
        public DfsProjection Projection { get; set; }
        public DfsTemporalAxis TimeAxis { get; set; }
        public float DeleteValueFloat { get; set; }
        public int DataType { get; set; }
    }

    public class DfsDynamicItemInfo
    {
        public string Name { get; set; }
        public eumQuantity Quantity { get; set; }
    }

    public class DfsItemData
    {
        public object Data { get; set; }
    }

    public interface IDfsParameters
    {
        List<object> Converters { get; }
    }

    public class DfsParameters : IDfsParameters
    {
        private readonly List<object> _converters = new List<object>();

        public List<object> Converters
        {
            get { return _converters; }
        }
    }

    public class DfsFactory
    {
        /// <summary>The origin, given in the projection's coordinates in metres, is kept as longitude/latitude; "NON-UTM" keeps it as given.</summary>
        public DfsProjection CreateProjectionProjOrigin(string wkt, double x0, double y0, double orientation)
        {
            double[] lonLat = wkt.ToUpper() == "NON-UTM" ? new[] { x0, y0 } : ProjectionMath.Transform(wkt, x0, y0, true);
            return new DfsProjection { WKTString = wkt, Longitude = lonLat[0], Latitude = lonLat[1], Orientation = orientation };
        }

        public DfsTemporalAxis CreateTemporalEqCalendarAxis(eumUnit timeUnit, DateTime start, double startTimeOffset, double timeStep)
        {
            // This stub ignores timeUnit and always adds the offset as seconds, whereas the
            // library keeps the time unit and the start offset on the axis.
            return new DfsTemporalAxis { StartDateTime = start.AddSeconds(startTimeOffset), TimeStep = timeStep };
        }

        public DfsAxisEqD2 CreateAxisEqD2(eumUnit unit, int xCount, double x0, double dx, int yCount, double y0, double dy)
        {
            return new DfsAxisEqD2 { AxisUnit = unit, XCount = xCount, X0 = x0, Dx = dx, YCount = yCount, Y0 = y0, Dy = dy };
        }
    }

    public static class DfsFileFactory
    {
        public static IDfsParameters CreateDefaultParameters()
        {
            return new DfsParameters();
        }

        /// <summary>Reads the whole file; a missing file or one not in the layout throws.</summary>
        public static Dfs2File Dfs2FileOpen(string path, IDfsParameters parameters)
        {
            Dfs2File file = Dfs2File.Read(path);
            DfsAxisEqD2 axis = file.SpatialAxis;
            if (parameters.Converters.Exists(c => c is Converters.DfsConvertToBaseUnit))
            {
                double dx, dy;
                if (!EUMWrapper.eumConvertUnit((int)axis.AxisUnit, axis.Dx, 1000, out dx) || !EUMWrapper.eumConvertUnit((int)axis.AxisUnit, axis.Dy, 1000, out dy))
                {
                    throw new IOException("Axis unit cannot be converted to metres: " + axis.AxisUnit);
                }
                axis.Dx = dx;
                axis.Dy = dy;
                axis.AxisUnit = eumUnit.eumUmeter;
            }
            return file;
        }
    }
}

namespace LANNOLOR.Generic.MikeZero.DFS.Converters
{
    /// <summary>Asks the reader for the spatial axis in base units (metres).</summary>
    public class DfsConvertToBaseUnit
    {
    }
}

namespace LANNOLOR.Generic.MikeZero.DFS.dfs123
{
    public class Dfs2File
    {
        /// <summary>
        /// Read accepts only files that begin with this tag, so files in the library's own dfs2
        /// format cannot be opened by this stub.
        /// </summary>
        private const string Tag = "LANNOLOR dfs2 stand-in 1";
        private BinaryWriter _writer;
        private int _itemsWritten;
        private List<float[]> _data = new List<float[]>();

        internal Dfs2File()
        {
            FileInfo = new DfsFileInfo();
            ItemInfo = new List<DfsDynamicItemInfo>();
        }

        public DfsFileInfo FileInfo { get; private set; }
        public DfsAxisEqD2 SpatialAxis { get; internal set; }
        public List<DfsDynamicItemInfo> ItemInfo { get; private set; }

        /// <param name="itemNumber">From 1.</param>
        /// <param name="timeStepIndex">From 0; the layout holds one time step.</param>
        public DfsItemData ReadItemTimeStep(int itemNumber, int timeStepIndex)
        {
            // Only time step 0 is accepted here, whereas the library reads any time step the file
            // holds.
            if (timeStepIndex != 0) throw new ArgumentOutOfRangeException("timeStepIndex");
            return new DfsItemData { Data = _data[itemNumber - 1] };
        }

        /// <summary>Writes the next item's values of the single time step.</summary>
        public void WriteItemTimeStepNext(double time, float[] data)
        {
            // In this stub, a call after the last item throws, whereas the library goes on with
            // the first item of the next time step.
            if (_itemsWritten >= ItemInfo.Count || data.Length != SpatialAxis.XCount * SpatialAxis.YCount)
            {
                throw new IOException("Item data does not fit the file's items and axis");
            }
            foreach (float value in data) _writer.Write(value);
            _itemsWritten++;
        }

        public void Close()
        {
            if (_writer != null) _writer.Close();
            _writer = null;
        }

        internal void Create(string path)
        {
            _writer = new BinaryWriter(File.Create(path));
            _writer.Write(Tag);
            _writer.Write(FileInfo.FileTitle);
            _writer.Write(FileInfo.ApplicationTitle);
            _writer.Write(FileInfo.Projection.WKTString);
            _writer.Write(FileInfo.Projection.Longitude);
            _writer.Write(FileInfo.Projection.Latitude);
            _writer.Write(FileInfo.Projection.Orientation);
            _writer.Write(FileInfo.TimeAxis.StartDateTime.Ticks);
            _writer.Write(FileInfo.TimeAxis.TimeStep);
            _writer.Write(FileInfo.DeleteValueFloat);
            _writer.Write(FileInfo.DataType);
            _writer.Write((int)SpatialAxis.AxisUnit);
            _writer.Write(SpatialAxis.XCount);
            _writer.Write(SpatialAxis.X0);
            _writer.Write(SpatialAxis.Dx);
            _writer.Write(SpatialAxis.YCount);
            _writer.Write(SpatialAxis.Y0);
            _writer.Write(SpatialAxis.Dy);
            _writer.Write(ItemInfo.Count);
            foreach (DfsDynamicItemInfo item in ItemInfo)
            {
                _writer.Write(item.Name);
                _writer.Write((int)item.Quantity.Item);
                _writer.Write((int)item.Quantity.Unit);
            }
        }

        internal static Dfs2File Read(string path)
        {
            using (BinaryReader reader = new BinaryReader(File.OpenRead(path)))
            {
                if (reader.ReadString() != Tag) throw new IOException("Not a dfs2 file of this layout: " + path);
                Dfs2File file = new Dfs2File();
                file.FileInfo.FileTitle = reader.ReadString();
                file.FileInfo.ApplicationTitle = reader.ReadString();
                file.FileInfo.Projection = new DfsProjection { WKTString = reader.ReadString(), Longitude = reader.ReadDouble(), Latitude = reader.ReadDouble(), Orientation = reader.ReadDouble() };
                file.FileInfo.TimeAxis = new DfsTemporalAxis { StartDateTime = new DateTime(reader.ReadInt64()), TimeStep = reader.ReadDouble() };
                file.FileInfo.DeleteValueFloat = reader.ReadSingle();
                file.FileInfo.DataType = reader.ReadInt32();
                file.SpatialAxis = new DfsAxisEqD2 { AxisUnit = (eumUnit)reader.ReadInt32(), XCount = reader.ReadInt32(), X0 = reader.ReadDouble(), Dx = reader.ReadDouble(), YCount = reader.ReadInt32(), Y0 = reader.ReadDouble(), Dy = reader.ReadDouble() };
                int itemCount = reader.ReadInt32();
                for (int i = 0; i < itemCount; i++)
                {
                    file.ItemInfo.Add(new DfsDynamicItemInfo { Name = reader.ReadString(), Quantity = eumQuantity.Create((eumItem)reader.ReadInt32(), (eumUnit)reader.ReadInt32()) });
                }
                int count = file.SpatialAxis.XCount * file.SpatialAxis.YCount;
                for (int i = 0; i < itemCount; i++)
                {
                    float[] values = new float[count];
                    for (int k = 0; k < count; k++) values[k] = reader.ReadSingle();
                    file._data.Add(values);
                }
                return file;
            }
        }
    }

    public class Dfs2Builder
    {
        private readonly Dfs2File _file = new Dfs2File();

        /// <summary>
        /// This stub drops applicationVersion, whereas the library keeps it in the file info.
        /// </summary>
        public static Dfs2Builder Create(string fileTitle, string applicationTitle, int applicationVersion)
        {
            Dfs2Builder builder = new Dfs2Builder();
            builder._file.FileInfo.FileTitle = fileTitle;
            builder._file.FileInfo.ApplicationTitle = applicationTitle;
            return builder;
        }

        public float DeleteValueFloat
        {
            get { return _file.FileInfo.DeleteValueFloat; }
            set { _file.FileInfo.DeleteValueFloat = value; }
        }

        public int DataType
        {
            get { return _file.FileInfo.DataType; }
            set { _file.FileInfo.DataType = value; }
        }

        public void SetGeographicalProjection(DfsProjection projection)
        {
            _file.FileInfo.Projection = projection;
        }

        public void SetTemporalAxis(DfsTemporalAxis axis)
        {
            _file.FileInfo.TimeAxis = axis;
        }

        public void SetSpatialAxis(DfsAxisEqD2 axis)
        {
            _file.SpatialAxis = axis;
        }

        /// <summary>
        /// This stub ignores the data type and the value type, whereas the library records both for
        /// each item.
        /// </summary>
        public void AddDynamicItem(string name, eumQuantity quantity, DfsSimpleType type, DataValueType valueType)
        {
            _file.ItemInfo.Add(new DfsDynamicItemInfo { Name = name, Quantity = quantity });
        }

        public void CreateFile(string path)
        {
            _file.Create(path);
        }

        public Dfs2File GetFile()
        {
            return _file;
        }
    }
}
