using System;
using System.Collections.Generic;
using System.Linq;
using LANNOLOR.MHydro.CatchmentDelineation.Data;

namespace LANNOLOR.MHydro.CatchmentDelineation.Engine
{
    /// <summary>
    /// Prepares the elevation model of a DelineationData for river tracing and catchment
    /// delineation: depressions are filled into lakes with their outlets, and every cell gets a
    /// flow direction. The results are written into the same DelineationData.
    /// </summary>
    public class DelineationEngine
    {
        public delegate void PreProcessHandler(DelineationEventInfo delineationEventInfo);
        public event PreProcessHandler PreProcessEvent;

        // The eight neighbours, clockwise from north, in the order of DirectionRaster.directionEnum.
        private static readonly int[] _dk = { 0, 1, 1, 1, 0, -1, -1, -1 };
        private static readonly int[] _dl = { 1, 1, 0, -1, -1, -1, 0, 1 };

        private readonly DelineationData _data;

        public DelineationEngine(DelineationData delineationData)
        {
            _data = delineationData;
        }

        /// <summary>
        /// Water leaves the raster across its edge and into delete-value areas that touch the edge.
        /// Delete-value areas inside the raster are lake cells when assumeInternalUndefinedAreasAsLakes
        /// is set, and outlets like the edge when it is not. Each step is announced with a
        /// PreProcessEvent when raisePreProcessEvents is set.
        /// </summary>
        public void PrepareForDelineation(bool assumeInternalUndefinedAreasAsLakes, bool raisePreProcessEvents)
        {
            if (_Announce("Finding undefined areas", raisePreProcessEvents)) return;
            bool[] outlet = _FindOutletAreas(!assumeInternalUndefinedAreasAsLakes);
            if (_Announce("Filling depressions and finding lakes and their outlets", raisePreProcessEvents)) return;
            int[] floodedFrom = _FillDepressions(outlet);
            if (_Announce("Calculating flow directions", raisePreProcessEvents)) return;
            _SetDirections(outlet, floodedFrom);
        }

        private bool _Announce(string message, bool raisePreProcessEvents)
        {
            if (!raisePreProcessEvents || PreProcessEvent == null) return false;
            DelineationEventInfo info = new DelineationEventInfo(message);
            PreProcessEvent(info);
            return info.cancelOperation;
        }

        private IEnumerable<int> _Neighbours(int cell)
        {
            int nx = _data.ElevationRaster.nx, ny = _data.ElevationRaster.ny;
            int k = cell % nx, l = cell / nx;
            for (int d = 0; d < 8; d++)
            {
                int kn = k + _dk[d], ln = l + _dl[d];
                if (kn >= 0 && kn < nx && ln >= 0 && ln < ny) yield return kn + ln * nx;
            }
        }

        private bool _IsOnEdge(int cell)
        {
            int nx = _data.ElevationRaster.nx, ny = _data.ElevationRaster.ny;
            int k = cell % nx, l = cell / nx;
            return k == 0 || l == 0 || k == nx - 1 || l == ny - 1;
        }

        /// <summary>The delete-value cells that water flows into: those of areas touching the edge, and all when internalAreasAreOutlets.</summary>
        private bool[] _FindOutletAreas(bool internalAreasAreOutlets)
        {
            float[] z = _data.ElevationRaster.fArrar;
            float delVal = _data.ElevationRaster.DelVal;
            bool[] outlet = new bool[z.Length];
            Queue<int> queue = new Queue<int>();
            for (int cell = 0; cell < z.Length; cell++)
            {
                if (z[cell] == delVal && (internalAreasAreOutlets || _IsOnEdge(cell)))
                {
                    outlet[cell] = true;
                    queue.Enqueue(cell);
                }
            }
            while (queue.Count > 0)
            {
                foreach (int next in _Neighbours(queue.Dequeue()))
                {
                    if (z[next] == delVal && !outlet[next])
                    {
                        outlet[next] = true;
                        queue.Enqueue(next);
                    }
                }
            }
            return outlet;
        }

