/*
 * Runs a dialog where the user picks a source elevation raster, either an ASCII grid or a dfs2
 * file, states its coordinate system and, when that system is geographical, reprojects it into a
 * new dfs2 file before OK can be pressed. The RasterReprojectionData passed to the constructor is
 * edited in place and returned through Data. The same object is handed to the engine, so whatever
 * the handlers write to Data is what the engine is built over. Load copies Data into the controls.
 * Each handler then writes the user's choice back to Data and calls the Set…States methods, which
 * show or hide control groups and enable OK. The reprojection runs on a worker thread. Its
 * progress events are handled here and update the UI through BeginInvoke, with Cancel coordinated
 * by flags that both threads read.
 */
using LANNOLOR.Generic.MikeZero;
using LANNOLOR.Generic.MikeZero.DFS;
using LANNOLOR.Generic.MikeZero.DFS.dfs123;
using LANNOLOR.Generic.MikeZero.EUM;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.IO;
using System.Resources;
using System.Threading;
using System.Windows.Forms;


namespace LANNOLOR.MHydro.CatchmentDelineation.Util
{
    public class RasterReprojectionForm : Form
    {
        /// <summary>
        /// Caller-owned data object. Every handler writes into it directly, so no copy-back step is
        /// needed when the dialog closes.
        /// </summary>
        RasterReprojectionData _reprojData;
        /// <summary>
        /// Built once in the constructor over the same data object. Its progress handler is
        /// detached and reattached on every run.
        /// </summary>
        RasterReprojectionEngine _reprojEngine;

        /// <summary>
        /// Lifecycle of the worker thread. Cancel checks for Running to decide whether to close at
        /// once or defer closing to the progress handler.
        /// </summary>
        enum ReprojectionThreadStateEnum
        {
            NotStarted,
            Running,
            Finished,
            Closing,
            Canceled
        };
        /// <summary>
        /// Set to NotStarted in Load and when the worker throws, to Running right after the thread
        /// starts, and to Finished by the Finished progress event.
        /// </summary>
        ReprojectionThreadStateEnum _reprojectionThreadState;
        /// <summary>
        /// Set only by Cancel while a run is in progress. The progress handler reads it to stop the
        /// engine and close the form instead of updating progress.
        /// </summary>
        bool _isCancelButtonPressed;
        /// <summary>
        /// True only when the coordinate type is GEOGRAPHICAL. It drives the visibility of both
        /// reprojection groups and the rule that OK waits for a completed run.
        /// </summary>
        bool _isReprojectionRequired;
        /// <summary>
        /// Set when the engine reports Finished without a cancel. Together with
        /// _isReprojectionRequired it enables OK. Changing the radio buttons afterwards does not
        /// clear it.
        /// </summary>
        bool _isReprojectionCompleted;

        private IContainer components = null;
        private Button OkBtn;
        private Button reprojectButton;
        private GroupBox groupBox1;
        private Label label1;
        private TextBox sourceRasterTextBox;
        private GroupBox groupBoxReprojDEM;
        private Label label3;
        private Label label2;
        private Button browseTargetbutton;
        private TextBox targetRastertextBox;
        private GroupBox groupBoxDoReproj;
        private ProgressBar reprojectProgressBar;
        private Label targetMapProjStringLabel;
        private Button cancelBtn;
        private Label label_ReprojRequired;
        private GroupBox groupBox_CoordSys;
        private RadioButton radioButton_Geographical;
        private RadioButton radioButton_Projection;
        private RadioButton radioButton_NoProj;
        private Label label_RasterFormat;
        private ComboBox comboBox_RasterFormat;
        private Button button_BrowseRaster;
        private Label labelReprojStatus;
        private TextBox textBox_Geographical;
        private Button buttonBrowseGeographical;
        private GroupBox groupBoxUnits;
        private Label labelAxisUnit;
        private ComboBox comboBoxAxisUnit;
        private ComboBox comboBoxElevationUnit;
        private Label label4;
        private LANNOLOR.Generic.MikeZero.MzFC.MzMapProjectionComboBox comboBoxMapProj;

        /// <summary>
        ///  Data to be retrieved when the dialog closes
        /// </summary>
        public RasterReprojectionData Data { get { return _reprojData; } }
        /// <summary>
        /// Fixed text shown as the name of the target coordinate system. Load assigns it to the
        /// label and nothing else reads it.
        /// </summary>
        string labelWorld_Mercator = "World Mercator WGS-1984 projection";

        /// <summary>
        /// InitializeComponent must run first so the controls exist. Data is only copied into the
        /// controls later, in Load.
        /// </summary>
        public RasterReprojectionForm(RasterReprojectionData reprojData)
        {
            InitializeComponent();
            _reprojData = reprojData;
            _reprojEngine = new RasterReprojectionEngine(_reprojData);
        }

        private void RasterReprojectionForm_Load(object sender, EventArgs e)
        {
            // The cast relies on the enum values matching the combo item positions, "ESRI ASCII"
            // at 0 and "DFS2" at 1. The combo starts with no selection, so this assignment raises
            // SelectedIndexChanged, which writes the format back to Data and sets the units group
            // visibility.
            comboBox_RasterFormat.SelectedIndex = (int)Data.SourceRasterFormatType;
            sourceRasterTextBox.Text = Data.SourceRasterFilename;
            if (Data.SourceRasterFormatType == RasterReprojectionData.RasterFormatTypeEnum.DFS2)
            {
                // For dfs2 input the projection stored in the file replaces any projection string
                // already in Data. It becomes empty when the file is invalid or has no projection.
                string projString = GetProjectionStringFromDfs2File(Data.SourceRasterFilename, Data.SourceRasterItemNo);
                Data.SourceRasterMapProjectionString = projString;
            }
            // A default target is proposed only when none is given and a source exists. For
            // example, "C:\dem\area.asc" gives "C:\dem\area_Reprojected.dfs2".
            if (string.IsNullOrEmpty(Data.TargetRasterFilename) && (!string.IsNullOrEmpty(Data.SourceRasterFilename)))
            {
                Data.TargetRasterFilename = GetDefaultTargetRasterFilename(Data.SourceRasterFilename);
            }
            targetRastertextBox.Text = Data.TargetRasterFilename;
            targetMapProjStringLabel.Text = labelWorld_Mercator;
            labelReprojStatus.Text = string.Empty;
            // Run state is reset on every load. The true given to _isReprojectionRequired is
            // provisional, because SetProjectionTypeRadioBtn overwrites it from the coordinate
            // type.
            _reprojectionThreadState = ReprojectionThreadStateEnum.NotStarted;
            _isCancelButtonPressed = false;
            _isReprojectionRequired = true;
            _isReprojectionCompleted = false;
            InitializeUnitComboboxes();
            // The radio buttons are wired to Click, and setting Checked in code does not raise
            // Click. That is why Load calls the state methods itself instead of relying on the
            // radio handler.
            SetProjectionTypeRadioBtn();
            SetProjectionStates();
            SetDoReprojectionStates();
            SetOkCancelStates();
        }

