/*
 * A WinForms options panel for editing default project and sample values kept in the application's
 * Settings. The constructor builds the controls and binds the five drop-downs to lists from
 * Constants. It then loads the saved text values and selections, falling back to each list's first
 * entry when a saved choice is not in its list. CommitChanges writes the trimmed text and the
 * selected items back into Settings.Default; nothing here calls Save, so persisting the values is
 * left to whoever invokes it.
 */
using System;
using System.Windows.Forms;
using TalneLor.Interfaces;
using TalneLor.Properties;

namespace TalneLor.Controls
{
    public class DefaultValuesOptions : UserControl, IOptionControl
    {
        private System.ComponentModel.IContainer components = null;

        private GroupBox gbProject;
        private Label lblConsultant;
        private TextBox tbConsultant;
        private Label lblTransmit;
        private Label lblStatus;
        private Label lblPhase;
        private TextBox tbTransmit;
        private GroupBox gbSample;
        private Label lblSampleMethod;
        private TextBox tbMethod;
        private Label lblSampleType;
        private Label lblAocId;
        private Label lblDuplicateSample;
        private TextBox tbAocId;
        private Label lblMatrix;
        private ComboBox cbxProjectStatus;
        private ComboBox cbxSampleMatrix;
        private ComboBox cbxSampleType;
        private ComboBox cbxSampleDuplicate;
        private TextBox tbContactnam;
        private Label lblContactnam;
        private TextBox tbcontacttel;
        private Label lblContacttel;
        private TextBox tbContactEm;
        private Label lblContactemail;
        private TextBox tbContacttext;
        private Label lblContacttext;
        private ComboBox cbxProjectPhase;
        private Controller _controller;

