// Stand-in for the maker's dfs file and item selection dialog (LANNOLOR.Generic.DfsSelection): the
// user picks a dfs2 file and one of its items.
using System;
using System.Collections.Generic;
using System.Windows.Forms;
using LANNOLOR.Generic.MikeZero.DFS;

namespace LANNOLOR.Generic.DfsSelection.Constraints
{
    public class ItemConstraints
    {
        public int Dimensions { get; set; }
        public string SelectionDescr { get; set; }
    }

    public class Constraints
    {
        public List<ItemConstraints> ItemRequests = new List<ItemConstraints>();

        public ItemConstraints AddItemRequest()
        {
            ItemConstraints item = new ItemConstraints();
            ItemRequests.Add(item);
            return item;
        }
    }
}

namespace LANNOLOR.Generic.DfsSelection.GUI
{
    public class SelectDfsFileDialog : Form
    {
        private readonly TextBox _fileBox = new TextBox { Left = 10, Top = 30, Width = 330, ReadOnly = true };
        private readonly ListBox _itemList = new ListBox { Left = 10, Top = 60, Width = 365, Height = 100 };
        private readonly Button _okButton = new Button { Text = "OK", Left = 220, Top = 170, DialogResult = DialogResult.OK, Enabled = false };

        public SelectDfsFileDialog(Constraints.Constraints constraints)
        {
            Text = "Select dfs file and item";
            ClientSize = new System.Drawing.Size(385, 205);
            Label label = new Label { Left = 10, Top = 8, Width = 365 };
            foreach (Constraints.ItemConstraints request in constraints.ItemRequests) label.Text = request.SelectionDescr;
            Button browseButton = new Button { Text = "...", Left = 345, Top = 28, Width = 30 };
            browseButton.Click += BrowseButton_Click;
            _itemList.SelectedIndexChanged += (sender, e) => _okButton.Enabled = _itemList.SelectedIndex >= 0;
            Button cancelButton = new Button { Text = "Cancel", Left = 300, Top = 170, DialogResult = DialogResult.Cancel };
            Controls.AddRange(new Control[] { label, _fileBox, browseButton, _itemList, _okButton, cancelButton });
            AcceptButton = _okButton;
            CancelButton = cancelButton;
        }

        public string Filter { get; set; }

        public string FileName
        {
            get { return _fileBox.Text; }
        }

        /// <summary>The chosen item's number, from 1.</summary>
        public int[] ItemNumbers
        {
            get { return new[] { _itemList.SelectedIndex + 1 }; }
        }

        private void BrowseButton_Click(object sender, EventArgs e)
        {
            OpenFileDialog dialog = new OpenFileDialog();
            dialog.Filter = Filter.TrimEnd('|');
            if (dialog.ShowDialog() != DialogResult.OK) return;
            _itemList.Items.Clear();
            try
            {
                foreach (DfsDynamicItemInfo item in DfsFileFactory.Dfs2FileOpen(dialog.FileName, DfsFileFactory.CreateDefaultParameters()).ItemInfo)
                {
                    _itemList.Items.Add(item.Name);
                }
                _fileBox.Text = dialog.FileName;
                _itemList.SelectedIndex = 0;
            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.Message);
            }
        }
    }
}