        /// <summary>
        /// Mirrors SourceRasterProjectionChanged_Click in the other direction, from Data to the
        /// radio buttons. An unknown coordinate type throws out of the Load event.
        /// </summary>
        private void SetProjectionTypeRadioBtn()
        {
            if (Data.SourceRasterCoordinateType == RasterReprojectionData.RasterCoordinateTypeEnum.NONE)
            {
                radioButton_NoProj.Checked = true;
                _isReprojectionRequired = false;
            }
            else if (Data.SourceRasterCoordinateType == RasterReprojectionData.RasterCoordinateTypeEnum.PROJECTED)
            {
                radioButton_Projection.Checked = true;
                _isReprojectionRequired = false;
            }
            else if (Data.SourceRasterCoordinateType == RasterReprojectionData.RasterCoordinateTypeEnum.GEOGRAPHICAL)
            {
                radioButton_Geographical.Checked = true;
                _isReprojectionRequired = true;
            }
            else
            {
                throw new NotImplementedException("Unknown source raster coordinate type");
            }
        }

        /// <summary>
        ///  Set result=ok and close
        /// </summary>
        private void okBtn_Click(object sender, EventArgs e)
        {
            // Setting DialogResult on a modal form closes it. Data already holds every choice,
            // because the handlers write through as the user edits.
            this.DialogResult = DialogResult.OK;
        }

        private void cancelBtn_Click(object sender, EventArgs e)
        {
            // While the reprojection thread runs, the form is not closed here, and setting the
            // dialog result would close it. The flag is picked up by the next progress event, which
            // stops the engine and closes the form once the engine reports Canceled.
            if(_reprojectionThreadState== ReprojectionThreadStateEnum.Running)
            {
                // Bounces back here if the reprojection thread is still alive
                _isCancelButtonPressed = true;
            }
            else
            {
                DialogResult = DialogResult.Cancel;
                Close();
            }
        }

        /// <summary>
        /// Shared Click handler of all three radio buttons. A radio button is checked before its
        /// Click is raised, so the Checked tests see the new choice.
        /// </summary>
        private void SourceRasterProjectionChanged_Click(object sender, EventArgs e)
        {
            if (radioButton_NoProj.Checked)
            {
                this.Data.SourceRasterCoordinateType = RasterReprojectionData.RasterCoordinateTypeEnum.NONE;
                _isReprojectionRequired = false;
            }
            else if(radioButton_Projection.Checked)
            {
                this.Data.SourceRasterCoordinateType = RasterReprojectionData.RasterCoordinateTypeEnum.PROJECTED;
                _isReprojectionRequired = false;
            }
            else if (radioButton_Geographical.Checked)
            {
                this.Data.SourceRasterCoordinateType = RasterReprojectionData.RasterCoordinateTypeEnum.GEOGRAPHICAL;
                _isReprojectionRequired = true;
            }
            else
            {
                throw new NotImplementedException("Unknown source raster coordinate type");
            }
            // The order matters. The visibility methods run first, then SetOkCancelStates, which
            // reads _isReprojectionRequired and the coordinate type that were just set.
            SetProjectionStates();
            SetUnitComboBoxesState();
            SetDoReprojectionStates();
            SetOkCancelStates();
        }

        private void button_BrowseRaster_Click(object sender, EventArgs e)
        {
            // Branches on the stored format, which comboBox_RasterFormat_SelectedIndexChanged
            // keeps in step with the combo.
            if(Data.SourceRasterFormatType== RasterReprojectionData.RasterFormatTypeEnum.ASCII)
            {
                OpenFileDialog dlg = new OpenFileDialog();
                dlg.Filter = "ASCII DEM files (*.asc,*.txt)|*.asc;*.txt";
                // The dialog is preselected only with a source file that still exists.
                if (File.Exists(Data.SourceRasterFilename))
                {
                    dlg.FileName = Data.SourceRasterFilename;
                }

                if (dlg.ShowDialog() == DialogResult.OK)
                {
                    Data.SourceRasterFilename = dlg.FileName;
                    sourceRasterTextBox.Text = Data.SourceRasterFilename;
                    // Picking a new source always replaces the target with its default name,
                    // discarding any target typed earlier.
                    Data.TargetRasterFilename = GetDefaultTargetRasterFilename(Data.SourceRasterFilename);
                    targetRastertextBox.Text = Data.TargetRasterFilename;
                    // OK depends on SourceRasterFilename when no reprojection is needed, so it is
                    // re-evaluated here.
                    SetOkCancelStates();
                }
            }
            else if (Data.SourceRasterFormatType == RasterReprojectionData.RasterFormatTypeEnum.DFS2)
            {
                // Constraints tell the selection dialog to offer only 2-dimensional items, with
                // the description shown to the user.
                LANNOLOR.Generic.DfsSelection.Constraints.Constraints request = new LANNOLOR.Generic.DfsSelection.Constraints.Constraints();
                LANNOLOR.Generic.DfsSelection.Constraints.ItemConstraints itemConstraints = request.AddItemRequest();
                itemConstraints.Dimensions = 2;
                itemConstraints.SelectionDescr = "Digital elevation model";

                LANNOLOR.Generic.DfsSelection.GUI.SelectDfsFileDialog dialog = new LANNOLOR.Generic.DfsSelection.GUI.SelectDfsFileDialog(request);
                dialog.Filter = "Elevation files(*.dfs2)|*.dfs2|All files(*.*)|*.*|";

                if (dialog.ShowDialog() == DialogResult.OK)
                {
                    Data.SourceRasterFilename = dialog.FileName;
                    // Only the first selected item number is kept as the elevation item.
                    Data.SourceRasterItemNo = dialog.ItemNumbers[0];
                    sourceRasterTextBox.Text = Data.SourceRasterFilename;
                    // The projection is re-read so the map projection combo can show the file's
                    // own projection. It is empty for geographical or invalid files.
                    string projString = GetProjectionStringFromDfs2File(Data.SourceRasterFilename, Data.SourceRasterItemNo);
                    Data.SourceRasterMapProjectionString = projString;
                    // Rebuilds the map projection combo only when the coordinate type is
                    // PROJECTED. The other cases just refresh visibility.
                    SetProjectionStates();

                    Data.TargetRasterFilename = GetDefaultTargetRasterFilename(Data.SourceRasterFilename);
                    targetRastertextBox.Text = Data.TargetRasterFilename;             
                    SetOkCancelStates();
                }
            }
            else
            {
                throw new NotImplementedException("Unknown source raster DEM format");
            }
        }

        private void browseTargetbutton_Click(object sender, EventArgs e)
        {
            // The initial directory is derived from the source path, so a source must be chosen
            // first.
            if (string.IsNullOrEmpty(Data.SourceRasterFilename))
            {
                MessageBox.Show("Please select a DEM file first.");
            }
            else
            {
                SaveFileDialog dialog = new SaveFileDialog();
                // The dialog opens on the current target, which is the default name unless the
                // user changed it.
                dialog.FileName = Data.TargetRasterFilename;
                dialog.Filter = "*.dfs2|*.dfs2";
                dialog.InitialDirectory = Path.GetDirectoryName(Data.SourceRasterFilename);
                if (dialog.ShowDialog() == DialogResult.OK)
                {
                    Data.TargetRasterFilename = dialog.FileName;
                    targetRastertextBox.Text = Data.TargetRasterFilename;
                }
            }
        }

