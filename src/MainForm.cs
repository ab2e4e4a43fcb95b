/*
 * Drives the main window: menu commands and window events become ProcessArgs chains handed to the
 * Controller, and its ProcessCompleted event brings the dataset back into the property grid and
 * the two grids. Run always unbinds the views before a process starts, and
 * Controller_ProcessCompleted rebinds them once the controller is no longer busy. Commands that
 * drop the current dataset go through RunAfterSaveQuestion, which may put Saving in front of the
 * chain. The window closes only after a chain ending in Closing has completed, tracked by
 * _isClosed, and edits in any view set the controller's ChangeState to Changed.
 */
using System;
using System.ComponentModel;
using System.IO;
using System.Windows.Forms;
using TalneLor.Classes;

namespace TalneLor
{
    /// <summary>
    /// The main window: the file and options commands, and tabs for the open dataset, its samples
    /// and its results. Every command runs through the Controller.
    /// </summary>
    public class MainForm : Form
    {
        private System.ComponentModel.IContainer components = null;

        private MenuStrip msMain;
        private ToolStripMenuItem miFile;
        private ToolStripMenuItem miNew;
        private ToolStripMenuItem miOpen;
        private ToolStripMenuItem miSave;
        private ToolStripMenuItem miImport;
        private ToolStripMenuItem miExport;
        private ToolStripMenuItem miExit;
        private ToolStripMenuItem miTools;
        private ToolStripMenuItem miOptions;
        private TabControl tcMain;
        private TabPage tpDataset;
        private TabPage tpSamples;
        private TabPage tpResults;
        private PropertyGrid pgDataset;
        private TalneLor.Components.TalDataGridView dgvSamples;
        private TalneLor.Components.TalDataGridView dgvResults;
        /// <summary>
        /// Shared with OptionsForm and every process; the form keeps no dataset of its own and
        /// reads it back through _controller.Edd.
        /// </summary>
        private Controller _controller;
        /// <summary>
        /// False until a chain ending in Closing completes without error; while false, FormClosing
        /// cancels and starts that chain instead.
        /// </summary>
        private bool _isClosed;

        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// Builds the menus, tabs and grids and wires their events; both grids share
        /// Grid_CellValueChanged, and only the samples grid gets the column and formatting
        /// handlers.
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            this.msMain = new System.Windows.Forms.MenuStrip();
            this.miFile = new System.Windows.Forms.ToolStripMenuItem();
            this.miNew = new System.Windows.Forms.ToolStripMenuItem();
            this.miOpen = new System.Windows.Forms.ToolStripMenuItem();
            this.miSave = new System.Windows.Forms.ToolStripMenuItem();
            this.miImport = new System.Windows.Forms.ToolStripMenuItem();
            this.miExport = new System.Windows.Forms.ToolStripMenuItem();
            this.miExit = new System.Windows.Forms.ToolStripMenuItem();
            this.miTools = new System.Windows.Forms.ToolStripMenuItem();
            this.miOptions = new System.Windows.Forms.ToolStripMenuItem();
            this.tcMain = new System.Windows.Forms.TabControl();
            this.tpDataset = new System.Windows.Forms.TabPage();
            this.tpSamples = new System.Windows.Forms.TabPage();
            this.tpResults = new System.Windows.Forms.TabPage();
            this.pgDataset = new System.Windows.Forms.PropertyGrid();
            this.dgvSamples = new TalneLor.Components.TalDataGridView(this.components);
            this.dgvResults = new TalneLor.Components.TalDataGridView(this.components);
            this.msMain.SuspendLayout();
            this.tcMain.SuspendLayout();
            this.tpDataset.SuspendLayout();
            this.tpSamples.SuspendLayout();
            this.tpResults.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.dgvSamples)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.dgvResults)).BeginInit();
            this.SuspendLayout();
            // 
            // msMain
            // 
            this.msMain.Items.AddRange(new System.Windows.Forms.ToolStripItem[] { this.miFile, this.miTools });
            this.msMain.Location = new System.Drawing.Point(0, 0);
            this.msMain.Name = "msMain";
            this.msMain.Size = new System.Drawing.Size(900, 24);
            this.msMain.TabIndex = 0;
            // 
            // miFile
            // 
            this.miFile.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] { this.miNew, this.miOpen, this.miSave, this.miImport, this.miExport, this.miExit });
            this.miFile.Name = "miFile";
            this.miFile.Text = "&File";
            this.miNew.Name = "miNew";
            this.miNew.Text = "&New";
            this.miNew.Click += new System.EventHandler(this.miNew_Click);
            this.miOpen.Name = "miOpen";
            this.miOpen.Text = "&Open...";
            this.miOpen.Click += new System.EventHandler(this.miOpen_Click);
            this.miSave.Name = "miSave";
            this.miSave.Text = "&Save...";
            this.miSave.Click += new System.EventHandler(this.miSave_Click);
            this.miImport.Name = "miImport";
            this.miImport.Text = "&Import EDD...";
            this.miImport.Click += new System.EventHandler(this.miImport_Click);
            this.miExport.Name = "miExport";
            this.miExport.Text = "&Export EDD...";
            this.miExport.Click += new System.EventHandler(this.miExport_Click);
            this.miExit.Name = "miExit";
            this.miExit.Text = "E&xit";
            this.miExit.Click += new System.EventHandler(this.miExit_Click);
            // 
            // miTools
            // 
            this.miTools.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] { this.miOptions });
            this.miTools.Name = "miTools";
            this.miTools.Text = "&Tools";
            this.miOptions.Name = "miOptions";
            this.miOptions.Text = "&Options...";
            this.miOptions.Click += new System.EventHandler(this.miOptions_Click);
            // 
            // tcMain
            // 
            this.tcMain.Controls.Add(this.tpDataset);
            this.tcMain.Controls.Add(this.tpSamples);
            this.tcMain.Controls.Add(this.tpResults);
            this.tcMain.Dock = System.Windows.Forms.DockStyle.Fill;
            this.tcMain.Name = "tcMain";
            this.tcMain.SelectedIndex = 0;
            this.tcMain.TabIndex = 1;
            // 
            // tpDataset
            // 
            this.tpDataset.Controls.Add(this.pgDataset);
            this.tpDataset.Name = "tpDataset";
            this.tpDataset.Text = "Dataset";
            // 
            // pgDataset
            // 
            this.pgDataset.Dock = System.Windows.Forms.DockStyle.Fill;
            this.pgDataset.Name = "pgDataset";
            this.pgDataset.ToolbarVisible = false;
            this.pgDataset.PropertyValueChanged += new System.Windows.Forms.PropertyValueChangedEventHandler(this.pgDataset_PropertyValueChanged);
            // 
            // tpSamples
            // 
            this.tpSamples.Controls.Add(this.dgvSamples);
            this.tpSamples.Name = "tpSamples";
            this.tpSamples.Text = "Samples";
            // 
            // dgvSamples
            // 
            this.dgvSamples.Dock = System.Windows.Forms.DockStyle.Fill;
            this.dgvSamples.Name = "dgvSamples";
            this.dgvSamples.ColumnAdded += new System.Windows.Forms.DataGridViewColumnEventHandler(this.dgvSamples_ColumnAdded);
            this.dgvSamples.CellFormatting += new System.Windows.Forms.DataGridViewCellFormattingEventHandler(this.dgvSamples_CellFormatting);
            this.dgvSamples.CellValueChanged += new System.Windows.Forms.DataGridViewCellEventHandler(this.Grid_CellValueChanged);
            // 
            // tpResults
            // 
            this.tpResults.Controls.Add(this.dgvResults);
            this.tpResults.Name = "tpResults";
            this.tpResults.Text = "Results";
            // 
            // dgvResults
            // 
            this.dgvResults.Dock = System.Windows.Forms.DockStyle.Fill;
            this.dgvResults.Name = "dgvResults";
            this.dgvResults.CellValueChanged += new System.Windows.Forms.DataGridViewCellEventHandler(this.Grid_CellValueChanged);
            // 
            // MainForm
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(900, 600);
            this.Controls.Add(this.tcMain);
            this.Controls.Add(this.msMain);
            this.MainMenuStrip = this.msMain;
            this.Name = "MainForm";
            this.Text = "TalneLor";
            this.Shown += new System.EventHandler(this.MainForm_Shown);
            this.FormClosing += new System.Windows.Forms.FormClosingEventHandler(this.MainForm_FormClosing);
            this.msMain.ResumeLayout(false);
            this.msMain.PerformLayout();
            this.tcMain.ResumeLayout(false);
            this.tpDataset.ResumeLayout(false);
            this.tpSamples.ResumeLayout(false);
            this.tpResults.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.dgvSamples)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.dgvResults)).EndInit();
            this.ResumeLayout(false);
            this.PerformLayout();

        }

        public MainForm(Controller controller)
        {
            InitializeComponent();
            // Mono's DataGridView corrupts a bound list when it adds the new row's item itself, so
            // there the grids offer no new row.
            if (Type.GetType("Mono.Runtime") != null)
            {
                this.dgvSamples.AllowUserToAddRows = false;
                this.dgvResults.AllowUserToAddRows = false;
            }
            _controller = controller;
            // Completions come back through Controller_ProcessCompleted, which rebinds the views
            // and reports errors.
            _controller.ProcessCompleted += this.Controller_ProcessCompleted;
        }

        private void MainForm_Shown(object sender, EventArgs e)
        {
            // Loads a new dataset when the window first appears, calling Run directly so no save
            // question is asked.
            this.Run(new ProcessArgs { ProcessType = ProcessType.Loading, ProcessTypeArgs = new object[] { LoadingType.New } });
        }

        private void miNew_Click(object sender, EventArgs e)
        {
            // Closing comes first and Loading follows as its PostProcessArgs, so the new dataset
            // is loaded only after the current one is closed.
            this.RunAfterSaveQuestion(new ProcessArgs
            {
                ProcessType = ProcessType.Closing,
                PostProcessArgs = new ProcessArgs { ProcessType = ProcessType.Loading, ProcessTypeArgs = new object[] { LoadingType.New } }
            });
        }

        private void miOpen_Click(object sender, EventArgs e)
        {
            using (OpenFileDialog dialog = new OpenFileDialog())
            {
                dialog.Filter = "HazSite EDD files (*.hze)|*.hze";
                if (dialog.ShowDialog(this) == DialogResult.OK)
                {
                    // The file is chosen before the save question, so cancelling the dialog leaves
                    // the open dataset untouched; the path travels as the second Loading argument
                    // after LoadingType.Existing.
                    this.RunAfterSaveQuestion(new ProcessArgs
                    {
                        ProcessType = ProcessType.Closing,
                        PostProcessArgs = new ProcessArgs { ProcessType = ProcessType.Loading, ProcessTypeArgs = new object[] { LoadingType.Existing, dialog.FileName } }
                    });
                }
            }
        }

        private void miSave_Click(object sender, EventArgs e)
        {
            using (SaveFileDialog dialog = new SaveFileDialog())
            {
                dialog.Filter = "HazSite EDD files (*.hze)|*.hze";
                // The dialog opens at the current file's folder and name, so saving again to the
                // same place takes one click.
                dialog.InitialDirectory = Path.GetDirectoryName(this._controller.FileName);
                dialog.FileName = Path.GetFileName(this._controller.FileName);
                if (dialog.ShowDialog(this) == DialogResult.OK)
                {
                    this.Run(new ProcessArgs { ProcessType = ProcessType.Saving, ProcessTypeArgs = new object[] { dialog.FileName } });
                }
            }
        }

        private void miImport_Click(object sender, EventArgs e)
        {
            using (OpenFileDialog dialog = new OpenFileDialog())
            {
                dialog.Title = "Import Result Files";
                dialog.Multiselect = true;
                if (dialog.ShowDialog(this) == DialogResult.OK)
                {
                    // All selected file names become the Importing_EDD arguments, so several
                    // result files are imported in one process.
                    this.Run(new ProcessArgs { ProcessType = ProcessType.Importing_EDD, ProcessTypeArgs = dialog.FileNames });
                }
            }
        }

        private void miExport_Click(object sender, EventArgs e)
        {
            using (SaveFileDialog dialog = new SaveFileDialog())
            {
                dialog.Title = "Export Result File";
                dialog.Filter = "Text files (*.txt)|*.txt|dBASE III files (*.dbf)|*.dbf";
                // The tests expect the dataset and sample files to be written beside this result
                // file with names derived from it.
                dialog.FileName = "HZRESULT01.txt";
                if (dialog.ShowDialog(this) == DialogResult.OK)
                {
                    this.Run(new ProcessArgs { ProcessType = ProcessType.Exporting_EDD, ProcessTypeArgs = new object[] { dialog.FileName } });
                }
            }
        }

        private void miExit_Click(object sender, EventArgs e)
        {
            this.Close();
        }

        private void miOptions_Click(object sender, EventArgs e)
        {
            using (OptionsForm optionsForm = new OptionsForm(this._controller))
            {
                // The options dialog commits and saves its own settings; nothing here changes the
                // open dataset.
                optionsForm.ShowDialog(this);
            }
        }

        /// <summary>
        /// The window closes only once Closing has run; until then closing it runs Exit.
        /// </summary>
        private void MainForm_FormClosing(object sender, FormClosingEventArgs e)
        {
            if (!this._isClosed)
            {
                // Cancelling every close request hands the decision to the save question;
                // Controller_ProcessCompleted sets _isClosed and closes again once Closing has
                // run.
                e.Cancel = true;
                this.RunAfterSaveQuestion(new ProcessArgs { ProcessType = ProcessType.Closing });
            }
        }

        /// <summary>
        /// Asks whether to save a changed dataset first: Yes puts Saving at the head of the chain,
        /// No runs the chain as it is, Cancel runs nothing.
        /// </summary>
        private void RunAfterSaveQuestion(ProcessArgs processArgs)
        {
            // With no dataset, or one with no unsaved changes, the chain runs without asking.
            // Example: New on a changed dataset answered Yes runs Saving, then Closing, then
            // Loading.
            if (this._controller.Edd != null && this._controller.ChangeState == ObjectChangeState.Changed)
            {
                DialogResult answer = MessageBox.Show(this, "Save changes?", this.Text, MessageBoxButtons.YesNoCancel, MessageBoxIcon.Question);
                if (answer == DialogResult.Cancel)
                {
                    return;
                }
                if (answer == DialogResult.Yes)
                {
                    processArgs = new ProcessArgs { ProcessType = ProcessType.Saving, PostProcessArgs = processArgs };
                }
            }
            this.Run(processArgs);
        }

        /// <summary>
        /// The views let go of the dataset while the worker changes it.
        /// </summary>
        private void Run(ProcessArgs processArgs)
        {
            // Unbinding first keeps the property grid and the grids from touching the lists while
            // the process replaces or rewrites them.
            this.pgDataset.SelectedObject = null;
            this.dgvSamples.DataSource = null;
            this.dgvResults.DataSource = null;
            this._controller.Run(processArgs);
        }

        private void Controller_ProcessCompleted(ProcessArgs processArgs)
        {
            Edd edd = this._controller.Edd;
            // Views are rebound only when the controller reports it is not busy and holds a
            // dataset; after a lone Closing, Edd is null and they stay empty.
            if (!this._controller.IsBusy && edd != null)
            {
                this.pgDataset.SelectedObject = edd;
                // Each handler is removed before it is added, so a dataset that survives a
                // process, as after Saving, never gets the same handler twice.
                edd.Samples.AddingNew -= this.Samples_AddingNew;
                edd.Samples.AddingNew += this.Samples_AddingNew;
                edd.Samples.ListChanged -= this.Dataset_ListChanged;
                edd.Samples.ListChanged += this.Dataset_ListChanged;
                edd.Results.ListChanged -= this.Dataset_ListChanged;
                edd.Results.ListChanged += this.Dataset_ListChanged;
                this.dgvSamples.DataSource = edd.Samples;
                this.dgvResults.DataSource = edd.Results;
                this.Text = "TalneLor - " + this._controller.FileName;
            }
            // An error message takes priority, so a failed Closing does not close the window.
            if (processArgs.Error != "")
            {
                MessageBox.Show(this, processArgs.Error, this.Text, MessageBoxButtons.OK, MessageBoxIcon.Warning);
            }
            else if (processArgs.ProcessType == ProcessType.Closing && processArgs.PostProcessArgs == null)
            {
                // Only a Closing with nothing after it is the exit chain; Closing from New or Open
                // carries Loading and keeps the window open. _isClosed is set first so this Close
                // passes through MainForm_FormClosing.
                this._isClosed = true;
                this.Close();
            }
        }

        /// <summary>
        /// A row added in the samples grid starts with the sample defaults.
        /// </summary>
        private void Samples_AddingNew(object sender, AddingNewEventArgs e)
        {
            Sample sample = new Sample();
            this._controller.ApplySampleDefaults(sample);
            e.NewObject = sample;
        }

        /// <summary>
        /// Sample columns show the translated field names and hold input to the field widths.
        /// </summary>
        private void dgvSamples_ColumnAdded(object sender, DataGridViewColumnEventArgs e)
        {
            e.Column.HeaderText = Sample.TranslateFieldName(e.Column.DataPropertyName);
            DataGridViewTextBoxColumn column = e.Column as DataGridViewTextBoxColumn;
            // Only text box columns whose property appears in Sample.FieldLengthMatrix get a
            // limit; other columns accept any length.
            if (column != null && Sample.FieldLengthMatrix.ContainsKey(column.DataPropertyName))
            {
                column.MaxInputLength = Sample.FieldLengthMatrix[column.DataPropertyName];
            }
        }

        /// <summary>
        /// An empty cell that the sample must fill is highlighted.
        /// </summary>
        internal void dgvSamples_CellFormatting(object sender, DataGridViewCellFormattingEventArgs e)
        {
            // Negative indexes belong to header cells, which have no bound sample.
            if (e.RowIndex < 0 || e.ColumnIndex < 0)
            {
                return;
            }
            // The new-row placeholder has no bound Sample, so sample is null there and the cell is
            // left as it is.
            Sample sample = this.dgvSamples.Rows[e.RowIndex].DataBoundItem as Sample;
            string fieldName = this.dgvSamples.Columns[e.ColumnIndex].DataPropertyName;
            bool isRequired;
            // Highlighting needs all of: the field marked required, the sample reporting its
            // dependency for that field as met, and a null or empty shown value; a field absent
            // from FieldRequiredMatrix is never highlighted.
            if (sample != null && Sample.FieldRequiredMatrix.TryGetValue(fieldName, out isRequired) && isRequired
                && sample.IsRequiredDependancyMet(fieldName) && String.IsNullOrEmpty(Convert.ToString(e.Value)))
            {
                e.CellStyle.BackColor = System.Drawing.Color.Khaki;
            }
        }

        private void Grid_CellValueChanged(object sender, DataGridViewCellEventArgs e)
        {
            // Any cell edit in either grid marks the dataset changed, which makes
            // RunAfterSaveQuestion ask before the dataset is dropped.
            this._controller.ChangeState = ObjectChangeState.Changed;
        }

        /// <summary>
        /// A row deleted in a grid changes the dataset.
        /// </summary>
        private void Dataset_ListChanged(object sender, ListChangedEventArgs e)
        {
            // Only deletions count here; edited cells are counted by Grid_CellValueChanged.
            if (e.ListChangedType == ListChangedType.ItemDeleted)
            {
                this._controller.ChangeState = ObjectChangeState.Changed;
            }
        }

        private void pgDataset_PropertyValueChanged(object s, PropertyValueChangedEventArgs e)
        {
            // Edits to dataset properties in the property grid also mark it changed.
            this._controller.ChangeState = ObjectChangeState.Changed;
        }
    }
}