        /// <summary>
        /// Floods the raster from where the water leaves it, lowest cells first (priority flood).
        /// A cell below the level it is reached at lies in a depression: it becomes a lake cell at
        /// that level, and its elevation is raised to it. Cells reached at their own level's height
        /// or below are taken before higher ones, so a whole lake is flooded from one rim cell, its
        /// outlet. Returns for each cell the cell it was flooded from, -1 where water leaves.
        /// </summary>
        private int[] _FillDepressions(bool[] outlet)
        {
            ElevationRaster dem = _data.ElevationRaster;
            float[] ground = (float[])dem.fArrar.Clone();
            float[] level = dem.fArrar;
            int[] floodedFrom = new int[ground.Length];
            bool[] reached = new bool[ground.Length];
            List<int> floodOrder = new List<int>();
            SortedSet<Tuple<float, int>> open = new SortedSet<Tuple<float, int>>();
            Queue<int> pit = new Queue<int>();

            for (int cell = 0; cell < ground.Length; cell++)
            {
                floodedFrom[cell] = -1;
                if (outlet[cell]) continue;
                if (ground[cell] == dem.DelVal)
                {
                    // An inner undefined area taken as a lake lies below any level it is reached at.
                    ground[cell] = float.NegativeInfinity;
                    level[cell] = float.NegativeInfinity;
                }
                else if (_IsOnEdge(cell) || _Neighbours(cell).Any(n => outlet[n]))
                {
                    reached[cell] = true;
                    floodOrder.Add(cell);
                    open.Add(Tuple.Create(level[cell], cell));
                }
            }

            while (pit.Count > 0 || open.Count > 0)
            {
                int cell;
                if (pit.Count > 0)
                {
                    cell = pit.Dequeue();
                }
                else
                {
                    cell = open.Min.Item2;
                    open.Remove(open.Min);
                }
                foreach (int next in _Neighbours(cell))
                {
                    if (reached[next] || outlet[next]) continue;
                    reached[next] = true;
                    floodOrder.Add(next);
                    floodedFrom[next] = cell;
                    if (level[next] <= level[cell])
                    {
                        level[next] = level[cell];
                        pit.Enqueue(next);
                    }
                    else
                    {
                        open.Add(Tuple.Create(level[next], next));
                    }
                }
            }

            // A lake cell's outlet is the first cell that is not a lake cell on the way back along
            // the flooding; cells are visited in flooding order, so that cell is already known.
            Dictionary<int, LakePixel> lakes = new Dictionary<int, LakePixel>();
            int[] outletOf = new int[ground.Length];
            foreach (int cell in floodOrder)
            {
                if (level[cell] <= ground[cell]) continue;
                int from = floodedFrom[cell];
                outletOf[cell] = level[from] > ground[from] ? outletOf[from] : from;
                LakePixel lake;
                if (!lakes.TryGetValue(outletOf[cell], out lake))
                {
                    lake = new LakePixel(level[cell], new Pixel(outletOf[cell] % dem.nx, outletOf[cell] / dem.nx));
                    lakes.Add(outletOf[cell], lake);
                }
                _data.LakeRaster.SetLakePixel(cell % dem.nx, cell / dem.nx, lake);
            }
            return floodedFrom;
        }

        /// <summary>
        /// Each cell points to its steepest downhill neighbour on the filled surface (a diagonal is
        /// √2 cells long). A cell without a lower neighbour, in a lake or on a flat, points to the
        /// cell it was flooded from, which leads to where the water leaves; where it leaves, the
        /// direction is zero. Undefined cells outside lakes get no direction.
        /// </summary>
        private void _SetDirections(bool[] outlet, int[] floodedFrom)
        {
            ElevationRaster dem = _data.ElevationRaster;
            float[] z = dem.fArrar;
            for (int cell = 0; cell < z.Length; cell++)
            {
                int k = cell % dem.nx, l = cell / dem.nx;
                if (outlet[cell] || z[cell] == dem.DelVal) continue;
                int steepest = -1;
                double steepestDrop = 0.0;
                for (int d = 0; d < 8; d++)
                {
                    int kn = k + _dk[d], ln = l + _dl[d];
                    if (kn < 0 || kn >= dem.nx || ln < 0 || ln >= dem.ny || outlet[kn + ln * dem.nx]) continue;
                    double drop = (z[cell] - z[kn + ln * dem.nx]) / (d % 2 == 0 ? 1.0 : Math.Sqrt(2.0));
                    if (drop > steepestDrop)
                    {
                        steepest = d;
                        steepestDrop = drop;
                    }
                }
                if (steepest < 0 && floodedFrom[cell] >= 0)
                {
                    int from = floodedFrom[cell];
                    for (int d = 0; d < 8; d++)
                    {
                        if (k + _dk[d] == from % dem.nx && l + _dl[d] == from / dem.nx) steepest = d;
                    }
                }
                _data.DirectionRaster.SetDirection(k, l, steepest < 0 ? DirectionRaster.directionEnum.zero : DirectionRaster.directionEnum.north + steepest);
            }
        }
    }
}