        /// <summary>
        /// A click while a run is in progress falls through both branches and does nothing, so only
        /// one worker exists at a time.
        /// </summary>
        private void reprojectButton_Click(object sender, EventArgs e)
        {
            if (string.IsNullOrEmpty(Data.SourceRasterFilename))
            {
                MessageBox.Show("Please select a DEM file first.");
            }
            else if (_reprojectionThreadState != ReprojectionThreadStateEnum.Running)
            {
                // The progress bar maximum is taken from this count, so the bar fills when the
                // engine has raised this many Running events.
                _reprojEngine.NumberProgessEvents = 100;
                // Removing before adding keeps exactly one subscription across repeated runs.
                // Removing a delegate that is not attached has no effect.
                _reprojEngine.ProgressEvent -= new RasterReprojectionEngine.ProgressHandler(_reprojEngine_ProgressEvent);
                _reprojEngine.ProgressEvent += new RasterReprojectionEngine.ProgressHandler(_reprojEngine_ProgressEvent);
               
                reprojectProgressBar.Maximum = _reprojEngine.NumberProgessEvents;
                reprojectProgressBar.Minimum = 0;
                reprojectProgressBar.Value = 1; // Must be positiv to properly initiate the progress bar

                try
                {
                    // The reprojection runs on a separate thread so the dialog stays responsive
                    // and can show progress and accept Cancel. An error in the engine is shown here
                    // rather than ending the program, and the reprojection can be started again.
                    ThreadStart threadStart = new ThreadStart(() =>
                    {
                        try { _reprojEngine.Reproject(); }
                        catch (Exception ex) { BeginInvoke(new Action(() => { _reprojectionThreadState = ReprojectionThreadStateEnum.NotStarted; MessageBox.Show(ex.Message); })); }
                    });
                    // A new Thread is a foreground thread by default, so the process stays alive
                    // until Reproject returns.
                    Thread thread = new Thread(threadStart);
                    thread.Start();
                    // The state is set on the UI thread after Start. The worker's exception path
                    // resets it to NotStarted through BeginInvoke, so a failed run can be started
                    // again.
                    _reprojectionThreadState = ReprojectionThreadStateEnum.Running;
                }
                catch (ThreadStateException statExp)
                {
                    // Thread.Start throws ThreadStateException if the thread is already started.
                    // The state is then rolled back so the button stays usable.
                    MessageBox.Show(statExp.Message);
                    _reprojectionThreadState = ReprojectionThreadStateEnum.NotStarted;
                }
            }
        }
        /// <summary>
        /// Called by the engine during Reproject, possibly on the worker thread. Setting the ref
        /// flag stopThread tells the engine to stop. A pending cancel takes priority over progress
        /// display.
        /// </summary>
        private void _reprojEngine_ProgressEvent(RasterReprojectionEngine.EngineState state,ref bool stopThread)
        {
            if (_isCancelButtonPressed)
            {
                if (state == RasterReprojectionEngine.EngineState.Running)
                {
                    // Asks the engine to stop. The form stays open until a later Canceled or
                    // Finished event arrives.
                    stopThread = true;
                }
                else if (state == RasterReprojectionEngine.EngineState.Canceled || state == RasterReprojectionEngine.EngineState.Finished)
                {
                    stopThread = true;
                    // The dialog closes only once the engine reports Canceled, or Finished when Cancel
                    // came after the last progress event, so the form stays open while the engine is
                    // still writing; Close runs on the UI thread.
                    BeginInvoke(new Action(Close));
                }
            }
            else
            {
                if (state == RasterReprojectionEngine.EngineState.Finished)
                {
                    // These fields may be written from the worker thread. SetOkCancelStates
                    // touches the UI only through OkBtnEnable, which marshals to the UI thread.
                    _reprojectionThreadState = ReprojectionThreadStateEnum.Finished;
                    _isReprojectionCompleted = true;
                    SetOkCancelStates();

                    // InvokeRequired is true when the event comes from the worker thread.
                    // BeginInvoke queues the update without blocking the engine.
                    if (reprojectProgressBar.InvokeRequired)
                    {
                        reprojectProgressBar.BeginInvoke(new Action(() =>
                        {
                            // Fills the bar on completion even if fewer Running events arrived
                            // than the bar's maximum.
                            reprojectProgressBar.Value = reprojectProgressBar.Maximum;
                            reprojectProgressBar.Refresh();
                            labelReprojStatus.Text = "Reprojection completed";
                        }));
                    }
                    else
                    {
                        reprojectProgressBar.Value = reprojectProgressBar.Maximum;
                        reprojectProgressBar.Refresh();
                        labelReprojStatus.Text = "Reprojection completed";
                    }
                }
                else if (state == RasterReprojectionEngine.EngineState.Running)
                {
                    if (reprojectProgressBar.InvokeRequired)
                    {
                        reprojectProgressBar.BeginInvoke(new Action(() =>
                        {
                            // Increment stops at Maximum. The bar starts at 1, so 99 Running
                            // events fill a bar whose maximum is 100.
                            reprojectProgressBar.Increment(1);
                            reprojectProgressBar.Refresh();
                        }));
                    }
                    else
                    {
                        reprojectProgressBar.Increment(1);
                        reprojectProgressBar.Refresh();
                    }
                }
            }
        }
        private void comboBox_RasterFormat_SelectedIndexChanged(object sender, EventArgs e)
        {
            // Keeps the stored format in step with the combo, so both browse and units logic
            // follow the user's choice.
            this.Data.SourceRasterFormatType =
                (RasterReprojectionData.RasterFormatTypeEnum)this.comboBox_RasterFormat.SelectedIndex;
            SetUnitComboBoxesState();
        }

        /// <summary>
        ///  Get the Dfs2 projection string which is the Mapinfo format needed by the dfsWriter
        /// </summary>
        string GetProjectionStringFromDfs2File(string dfs2File, int itemNo)
        {
       
            // Reads the raster header through the factory. Only the projection string and the
            // validity flag are used, and the grid size, spacing, origin and rotation are
            // discarded.
            int nx, ny;
            double dx, dy, easting, northing, rotation;
            string projString;
            bool isValid;
            Dfs2FileRasterElevationFactory.GetRasterInfo(dfs2File, itemNo, out nx,
                out ny,  out dx,  out dy,  out easting,  out northing,  out rotation, out projString, out isValid);
            // An invalid file yields an empty string, which callers treat the same as having no
            // projection.
            if (isValid)
            {
                // In MikeZero the value "NON-UTM" represents no projection(i.e. geographical coordinates)
                if ((string.IsNullOrEmpty(projString) || projString == "NON-UTM"))
                {
                    return string.Empty;
                }
                else
                {
                    return projString;
                }
            }
            else
            {
                return string.Empty;
            }
        }

        private void SetDoReprojectionStates()
        {
            // The warning label and both reprojection groups appear and disappear together.
            bool isVisible = _isReprojectionRequired;
            label_ReprojRequired.Visible = isVisible;
            groupBoxReprojDEM.Visible = isVisible;
            groupBoxDoReproj.Visible = isVisible;
        }

