// Stand-in for the maker's EUM unit library (LANNOLOR.Generic.MikeZero): the units and items that
// src/ names, and unit conversion between the length units it offers for elevations.
using System.Collections.Generic;
using LANNOLOR.Generic.MikeZero.EUM;

namespace LANNOLOR.Generic.MikeZero.EUM
{
    /// <summary>The stand-in's unit table: metres per unit and the display text of each unit key.</summary>
    public static class EumUnitTable
    {
        public static readonly Dictionary<int, double> MetresPerUnit = new Dictionary<int, double>
        {
            { (int)eumUnit.eumUmeter, 1.0 },
            { (int)eumUnit.eumUfeet, 0.3048 },
        };

        public static readonly Dictionary<int, string> Text = new Dictionary<int, string>
        {
            { (int)eumUnit.eumUmeter, "meter" },
            { (int)eumUnit.eumUfeet, "feet" },
        };
    }
}

namespace LANNOLOR.Generic.MikeZero
{
    public enum eumUnit
    {
        eumUUnitUndefined = 0,
        eumUmeter = 1000,
        eumUfeet = 1003,
        eumUsec,
        eumUSignedMinute
    }

    public enum eumItem
    {
        eumIItemUndefined = 0,
        eumIElevation,
        eumIElevationStyle,
        eumITotalChannelLength
    }

    public class eumQuantity
    {
        public eumItem Item { get; private set; }
        public eumUnit Unit { get; private set; }

        public static eumQuantity Create(eumItem item, eumUnit unit)
        {
            return new eumQuantity { Item = item, Unit = unit };
        }
    }

    public static class EUMWrapper
    {
        /// <summary>Converts a value between two known length units; an unknown key gives false.</summary>
        public static bool eumConvertUnit(int fromUnitKey, double value, int toUnitKey, out double result)
        {
            double from, to;
            result = value;
            if (!EumUnitTable.MetresPerUnit.TryGetValue(fromUnitKey, out from) || !EumUnitTable.MetresPerUnit.TryGetValue(toUnitKey, out to))
            {
                return false;
            }
            result = value * from / to;
            return true;
        }

        /// <summary>Converts the first count values in place, leaving delete values untouched.</summary>
        public static bool eumConvertItemArrayF(int fromUnitKey, int toUnitKey, float[] values, int count, float deleteValue)
        {
            double factor;
            if (!eumConvertUnit(fromUnitKey, 1.0, toUnitKey, out factor)) return false;
            for (int i = 0; i < count; i++)
            {
                if (values[i] != deleteValue) values[i] = (float)(values[i] * factor);
            }
            return true;
        }

        /// <summary>Elevations may be given in any unit of the table.</summary>
        public static int eumGetItemUnitCount(int itemKey)
        {
            return itemKey == (int)eumItem.eumIElevationStyle ? EumUnitTable.Text.Count : 0;
        }

        /// <summary>The unit at a 1-based position in the item's list.</summary>
        public static bool eumGetItemUnitSeq(int itemKey, int seq, out int unitKey, out string unitText)
        {
            unitKey = 0;
            unitText = string.Empty;
            if (seq < 1 || seq > eumGetItemUnitCount(itemKey)) return false;
            unitKey = new List<int>(EumUnitTable.Text.Keys)[seq - 1];
            unitText = EumUnitTable.Text[unitKey];
            return true;
        }

        public static bool eumGetUnitKey(int unitKey, out string unitText)
        {
            return EumUnitTable.Text.TryGetValue(unitKey, out unitText);
        }
    }
}