        /// <summary>
        /// Controls placed in Controls or inside the group boxes are disposed by base.Dispose;
        /// components is only disposed if something assigns it.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// MaxLength values cap what can be stored, for example one character for Transmit and 16
        /// for AOC ID. The DropDownList style stops free typing, so a drop-down can only show items
        /// from its bound list.
        /// </summary>
        private void InitializeComponent()
        {
            this.gbProject = new System.Windows.Forms.GroupBox();
            this.cbxProjectPhase = new System.Windows.Forms.ComboBox();
            this.tbContactEm = new System.Windows.Forms.TextBox();
            this.lblContactemail = new System.Windows.Forms.Label();
            this.tbContacttext = new System.Windows.Forms.TextBox();
            this.lblContacttext = new System.Windows.Forms.Label();
            this.tbcontacttel = new System.Windows.Forms.TextBox();
            this.lblContacttel = new System.Windows.Forms.Label();
            this.tbContactnam = new System.Windows.Forms.TextBox();
            this.lblContactnam = new System.Windows.Forms.Label();
            this.cbxProjectStatus = new System.Windows.Forms.ComboBox();
            this.lblTransmit = new System.Windows.Forms.Label();
            this.lblStatus = new System.Windows.Forms.Label();
            this.lblPhase = new System.Windows.Forms.Label();
            this.tbTransmit = new System.Windows.Forms.TextBox();
            this.lblConsultant = new System.Windows.Forms.Label();
            this.tbConsultant = new System.Windows.Forms.TextBox();
            this.gbSample = new System.Windows.Forms.GroupBox();
            this.cbxSampleDuplicate = new System.Windows.Forms.ComboBox();
            this.cbxSampleType = new System.Windows.Forms.ComboBox();
            this.cbxSampleMatrix = new System.Windows.Forms.ComboBox();
            this.lblSampleMethod = new System.Windows.Forms.Label();
            this.tbMethod = new System.Windows.Forms.TextBox();
            this.lblSampleType = new System.Windows.Forms.Label();
            this.lblAocId = new System.Windows.Forms.Label();
            this.lblDuplicateSample = new System.Windows.Forms.Label();
            this.tbAocId = new System.Windows.Forms.TextBox();
            this.lblMatrix = new System.Windows.Forms.Label();
            this.gbProject.SuspendLayout();
            this.gbSample.SuspendLayout();
            this.SuspendLayout();
            // 
            // gbProject
            // 
            this.gbProject.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right));
            this.gbProject.Controls.Add(this.cbxProjectPhase);
            this.gbProject.Controls.Add(this.tbContactEm);
            this.gbProject.Controls.Add(this.lblContactemail);
            this.gbProject.Controls.Add(this.tbContacttext);
            this.gbProject.Controls.Add(this.lblContacttext);
            this.gbProject.Controls.Add(this.tbcontacttel);
            this.gbProject.Controls.Add(this.lblContacttel);
            this.gbProject.Controls.Add(this.tbContactnam);
            this.gbProject.Controls.Add(this.lblContactnam);
            this.gbProject.Controls.Add(this.cbxProjectStatus);
            this.gbProject.Controls.Add(this.lblTransmit);
            this.gbProject.Controls.Add(this.lblStatus);
            this.gbProject.Controls.Add(this.lblPhase);
            this.gbProject.Controls.Add(this.tbTransmit);
            this.gbProject.Controls.Add(this.lblConsultant);
            this.gbProject.Controls.Add(this.tbConsultant);
            this.gbProject.Location = new System.Drawing.Point(6, 3);
            this.gbProject.Name = "gbProject";
            this.gbProject.Size = new System.Drawing.Size(492, 200);
            this.gbProject.TabIndex = 3;
            this.gbProject.TabStop = false;
            this.gbProject.Text = "Project Defaults";
            // 
            // cbxProjectPhase
            // 
            this.cbxProjectPhase.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.cbxProjectPhase.FormattingEnabled = true;
            this.cbxProjectPhase.Location = new System.Drawing.Point(72, 44);
            this.cbxProjectPhase.Name = "cbxProjectPhase";
            this.cbxProjectPhase.Size = new System.Drawing.Size(137, 21);
            this.cbxProjectPhase.TabIndex = 1;
            // 
            // tbContactEm
            // 
            this.tbContactEm.Location = new System.Drawing.Point(72, 173);
            this.tbContactEm.MaxLength = 254;
            this.tbContactEm.Name = "tbContactEm";
            this.tbContactEm.Size = new System.Drawing.Size(332, 20);
            this.tbContactEm.TabIndex = 7;
            this.tbContactEm.Tag = "Contact Email";
            // 
            // lblContactemail
            // 
            this.lblContactemail.AutoSize = true;
            this.lblContactemail.Location = new System.Drawing.Point(6, 177);
            this.lblContactemail.Name = "lblContactemail";
            this.lblContactemail.Size = new System.Drawing.Size(57, 13);
            this.lblContactemail.TabIndex = 14;
            this.lblContactemail.Text = "ContEmail:";
            // 
            // tbContacttext
            // 
            this.tbContacttext.Location = new System.Drawing.Point(72, 148);
            this.tbContacttext.MaxLength = 10;
            this.tbContacttext.Name = "tbContacttext";
            this.tbContacttext.Size = new System.Drawing.Size(332, 20);
            this.tbContacttext.TabIndex = 6;
            this.tbContacttext.Tag = "Contact Telephone Extention Number";
            // 
            // lblContacttext
            // 
            this.lblContacttext.AutoSize = true;
            this.lblContacttext.Location = new System.Drawing.Point(6, 152);
            this.lblContacttext.Name = "lblContacttext";
            this.lblContacttext.Size = new System.Drawing.Size(47, 13);
            this.lblContacttext.TabIndex = 12;
            this.lblContacttext.Text = "ContExt:";
            // 
            // tbcontacttel
            // 
            this.tbcontacttel.Location = new System.Drawing.Point(72, 123);
            this.tbcontacttel.MaxLength = 10;
            this.tbcontacttel.Name = "tbcontacttel";
            this.tbcontacttel.Size = new System.Drawing.Size(120, 20);
            this.tbcontacttel.TabIndex = 5;
            this.tbcontacttel.Tag = "Contact Telephone Number";
            // 
            // lblContacttel
            // 
            this.lblContacttel.AutoSize = true;
            this.lblContacttel.Location = new System.Drawing.Point(6, 127);
            this.lblContacttel.Name = "lblContacttel";
            this.lblContacttel.Size = new System.Drawing.Size(47, 13);
            this.lblContacttel.TabIndex = 10;
            this.lblContacttel.Text = "ContTel:";
            // 
            // tbContactnam
            // 
            this.tbContactnam.Location = new System.Drawing.Point(72, 97);
            this.tbContactnam.MaxLength = 60;
            this.tbContactnam.Name = "tbContactnam";
            this.tbContactnam.Size = new System.Drawing.Size(334, 20);
            this.tbContactnam.TabIndex = 4;
            this.tbContactnam.Tag = "Contact Name";
            // 
            // lblContactnam
            // 
            this.lblContactnam.AutoSize = true;
            this.lblContactnam.Location = new System.Drawing.Point(6, 101);
            this.lblContactnam.Name = "lblContactnam";
            this.lblContactnam.Size = new System.Drawing.Size(60, 13);
            this.lblContactnam.TabIndex = 8;
            this.lblContactnam.Text = "ContName:";
            // 
            // cbxProjectStatus
            // 
            this.cbxProjectStatus.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.cbxProjectStatus.FormattingEnabled = true;
            this.cbxProjectStatus.Location = new System.Drawing.Point(269, 45);
            this.cbxProjectStatus.Name = "cbxProjectStatus";
            this.cbxProjectStatus.Size = new System.Drawing.Size(137, 21);
            this.cbxProjectStatus.TabIndex = 2;
            // 
            // lblTransmit
            // 
            this.lblTransmit.AutoSize = true;
            this.lblTransmit.Location = new System.Drawing.Point(6, 74);
            this.lblTransmit.Name = "lblTransmit";
            this.lblTransmit.Size = new System.Drawing.Size(50, 13);
            this.lblTransmit.TabIndex = 7;
            this.lblTransmit.Text = "Transmit:";
            // 
            // lblStatus
            // 
            this.lblStatus.AutoSize = true;
            this.lblStatus.Location = new System.Drawing.Point(223, 48);
            this.lblStatus.Name = "lblStatus";
            this.lblStatus.Size = new System.Drawing.Size(40, 13);
            this.lblStatus.TabIndex = 6;
            this.lblStatus.Text = "Status:";
            // 
            // lblPhase
            // 
            this.lblPhase.AutoSize = true;
            this.lblPhase.Location = new System.Drawing.Point(6, 48);
            this.lblPhase.Name = "lblPhase";
            this.lblPhase.Size = new System.Drawing.Size(40, 13);
            this.lblPhase.TabIndex = 5;
            this.lblPhase.Text = "Phase:";
            // 
            // tbTransmit
            // 
            this.tbTransmit.Location = new System.Drawing.Point(72, 71);
            this.tbTransmit.MaxLength = 1;
            this.tbTransmit.Name = "tbTransmit";
            this.tbTransmit.Size = new System.Drawing.Size(122, 20);
            this.tbTransmit.TabIndex = 3;
            // 
            // lblConsultant
            // 
            this.lblConsultant.AutoSize = true;
            this.lblConsultant.Location = new System.Drawing.Point(6, 22);
            this.lblConsultant.Name = "lblConsultant";
            this.lblConsultant.Size = new System.Drawing.Size(60, 13);
            this.lblConsultant.TabIndex = 1;
            this.lblConsultant.Text = "Consultant:";
            // 
            // tbConsultant
            // 
            this.tbConsultant.Location = new System.Drawing.Point(72, 19);
            this.tbConsultant.MaxLength = 40;
            this.tbConsultant.Name = "tbConsultant";
            this.tbConsultant.Size = new System.Drawing.Size(334, 20);
            this.tbConsultant.TabIndex = 0;
            // 
            // gbSample
            // 
            this.gbSample.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right));
            this.gbSample.Controls.Add(this.cbxSampleDuplicate);
            this.gbSample.Controls.Add(this.cbxSampleType);
            this.gbSample.Controls.Add(this.cbxSampleMatrix);
            this.gbSample.Controls.Add(this.lblSampleMethod);
            this.gbSample.Controls.Add(this.tbMethod);
            this.gbSample.Controls.Add(this.lblSampleType);
            this.gbSample.Controls.Add(this.lblAocId);
            this.gbSample.Controls.Add(this.lblDuplicateSample);
            this.gbSample.Controls.Add(this.tbAocId);
            this.gbSample.Controls.Add(this.lblMatrix);
            this.gbSample.Location = new System.Drawing.Point(3, 209);
            this.gbSample.Name = "gbSample";
            this.gbSample.Size = new System.Drawing.Size(492, 156);
            this.gbSample.TabIndex = 4;
            this.gbSample.TabStop = false;
            this.gbSample.Text = "Sample Defaults";
            // 
            // cbxSampleDuplicate
            // 
            this.cbxSampleDuplicate.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.cbxSampleDuplicate.FormattingEnabled = true;
            this.cbxSampleDuplicate.Location = new System.Drawing.Point(72, 46);
            this.cbxSampleDuplicate.Name = "cbxSampleDuplicate";
            this.cbxSampleDuplicate.Size = new System.Drawing.Size(177, 21);
            this.cbxSampleDuplicate.TabIndex = 10;
            // 
            // cbxSampleType
            // 
            this.cbxSampleType.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.cbxSampleType.FormattingEnabled = true;
            this.cbxSampleType.Location = new System.Drawing.Point(72, 98);
            this.cbxSampleType.Name = "cbxSampleType";
            this.cbxSampleType.Size = new System.Drawing.Size(177, 21);
            this.cbxSampleType.TabIndex = 3;
            // 
            // cbxSampleMatrix
            // 
            this.cbxSampleMatrix.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.cbxSampleMatrix.FormattingEnabled = true;
            this.cbxSampleMatrix.Location = new System.Drawing.Point(72, 19);
            this.cbxSampleMatrix.Name = "cbxSampleMatrix";
            this.cbxSampleMatrix.Size = new System.Drawing.Size(177, 21);
            this.cbxSampleMatrix.TabIndex = 0;
            // 
            // lblSampleMethod
            // 
            this.lblSampleMethod.AutoSize = true;
            this.lblSampleMethod.Location = new System.Drawing.Point(6, 127);
            this.lblSampleMethod.Name = "lblSampleMethod";
            this.lblSampleMethod.Size = new System.Drawing.Size(46, 13);
            this.lblSampleMethod.TabIndex = 9;
            this.lblSampleMethod.Text = "Method:";
            // 
            // tbMethod
            // 
            this.tbMethod.Location = new System.Drawing.Point(72, 124);
            this.tbMethod.MaxLength = 15;
            this.tbMethod.Name = "tbMethod";
            this.tbMethod.Size = new System.Drawing.Size(177, 20);
            this.tbMethod.TabIndex = 4;
            // 
            // lblSampleType
            // 
            this.lblSampleType.AutoSize = true;
            this.lblSampleType.Location = new System.Drawing.Point(6, 101);
            this.lblSampleType.Name = "lblSampleType";
            this.lblSampleType.Size = new System.Drawing.Size(34, 13);
            this.lblSampleType.TabIndex = 7;
            this.lblSampleType.Text = "Type:";
            // 
            // lblAocId
            // 
            this.lblAocId.AutoSize = true;
            this.lblAocId.Location = new System.Drawing.Point(6, 75);
            this.lblAocId.Name = "lblAocId";
            this.lblAocId.Size = new System.Drawing.Size(46, 13);
            this.lblAocId.TabIndex = 6;
            this.lblAocId.Text = "AOC ID:";
            // 
            // lblDuplicateSample
            // 
            this.lblDuplicateSample.AutoSize = true;
            this.lblDuplicateSample.Location = new System.Drawing.Point(6, 49);
            this.lblDuplicateSample.Name = "lblDuplicateSample";
            this.lblDuplicateSample.Size = new System.Drawing.Size(55, 13);
            this.lblDuplicateSample.TabIndex = 5;
            this.lblDuplicateSample.Text = "Duplicate:";
            // 
            // tbAocId
            // 
            this.tbAocId.Location = new System.Drawing.Point(72, 72);
            this.tbAocId.MaxLength = 16;
            this.tbAocId.Name = "tbAocId";
            this.tbAocId.Size = new System.Drawing.Size(177, 20);
            this.tbAocId.TabIndex = 2;
            // 
            // lblMatrix
            // 
            this.lblMatrix.AutoSize = true;
            this.lblMatrix.Location = new System.Drawing.Point(6, 22);
            this.lblMatrix.Name = "lblMatrix";
            this.lblMatrix.Size = new System.Drawing.Size(38, 13);
            this.lblMatrix.TabIndex = 1;
            this.lblMatrix.Text = "Matrix:";
            // 
            // DefaultValuesOptions
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.gbSample);
            this.Controls.Add(this.gbProject);
            this.Name = "DefaultValuesOptions";
            this.Size = new System.Drawing.Size(498, 374);
            this.gbProject.ResumeLayout(false);
            this.gbProject.PerformLayout();
            this.gbSample.ResumeLayout(false);
            this.gbSample.PerformLayout();
            this.ResumeLayout(false);

        }

        public DefaultValuesOptions(Controller controller)
        {
            // Must run first: every control field is null until it is created here.
            InitializeComponent();
            _controller = controller;

            // The lists are bound before any selection is made, because SelectedItem can only pick
            // an item that is already in the bound list.
            cbxProjectStatus.DataSource = Constants.ListProjectStatus;
            cbxProjectPhase.DataSource = Constants.ListProjectPhase;
            cbxSampleMatrix.DataSource = Constants.ListSampleMatrix;
            cbxSampleType.DataSource = Constants.ListSampleType;
            cbxSampleDuplicate.DataSource = Constants.ListSampleDuplicate;

            // Text boxes take the saved strings as they are; MaxLength limits typing, not text set
            // in code.
            tbConsultant.Text = Settings.Default.OptionProjectConsultant;
            tbTransmit.Text = Settings.Default.OptionProjectTransmit;
            tbAocId.Text = Settings.Default.OptionSampleAocId;
            tbMethod.Text = Settings.Default.OptionSampleMethod;
            tbContactnam.Text = Settings.Default.OptionContactName;
            tbcontacttel.Text = Settings.Default.OptionContactTel;
            tbContacttext.Text = Settings.Default.OptionContactExt;
            tbContactEm.Text = Settings.Default.OptionContactEm;

            // A saved phase that is absent from the list, such as an empty or outdated value,
            // falls back to entry 0. Each list therefore needs at least one entry for this lookup
            // and the ones below.
            if (Constants.ListProjectPhase.Contains(Settings.Default.OptionProjectPhase))
            {
                cbxProjectPhase.SelectedItem = Settings.Default.OptionProjectPhase;
            }
            else
            {
                cbxProjectPhase.SelectedItem = Constants.ListProjectPhase[0];
            }
            if (Constants.ListProjectStatus.Contains(Settings.Default.OptionProjectStatus))
            {
                cbxProjectStatus.SelectedItem = Settings.Default.OptionProjectStatus;
            }
            else
            {
                cbxProjectStatus.SelectedItem = Constants.ListProjectStatus[0];
            }

            if (Constants.ListSampleMatrix.Contains(Settings.Default.OptionSampleMatrix))
            {
                cbxSampleMatrix.SelectedItem = Settings.Default.OptionSampleMatrix;
            }
            else
            {
                cbxSampleMatrix.SelectedItem = Constants.ListSampleMatrix[0];
            }
            if (Constants.ListSampleDuplicate.Contains(Settings.Default.OptionSampleDuplicate))
            {
                cbxSampleDuplicate.SelectedItem = Settings.Default.OptionSampleDuplicate;
            }
            else
            {
                cbxSampleDuplicate.SelectedItem = Constants.ListSampleDuplicate[0];
            }
            if (Constants.ListSampleType.Contains(Settings.Default.OptionSampleType))
            {
                cbxSampleType.SelectedItem = Settings.Default.OptionSampleType;
            }
            else
            {
                cbxSampleType.SelectedItem = Constants.ListSampleType[0];
            }
        }

        /// <summary>
        /// Text is trimmed before storing, so "  Smith " is saved as "Smith".
        /// </summary>
        public void CommitChanges()
        {
            Settings.Default.OptionProjectConsultant = tbConsultant.Text.Trim();
            Settings.Default.OptionProjectTransmit = tbTransmit.Text.Trim();
            Settings.Default.OptionSampleAocId = tbAocId.Text.Trim();
            Settings.Default.OptionSampleMethod = tbMethod.Text.Trim();
            Settings.Default.OptionContactName = tbContactnam.Text.Trim();
            Settings.Default.OptionContactTel = tbcontacttel.Text.Trim();
            Settings.Default.OptionContactExt = tbContacttext.Text.Trim();
            Settings.Default.OptionContactEm = tbContactEm.Text.Trim();

            // SelectedItem is converted with ToString. It is not null here because the constructor
            // always selects an entry and DropDownList blocks clearing it, as long as the bound
            // lists are non-empty.
            Settings.Default.OptionProjectStatus = cbxProjectStatus.SelectedItem.ToString();
            Settings.Default.OptionProjectPhase = cbxProjectPhase.SelectedItem.ToString();
            Settings.Default.OptionSampleMatrix = cbxSampleMatrix.SelectedItem.ToString();
            Settings.Default.OptionSampleDuplicate = cbxSampleDuplicate.SelectedItem.ToString();
            Settings.Default.OptionSampleType = cbxSampleType.SelectedItem.ToString();
        }
    }
}