        private void SetProjectionStates()
        {
            // Shows the projection combo only for PROJECTED and the geographical text box and
            // browse button only for GEOGRAPHICAL. An unknown type throws.
            switch (Data.SourceRasterCoordinateType)
            {
                case RasterReprojectionData.RasterCoordinateTypeEnum.NONE:
                    comboBoxMapProj.Visible = false;
                    textBox_Geographical.Visible = false;
                    buttonBrowseGeographical.Visible = false;
                    textBox_Geographical.Text = string.Empty;
                    textBox_Geographical.ReadOnly = true;
                    break;
                case RasterReprojectionData.RasterCoordinateTypeEnum.PROJECTED:
                    comboBoxMapProj.Visible = true;
                    textBox_Geographical.Visible = false;
                    buttonBrowseGeographical.Visible = false;
                    // With no stored projection the combo is built with nothing preselected.
                    // Otherwise it is built around the projection read from the file or chosen
                    // earlier.
                    if (string.IsNullOrEmpty(this.Data.SourceRasterMapProjectionString))
                    {
                        // initialize combobox
                        comboBoxMapProj.MapProjection = string.Empty;
                        // Timing of build of the map projaction combo
                        comboBoxMapProj.BuildCombo(string.Empty);
                    }
                    else
                    {
                        // initialize combobox
                        comboBoxMapProj.MapProjection = this.Data.SourceRasterMapProjectionString;
                        // Timing of build of the map projaction combo
                        comboBoxMapProj.BuildCombo(this.Data.SourceRasterMapProjectionString);
                    }
                    textBox_Geographical.Text = string.Empty;
                    textBox_Geographical.ReadOnly = true;
                    break;
                case RasterReprojectionData.RasterCoordinateTypeEnum.GEOGRAPHICAL:
                    comboBoxMapProj.Visible = false;
                    textBox_Geographical.Visible = true;
                    buttonBrowseGeographical.Visible = true;
                    // Placeholder prompt shown until a prj file has been loaded. The box stays
                    // read-only, so it is changed only through the browse button.
                    if (string.IsNullOrEmpty(this.Data.SourceRasterGeoProjectionString))
                    {
                        textBox_Geographical.Text = "Select geographical coord. system  -->";
                    }
                    else
                    {
                        // Only a short display name is shown. The full prj content stays in Data.
                        textBox_Geographical.Text = GetGeographicalShortName(this.Data.SourceRasterGeoProjectionString);
                    }
                    textBox_Geographical.ReadOnly = true;
                    break;
                default:
                    throw new NotImplementedException("Unknown source raster coordinate type");
            }
        }

        /// <summary>
        ///  Get the name in the prj projection file  
        ///  e.g. Projection strings like
        ///   GEOGCS["GCS_North_American_1927",DATUM["D_North_American_1927",SPHEROID["Clarke_1866",6378206.4,294.9786982]],PRIMEM["Greenwich",0.0],UNIT["Degree",0.0174532925199433]]
        /// </summary>
        public static string GetGeographicalShortName(string prj)
        {
             // Example: the sample string splits at commas into pieces whose first is
             // GEOGCS["GCS_North_American_1927". Splitting that piece on quotes gives "GEOGCS[",
             // "GCS_North_American_1927" and "". The GCS_ prefix is dropped and the underscores
             // become spaces, giving "North American 1927".
             string projection = string.Empty;


            // prj must not be null, because Split would then throw NullReferenceException. The
            // only caller here passes a non-empty string.
            string[] splits = prj.Split(',');
            foreach (string sub_str in splits)
            {
                // The match ignores case because of ToUpper. Only the first piece containing
                // GEOGCS[ is examined, since both of its branches return.
                if (sub_str.ToUpper().Contains("GEOGCS["))
                {
                    string[] subSplits = sub_str.Split('\"');
                     // With fewer than two parts there is no quoted name, so the result is empty.
                     if (subSplits.GetLength(0) >= 2)
                     {
                     // Handle GCS prefix
                         string geogName = string.Empty;
                         // The length check keeps a bare "GCS_" unchanged instead of reducing it
                         // to an empty name.
                         if (subSplits[1].IndexOf("GCS_")==0 && subSplits[1].Length > 4)
                         {
                            geogName = subSplits[1].Substring(4);
                         }
                         else
                         {
                             geogName = subSplits[1];
                      }
                     // Replace underscore with spaces
                         string name = geogName.Replace('_', ' ');
                         return name;
                     }
                     else
                     {
                         return string.Empty;
                     }
                }
            }
            // Reached only when no piece contains GEOGCS[.
            return string.Empty;
        }

        private void SetOkCancelStates()
        {
            // When reprojection is needed, OK waits for a finished run. Otherwise a source file is
            // required, plus a map projection for PROJECTED or prj content for GEOGRAPHICAL.
            if (_isReprojectionRequired)
            {
                if (_isReprojectionCompleted)
                {
                    OkBtnEnable(true);
                }
                else
                {
                    OkBtnEnable(false);
                }
            }
            else if (Data.SourceRasterCoordinateType == RasterReprojectionData.RasterCoordinateTypeEnum.NONE)
            {
                OkBtnEnable(!string.IsNullOrEmpty(Data.SourceRasterFilename));
            }
            else if (Data.SourceRasterCoordinateType == RasterReprojectionData.RasterCoordinateTypeEnum.PROJECTED)
            {
                // For example, a chosen source with no projection selected in the combo leaves OK
                // disabled until a projection is committed.
                bool enable = (string.IsNullOrEmpty(Data.SourceRasterFilename) || string.IsNullOrEmpty(Data.SourceRasterMapProjectionString)) ? false : true;
                OkBtnEnable(enable);
            }
            else if (Data.SourceRasterCoordinateType == RasterReprojectionData.RasterCoordinateTypeEnum.GEOGRAPHICAL)
            {
                bool enable = (string.IsNullOrEmpty(Data.SourceRasterFilename) || string.IsNullOrEmpty(Data.SourceRasterGeoProjectionString)) ? false : true;
                OkBtnEnable(enable);
            }
        }
        /// <summary>
        /// Only for ASCII, dfs2 has a defined units
        /// </summary>
        private void SetUnitComboBoxesState()
        {
            // dfs2 files carry their own units, so the units group is shown only for ASCII. The
            // axis unit is offered only when the coordinate system is undefined.
            if (Data.SourceRasterFormatType == RasterReprojectionData.RasterFormatTypeEnum.DFS2)
            {
                this.groupBoxUnits.Visible = false;
            }
            else if (Data.SourceRasterFormatType == RasterReprojectionData.RasterFormatTypeEnum.ASCII)
            {
                this.groupBoxUnits.Visible = true;
                if (Data.SourceRasterCoordinateType == RasterReprojectionData.RasterCoordinateTypeEnum.NONE)
                {
                    comboBoxAxisUnit.Visible = true; 
                }
                else
                {
                    comboBoxAxisUnit.Visible = false;
                }
                labelAxisUnit.Visible = comboBoxAxisUnit.Visible;
                comboBoxElevationUnit.Visible = true;
            }
        }
        /// <summary>
        /// Thread save enabling of the OK  button
        /// </summary>
        private void OkBtnEnable(bool enable)
        {
            // Reached from the worker thread through the progress handler. BeginInvoke marshals
            // the change to the UI thread without waiting.
            if (OkBtn.InvokeRequired)
            {
                OkBtn.BeginInvoke(new Action(() => { OkBtn.Enabled = enable; }));
            }
            else
            {
                OkBtn.Enabled = enable;
            }
        }

        string GetDefaultTargetRasterFilename(string sourceRaster)
        {
            // Path.GetExtension returns an empty string for a name without an extension, so "dem"
            // becomes "dem_Reprojected.dfs2". A source "a.dfs2" becomes "a_Reprojected.dfs2" and
            // does not overwrite itself.
            string extension = Path.GetExtension(sourceRaster);
            string post_fix = "_Reprojected.dfs2";
            string name = sourceRaster.Substring(0, sourceRaster.Length - extension.Length) + post_fix;
            return name;
        }

