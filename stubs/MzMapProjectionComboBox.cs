// Stand-in for the maker's map projection combo box (LANNOLOR.Generic.MikeZero.MzFC): it lists the
// current projection by its name and a "Browse..." entry that loads a .prj file's WKT.
using System;
using System.IO;
using System.Windows.Forms;

namespace LANNOLOR.Generic.MikeZero.MzFC
{
    public class MzMapProjectionComboBox : ComboBox
    {
        private const string Browse = "Browse...";

        /// <summary>The current projection as WKT.</summary>
        public string MapProjection { get; set; }

        public int MapProjectionFilter { get; set; }

        public void BuildCombo(string wkt)
        {
            Items.Clear();
            if (!string.IsNullOrEmpty(wkt))
            {
                string[] parts = wkt.Split('"');
                Items.Add(parts.Length > 1 ? parts[1] : wkt);
            }
            Items.Add(Browse);
            SelectedIndex = string.IsNullOrEmpty(wkt) ? -1 : 0;
        }

        /// <summary>"Browse..." loads the chosen .prj file into MapProjection before the form hears of the choice.</summary>
        protected override void OnSelectionChangeCommitted(EventArgs e)
        {
            if (Browse.Equals(SelectedItem))
            {
                OpenFileDialog dialog = new OpenFileDialog();
                dialog.Filter = "Projection files (*.prj)|*.prj";
                if (dialog.ShowDialog() == DialogResult.OK)
                {
                    MapProjection = File.ReadAllText(dialog.FileName);
                }
                BuildCombo(MapProjection);
            }
            base.OnSelectionChangeCommitted(e);
        }
    }
}