        private void targetRastertextBox_TextChanged(object sender, EventArgs e)
        {
            // Also fires when code assigns Text, which then writes the same value back to Data.
            Data.TargetRasterFilename = targetRastertextBox.Text;
        }

        private void buttonBrowseGeographical_Click(object sender, EventArgs e)
        {
            try
            {
                // The initial folder is derived from the installation root. Any exception during
                // lookup, dialog or reading shows its message.
                string rootPath = LANNOLOR.DHIfl.LANNOLORConfigFiles.GetInstallationRoot();
                string prjFolder = System.IO.Path.Combine(rootPath, "bin\\OpenGISProjections\\Coordinate Systems\\Geographic Coordinate Systems\\");

                OpenFileDialog dialog = new OpenFileDialog();
                dialog.InitialDirectory = prjFolder;
                if (dialog.ShowDialog() == DialogResult.OK)
                {
                    string prjFile = dialog.FileName;
                    StreamReader sr = new StreamReader(prjFile);
                    // The whole prj file content is stored, not just its name. SetProjectionStates
                    // derives the display name from it, and SetOkCancelStates then sees a
                    // non-empty string.
                    string content = sr.ReadToEnd();
                    sr.Close();
                    Data.SourceRasterGeoProjectionString = content;
                    SetProjectionStates();
                    SetOkCancelStates();
                }
            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.Message);
            }
        }

        private void InitializeUnitComboboxes()
        {
            eumItem elevationStyleItem = eumItem.eumIElevationStyle;
            int elevationStyleUnitCount = EUMWrapper.eumGetItemUnitCount((int)elevationStyleItem);

            List<CbUnit> elevationUnits = new List<CbUnit>();
            for (int i = 0; i < elevationStyleUnitCount; i++)
            {
                int unitKey;
                string unitSymbol;
                EUMWrapper.eumGetItemUnitSeq((int)elevationStyleItem, i + 1, out unitKey, out unitSymbol);
                elevationUnits.Add(new CbUnit((eumUnit)unitKey));
            }
            // Data's unit is read before binding, which selects the first unit and writes it to Data;
            // a unit that is not in the list still gives the first unit.
            eumUnit currentUnit = (eumUnit)Data.SourceRasterAsciiUnitKey;
            if (!elevationUnits.Exists(unit => unit.unitKey == currentUnit)) currentUnit = elevationUnits[0].unitKey;
            this.comboBoxElevationUnit.DataSource = elevationUnits;
            this.comboBoxElevationUnit.ValueMember = "unitKey";        // Real value identifier
            this.comboBoxElevationUnit.DisplayMember = "Display";       // Name displayed in the UI 
            this.comboBoxElevationUnit.SelectedValue = currentUnit;     // Current selection
          
            // x- or y-axis unit. Two identical comboboxes, but only the x-axis unit is set
            List<CbUnit> axisUnits = new List<CbUnit>();
            // Only meter and feet are offered for the horizontal axis.
            axisUnits.Add(new CbUnit(eumUnit.eumUmeter));          // Meter
            axisUnits.Add(new CbUnit(eumUnit.eumUfeet));           // Feet
            eumUnit currentAxisUnit = (eumUnit)Data.SourceRasterAsciiXaxisUnitKey;
            // The same fallback as for elevation: a stored key not in the list selects meter.
            if (!axisUnits.Exists(unit => unit.unitKey == currentAxisUnit)) currentAxisUnit = axisUnits[0].unitKey;
            this.comboBoxAxisUnit.DataSource = axisUnits;
            this.comboBoxAxisUnit.ValueMember = "unitKey";        // Real value identifier
            this.comboBoxAxisUnit.DisplayMember = "Display";       // Name displayed in the UI 
            this.comboBoxAxisUnit.SelectedValue = currentAxisUnit;  // Current selection
        }

        /// <summary>
        /// Binding wrapper for a unit. ValueMember "unitKey" and DisplayMember "Display" name these
        /// properties by string, so renaming either breaks the binding without a compile error.
        /// </summary>
        private class CbUnit
        {
            /// <summary>
            /// Where eumUnit = (eumUnit)UnitKey
            /// </summary>
            public eumUnit unitKey { get; private set; }
            public CbUnit(eumUnit unitKey)
            {
                this.unitKey = unitKey;
            }
            /// <summary>
            /// Get units text from unit enum
            /// </summary>
            public string Display
            {
                get
                {
                    string unitText = string.Empty;
                    // The text is looked up each time Display is read, using the integer value of
                    // the unit enum.
                    EUMWrapper.eumGetUnitKey((int)unitKey, out unitText);
                    return unitText;
                }
            }
        }

        private void comboBoxElevationUnit_SelectedIndexChanged(object sender, EventArgs e)
        {
            // Also fires while the combo is being bound, so Data receives the first unit before
            // the intended selection is applied.
            CbUnit selecteObject = (CbUnit)comboBoxElevationUnit.SelectedItem;
            int unitKey = (int)selecteObject.unitKey;
            Data.SourceRasterAsciiUnitKey = unitKey;
        }

        private void comboBoxAxisUnit_SelectedIndexChanged(object sender, EventArgs e)
        {
            CbUnit selecteObject = (CbUnit)comboBoxAxisUnit.SelectedItem;
            int unitKey = (int)selecteObject.unitKey;
            Data.SourceRasterAsciiXaxisUnitKey = unitKey;
        }

        private void comboBoxMapProj_SelectionChangeCommitted(object sender, EventArgs e)
        {
            // SelectionChangeCommitted is raised only by user selection, not when
            // SetProjectionStates sets MapProjection in code. Data therefore changes here only on
            // a user choice.
            Data.SourceRasterMapProjectionString = comboBoxMapProj.MapProjection;
            SetOkCancelStates();
        }

        protected override void Dispose(bool disposing)
        {
            // Releases the designer container's components. The worker thread and engine are not
            // touched here.
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// Creates, positions and wires every control. The format items must stay in enum order,
        /// and radioButton_NoProj starts checked until Load sets the radio from Data.
        /// </summary>
        private void InitializeComponent()
        {
            ComponentResourceManager resources = new ComponentResourceManager(typeof(RasterReprojectionForm));
            this.OkBtn = new Button();
            this.reprojectButton = new Button();
            this.groupBox1 = new GroupBox();
            this.groupBoxUnits = new GroupBox();
            this.labelAxisUnit = new Label();
            this.comboBoxAxisUnit = new ComboBox();
            this.comboBoxElevationUnit = new ComboBox();
            this.label4 = new Label();
            this.button_BrowseRaster = new Button();
            this.label_RasterFormat = new Label();
            this.comboBox_RasterFormat = new ComboBox();
            this.groupBox_CoordSys = new GroupBox();
            this.textBox_Geographical = new TextBox();
            this.buttonBrowseGeographical = new Button();
            this.comboBoxMapProj = new LANNOLOR.Generic.MikeZero.MzFC.MzMapProjectionComboBox();
            this.radioButton_Geographical = new RadioButton();
            this.radioButton_Projection = new RadioButton();
            this.radioButton_NoProj = new RadioButton();
            this.label1 = new Label();
            this.sourceRasterTextBox = new TextBox();
            this.groupBoxReprojDEM = new GroupBox();
            this.targetMapProjStringLabel = new Label();
            this.label3 = new Label();
            this.label2 = new Label();
            this.browseTargetbutton = new Button();
            this.targetRastertextBox = new TextBox();
            this.groupBoxDoReproj = new GroupBox();
            this.labelReprojStatus = new Label();
            this.reprojectProgressBar = new ProgressBar();
            this.cancelBtn = new Button();
            this.label_ReprojRequired = new Label();
            this.groupBox1.SuspendLayout();
            this.groupBoxUnits.SuspendLayout();
            this.groupBox_CoordSys.SuspendLayout();
            this.groupBoxReprojDEM.SuspendLayout();
            this.groupBoxDoReproj.SuspendLayout();
            this.SuspendLayout();
            // 
            // OkBtn
            // 
            this.OkBtn.Anchor = AnchorStyles.Top | AnchorStyles.Right;
            this.OkBtn.Location = new System.Drawing.Point(699, 19);
            this.OkBtn.Name = "OkBtn";
            this.OkBtn.Size = new System.Drawing.Size(75, 23);
            this.OkBtn.TabIndex = 0;
            this.OkBtn.Text = "Ok";
            this.OkBtn.UseVisualStyleBackColor = true;
            this.OkBtn.Click += new EventHandler(this.okBtn_Click);
            // 
            // reprojectButton
            // 
            this.reprojectButton.Location = new System.Drawing.Point(18, 19);
            this.reprojectButton.Name = "reprojectButton";
            this.reprojectButton.Size = new System.Drawing.Size(195, 23);
            this.reprojectButton.TabIndex = 1;
            this.reprojectButton.Text = "Reproject Elevation Model";
            this.reprojectButton.UseVisualStyleBackColor = true;
            this.reprojectButton.Click += new EventHandler(this.reprojectButton_Click);
            // 
            // groupBox1
            // 
            this.groupBox1.Anchor = AnchorStyles.Top | AnchorStyles.Left | AnchorStyles.Right;
            this.groupBox1.Controls.Add(this.groupBoxUnits);
            this.groupBox1.Controls.Add(this.button_BrowseRaster);
            this.groupBox1.Controls.Add(this.label_RasterFormat);
            this.groupBox1.Controls.Add(this.comboBox_RasterFormat);
            this.groupBox1.Controls.Add(this.groupBox_CoordSys);
            this.groupBox1.Controls.Add(this.label1);
            this.groupBox1.Controls.Add(this.sourceRasterTextBox);
            this.groupBox1.Location = new System.Drawing.Point(23, 12);
            this.groupBox1.Name = "groupBox1";
            this.groupBox1.Size = new System.Drawing.Size(658, 218);
            this.groupBox1.TabIndex = 2;
            this.groupBox1.TabStop = false;
            this.groupBox1.Text = "Input Digital Elevation Model";
            // 
            // groupBoxUnits
            // 
            this.groupBoxUnits.Anchor = AnchorStyles.Top | AnchorStyles.Right;
            this.groupBoxUnits.Controls.Add(this.labelAxisUnit);
            this.groupBoxUnits.Controls.Add(this.comboBoxAxisUnit);
            this.groupBoxUnits.Controls.Add(this.comboBoxElevationUnit);
            this.groupBoxUnits.Controls.Add(this.label4);
            this.groupBoxUnits.Location = new System.Drawing.Point(442, 95);
            this.groupBoxUnits.Name = "groupBoxUnits";
            this.groupBoxUnits.Size = new System.Drawing.Size(199, 107);
            this.groupBoxUnits.TabIndex = 27;
            this.groupBoxUnits.TabStop = false;
            this.groupBoxUnits.Text = "Units";
            // 
            // labelAxisUnit
            // 
            this.labelAxisUnit.AutoSize = true;
            this.labelAxisUnit.Location = new System.Drawing.Point(12, 68);
            this.labelAxisUnit.Name = "labelAxisUnit";
            this.labelAxisUnit.Size = new System.Drawing.Size(49, 13);
            this.labelAxisUnit.TabIndex = 3;
            this.labelAxisUnit.Text = "Axis unit:";
            // 
            // comboBoxAxisUnit
            // 
            this.comboBoxAxisUnit.FormattingEnabled = true;
            this.comboBoxAxisUnit.Location = new System.Drawing.Point(92, 66);
            this.comboBoxAxisUnit.Name = "comboBoxAxisUnit";
            this.comboBoxAxisUnit.Size = new System.Drawing.Size(86, 21);
            this.comboBoxAxisUnit.TabIndex = 2;
            this.comboBoxAxisUnit.SelectedIndexChanged += new EventHandler(this.comboBoxAxisUnit_SelectedIndexChanged);
            // 
            // comboBoxElevationUnit
            // 
            this.comboBoxElevationUnit.FormattingEnabled = true;
            this.comboBoxElevationUnit.Location = new System.Drawing.Point(92, 38);
            this.comboBoxElevationUnit.Name = "comboBoxElevationUnit";
            this.comboBoxElevationUnit.Size = new System.Drawing.Size(86, 21);
            this.comboBoxElevationUnit.TabIndex = 1;
            this.comboBoxElevationUnit.SelectedIndexChanged += new EventHandler(this.comboBoxElevationUnit_SelectedIndexChanged);
            // 
            // label4
            // 
            this.label4.AutoSize = true;
            this.label4.Location = new System.Drawing.Point(12, 43);
            this.label4.Name = "label4";
            this.label4.Size = new System.Drawing.Size(74, 13);
            this.label4.TabIndex = 0;
            this.label4.Text = "Elevation unit:";
            // 
            // button_BrowseRaster
            // 
            this.button_BrowseRaster.Anchor = AnchorStyles.Top | AnchorStyles.Right;
            this.button_BrowseRaster.Location = new System.Drawing.Point(615, 58);
            this.button_BrowseRaster.Name = "button_BrowseRaster";
            this.button_BrowseRaster.Size = new System.Drawing.Size(26, 23);
            this.button_BrowseRaster.TabIndex = 4;
            this.button_BrowseRaster.Text = "...";
            this.button_BrowseRaster.UseVisualStyleBackColor = true;
            this.button_BrowseRaster.Click += new EventHandler(this.button_BrowseRaster_Click);
            // 
            // label_RasterFormat
            // 
            this.label_RasterFormat.AutoSize = true;
            this.label_RasterFormat.ImeMode = ImeMode.NoControl;
            this.label_RasterFormat.Location = new System.Drawing.Point(15, 36);
            this.label_RasterFormat.Name = "label_RasterFormat";
            this.label_RasterFormat.Size = new System.Drawing.Size(198, 13);
            this.label_RasterFormat.TabIndex = 26;
            this.label_RasterFormat.Text = "Format of Digital Elevation Model (DEM):";
            // 
            // comboBox_RasterFormat
            // 
            this.comboBox_RasterFormat.DropDownStyle = ComboBoxStyle.DropDownList;
            this.comboBox_RasterFormat.FormattingEnabled = true;
            this.comboBox_RasterFormat.Items.AddRange(new object[] {
            "ESRI ASCII",
            "DFS2"});
            this.comboBox_RasterFormat.Location = new System.Drawing.Point(233, 33);
            this.comboBox_RasterFormat.Name = "comboBox_RasterFormat";
            this.comboBox_RasterFormat.Size = new System.Drawing.Size(119, 21);
            this.comboBox_RasterFormat.TabIndex = 25;
            this.comboBox_RasterFormat.SelectedIndexChanged += new EventHandler(this.comboBox_RasterFormat_SelectedIndexChanged);
            // 
            // groupBox_CoordSys
            // 
            this.groupBox_CoordSys.Anchor = AnchorStyles.Top | AnchorStyles.Left | AnchorStyles.Right;
            this.groupBox_CoordSys.Controls.Add(this.textBox_Geographical);
            this.groupBox_CoordSys.Controls.Add(this.buttonBrowseGeographical);
            this.groupBox_CoordSys.Controls.Add(this.comboBoxMapProj);
            this.groupBox_CoordSys.Controls.Add(this.radioButton_Geographical);
            this.groupBox_CoordSys.Controls.Add(this.radioButton_Projection);
            this.groupBox_CoordSys.Controls.Add(this.radioButton_NoProj);
            this.groupBox_CoordSys.Location = new System.Drawing.Point(18, 95);
            this.groupBox_CoordSys.Name = "groupBox_CoordSys";
            this.groupBox_CoordSys.Size = new System.Drawing.Size(411, 107);
            this.groupBox_CoordSys.TabIndex = 24;
            this.groupBox_CoordSys.TabStop = false;
            this.groupBox_CoordSys.Text = "Coordinate system for digital elevation model";
            // 
            // textBox_Geographical
            // 
            this.textBox_Geographical.Anchor = AnchorStyles.Top | AnchorStyles.Left | AnchorStyles.Right;
            this.textBox_Geographical.Location = new System.Drawing.Point(215, 66);
            this.textBox_Geographical.Name = "textBox_Geographical";
            this.textBox_Geographical.Size = new System.Drawing.Size(153, 20);
            this.textBox_Geographical.TabIndex = 7;
            // 
            // buttonBrowseGeographical
            // 
            this.buttonBrowseGeographical.Anchor = AnchorStyles.Top | AnchorStyles.Right;
            this.buttonBrowseGeographical.Location = new System.Drawing.Point(374, 64);
            this.buttonBrowseGeographical.Name = "buttonBrowseGeographical";
            this.buttonBrowseGeographical.Size = new System.Drawing.Size(25, 23);
            this.buttonBrowseGeographical.TabIndex = 6;
            this.buttonBrowseGeographical.Text = "...";
            this.buttonBrowseGeographical.UseVisualStyleBackColor = true;
            this.buttonBrowseGeographical.Click += new EventHandler(this.buttonBrowseGeographical_Click);
            // 
            // comboBoxMapProj
            // 
            this.comboBoxMapProj.DropDownStyle = ComboBoxStyle.DropDownList;
            this.comboBoxMapProj.Items.AddRange(new object[] {
            "UTM-33",
            "UTM-24",
            "UTM-16",
            "UTM-18",
            "Colorado Central, NAD 83",
            "Puerto Rico and Virgin Islands, NAD 27",
            "Puerto Rico and Virgin Islands, NAD 83",
            "Sphere Mercator (Radius = 6378137)",
            "UTM-32",
            "UTM-30",
            "Browse...",
            "Sphere Mercator (Radius = 6378137)",
            "UTM-32",
            "UTM-30",
            "LONG/LAT",
            "UTM-1",
            "UTM-2",
            "UTM-3",
            "UTM-4",
            "UTM-5",
            "UTM-6",
            "Browse...",
            "Sphere Mercator (Radius = 6378137)",
            "UTM-32",
            "UTM-30",
            "LONG/LAT",
            "UTM-1",
            "UTM-2",
            "UTM-3",
            "UTM-4",
            "UTM-5",
            "UTM-6",
            "Browse..."});
            this.comboBoxMapProj.Location = new System.Drawing.Point(189, 38);
            this.comboBoxMapProj.MapProjection = resources.GetString("comboBoxMapProj.MapProjection");
            this.comboBoxMapProj.Name = "comboBoxMapProj";
            this.comboBoxMapProj.Size = new System.Drawing.Size(210, 21);
            this.comboBoxMapProj.TabIndex = 10;
            this.comboBoxMapProj.MapProjectionFilter = 9;
            this.comboBoxMapProj.SelectionChangeCommitted += new EventHandler(this.comboBoxMapProj_SelectionChangeCommitted);
            // 
            // radioButton_Geographical
            // 
            this.radioButton_Geographical.AutoSize = true;
            this.radioButton_Geographical.ImeMode = ImeMode.NoControl;
            this.radioButton_Geographical.Location = new System.Drawing.Point(17, 66);
            this.radioButton_Geographical.Name = "radioButton_Geographical";
            this.radioButton_Geographical.Size = new System.Drawing.Size(176, 17);
            this.radioButton_Geographical.TabIndex = 4;
            this.radioButton_Geographical.TabStop = true;
            this.radioButton_Geographical.Text = "Geographical coordinate system";
            this.radioButton_Geographical.UseVisualStyleBackColor = true;
            this.radioButton_Geographical.Click += new EventHandler(this.SourceRasterProjectionChanged_Click);
            // 
            // radioButton_Projection
            // 
            this.radioButton_Projection.AutoSize = true;
            this.radioButton_Projection.ImeMode = ImeMode.NoControl;
            this.radioButton_Projection.Location = new System.Drawing.Point(17, 43);
            this.radioButton_Projection.Name = "radioButton_Projection";
            this.radioButton_Projection.Size = new System.Drawing.Size(95, 17);
            this.radioButton_Projection.TabIndex = 1;
            this.radioButton_Projection.TabStop = true;
            this.radioButton_Projection.Text = "Map projection";
            this.radioButton_Projection.UseVisualStyleBackColor = true;
            this.radioButton_Projection.Click += new EventHandler(this.SourceRasterProjectionChanged_Click);
            // 
            // radioButton_NoProj
            // 
            this.radioButton_NoProj.AutoSize = true;
            this.radioButton_NoProj.Checked = true;
            this.radioButton_NoProj.ImeMode = ImeMode.NoControl;
            this.radioButton_NoProj.Location = new System.Drawing.Point(17, 20);
            this.radioButton_NoProj.Name = "radioButton_NoProj";
            this.radioButton_NoProj.Size = new System.Drawing.Size(155, 17);
            this.radioButton_NoProj.TabIndex = 0;
            this.radioButton_NoProj.TabStop = true;
            this.radioButton_NoProj.Text = "Undefined spatial reference";
            this.radioButton_NoProj.UseVisualStyleBackColor = true;
            this.radioButton_NoProj.Click += new EventHandler(this.SourceRasterProjectionChanged_Click);
            // 
            // label1
            // 
            this.label1.AutoSize = true;
            this.label1.Location = new System.Drawing.Point(14, 63);
            this.label1.Name = "label1";
            this.label1.Size = new System.Drawing.Size(52, 13);
            this.label1.TabIndex = 1;
            this.label1.Text = "Filename:";
            // 
            // sourceRasterTextBox
            // 
            this.sourceRasterTextBox.Anchor = AnchorStyles.Top | AnchorStyles.Left | AnchorStyles.Right;
            this.sourceRasterTextBox.Location = new System.Drawing.Point(86, 60);
            this.sourceRasterTextBox.Name = "sourceRasterTextBox";
            this.sourceRasterTextBox.Size = new System.Drawing.Size(523, 20);
            this.sourceRasterTextBox.TabIndex = 0;
            // 
            // groupBoxReprojDEM
            // 
            this.groupBoxReprojDEM.Anchor = AnchorStyles.Top | AnchorStyles.Left | AnchorStyles.Right;
            this.groupBoxReprojDEM.Controls.Add(this.targetMapProjStringLabel);
            this.groupBoxReprojDEM.Controls.Add(this.label3);
            this.groupBoxReprojDEM.Controls.Add(this.label2);
            this.groupBoxReprojDEM.Controls.Add(this.browseTargetbutton);
            this.groupBoxReprojDEM.Controls.Add(this.targetRastertextBox);
            this.groupBoxReprojDEM.Location = new System.Drawing.Point(23, 290);
            this.groupBoxReprojDEM.Name = "groupBoxReprojDEM";
            this.groupBoxReprojDEM.Size = new System.Drawing.Size(658, 93);
            this.groupBoxReprojDEM.TabIndex = 3;
            this.groupBoxReprojDEM.TabStop = false;
            this.groupBoxReprojDEM.Text = "Reprojected Digital Elevation Model";
            // 
            // targetMapProjStringLabel
            // 
            this.targetMapProjStringLabel.AutoSize = true;
            this.targetMapProjStringLabel.Location = new System.Drawing.Point(230, 56);
            this.targetMapProjStringLabel.Name = "targetMapProjStringLabel";
            this.targetMapProjStringLabel.Size = new System.Drawing.Size(158, 13);
            this.targetMapProjStringLabel.TabIndex = 3;
            this.targetMapProjStringLabel.Text = "map projection string in prj fomat";
            // 
            // label3
            // 
            this.label3.AutoSize = true;
            this.label3.Location = new System.Drawing.Point(14, 56);
            this.label3.Name = "label3";
            this.label3.Size = new System.Drawing.Size(205, 13);
            this.label3.TabIndex = 2;
            this.label3.Text = "Name of map projection coordinate sytem:";
            // 
            // label2
            // 
            this.label2.AutoSize = true;
            this.label2.Location = new System.Drawing.Point(14, 24);
            this.label2.Name = "label2";
            this.label2.Size = new System.Drawing.Size(52, 13);
            this.label2.TabIndex = 2;
            this.label2.Text = "Filename:";
            // 
            // browseTargetbutton
            // 
            this.browseTargetbutton.Anchor = AnchorStyles.Top | AnchorStyles.Right;
            this.browseTargetbutton.Location = new System.Drawing.Point(615, 21);
            this.browseTargetbutton.Name = "browseTargetbutton";
            this.browseTargetbutton.Size = new System.Drawing.Size(26, 23);
            this.browseTargetbutton.TabIndex = 2;
            this.browseTargetbutton.Text = "...";
            this.browseTargetbutton.UseVisualStyleBackColor = true;
            this.browseTargetbutton.Click += new EventHandler(this.browseTargetbutton_Click);
            // 
            // targetRastertextBox
            // 
            this.targetRastertextBox.Anchor = AnchorStyles.Top | AnchorStyles.Left | AnchorStyles.Right;
            this.targetRastertextBox.Location = new System.Drawing.Point(86, 21);
            this.targetRastertextBox.Name = "targetRastertextBox";
            this.targetRastertextBox.Size = new System.Drawing.Size(523, 20);
            this.targetRastertextBox.TabIndex = 1;
            this.targetRastertextBox.TextChanged += new EventHandler(this.targetRastertextBox_TextChanged);
            // 
            // groupBoxDoReproj
            // 
            this.groupBoxDoReproj.Anchor = AnchorStyles.Top | AnchorStyles.Left | AnchorStyles.Right;
            this.groupBoxDoReproj.Controls.Add(this.labelReprojStatus);
            this.groupBoxDoReproj.Controls.Add(this.reprojectProgressBar);
            this.groupBoxDoReproj.Controls.Add(this.reprojectButton);
            this.groupBoxDoReproj.Location = new System.Drawing.Point(23, 390);
            this.groupBoxDoReproj.Name = "groupBoxDoReproj";
            this.groupBoxDoReproj.Size = new System.Drawing.Size(658, 97);
            this.groupBoxDoReproj.TabIndex = 4;
            this.groupBoxDoReproj.TabStop = false;
            this.groupBoxDoReproj.Text = "Reprojection";
            // 
            // labelReprojStatus
            // 
            this.labelReprojStatus.AutoSize = true;
            this.labelReprojStatus.Location = new System.Drawing.Point(18, 78);
            this.labelReprojStatus.Name = "labelReprojStatus";
            this.labelReprojStatus.Size = new System.Drawing.Size(16, 13);
            this.labelReprojStatus.TabIndex = 3;
            this.labelReprojStatus.Text = "---";
            // 
            // reprojectProgressBar
            // 
            this.reprojectProgressBar.Anchor = AnchorStyles.Top | AnchorStyles.Left | AnchorStyles.Right;
            this.reprojectProgressBar.Location = new System.Drawing.Point(18, 48);
            this.reprojectProgressBar.Name = "reprojectProgressBar";
            this.reprojectProgressBar.Size = new System.Drawing.Size(623, 23);
            this.reprojectProgressBar.TabIndex = 2;
            // 
            // cancelBtn
            // 
            this.cancelBtn.Anchor = AnchorStyles.Top | AnchorStyles.Right;
            this.cancelBtn.Location = new System.Drawing.Point(699, 48);
            this.cancelBtn.Name = "cancelBtn";
            this.cancelBtn.Size = new System.Drawing.Size(75, 23);
            this.cancelBtn.TabIndex = 5;
            this.cancelBtn.Text = "Cancel";
            this.cancelBtn.UseVisualStyleBackColor = true;
            this.cancelBtn.Click += new EventHandler(this.cancelBtn_Click);
            // 
            // label_ReprojRequired
            // 
            this.label_ReprojRequired.AutoSize = true;
            this.label_ReprojRequired.ForeColor = System.Drawing.Color.Red;
            this.label_ReprojRequired.Location = new System.Drawing.Point(25, 256);
            this.label_ReprojRequired.Name = "label_ReprojRequired";
            this.label_ReprojRequired.Size = new System.Drawing.Size(537, 13);
            this.label_ReprojRequired.TabIndex = 6;
            this.label_ReprojRequired.Text = "Reprojection of DEM is required because only map projection is supported. Click at \"Reproject Elevation Model\" ";
            // 
            // RasterReprojectionForm
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(786, 511);
            this.Controls.Add(this.label_ReprojRequired);
            this.Controls.Add(this.cancelBtn);
            this.Controls.Add(this.groupBoxDoReproj);
            this.Controls.Add(this.groupBoxReprojDEM);
            this.Controls.Add(this.OkBtn);
            this.Controls.Add(this.groupBox1);
            this.Icon = ((System.Drawing.Icon)(resources.GetObject("$this.Icon")));
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "RasterReprojectionForm";
            this.Text = "DEM file";
            this.Load += new EventHandler(this.RasterReprojectionForm_Load);
            this.groupBox1.ResumeLayout(false);
            this.groupBox1.PerformLayout();
            this.groupBoxUnits.ResumeLayout(false);
            this.groupBoxUnits.PerformLayout();
            this.groupBox_CoordSys.ResumeLayout(false);
            this.groupBox_CoordSys.PerformLayout();
            this.groupBoxReprojDEM.ResumeLayout(false);
            this.groupBoxReprojDEM.PerformLayout();
            this.groupBoxDoReproj.ResumeLayout(false);
            this.groupBoxDoReproj.PerformLayout();
            this.ResumeLayout(false);
            this.PerformLayout();
        }
    }

}
