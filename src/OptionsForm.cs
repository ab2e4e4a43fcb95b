/*
 * Shows the option controls for the shared Controller; OK asks every top-level control that
 * implements IOptionControl to commit its edits, then saves the settings once and closes with OK,
 * while Cancel closes through CancelButton without committing.
 */
using System;
using System.Windows.Forms;
using TalneLor.Interfaces;
using TalneLor.Properties;

namespace TalneLor
{
    /// <summary>
    /// The options dialog. OK applies the edits of every option control it holds and saves the
    /// settings; Cancel leaves them as they were.
    /// </summary>
    public class OptionsForm : Form
    {
        private System.ComponentModel.IContainer components = null;

        private TalneLor.Controls.DefaultValuesOptions dvoDefaultValues;
        private Button btnOk;
        private Button btnCancel;
        private Controller _controller;

        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        private void InitializeComponent()
        {
            this.dvoDefaultValues = new TalneLor.Controls.DefaultValuesOptions(this._controller);
            this.btnOk = new System.Windows.Forms.Button();
            this.btnCancel = new System.Windows.Forms.Button();
            this.SuspendLayout();
            // 
            // dvoDefaultValues
            // 
            this.dvoDefaultValues.Location = new System.Drawing.Point(6, 6);
            this.dvoDefaultValues.Name = "dvoDefaultValues";
            this.dvoDefaultValues.Size = new System.Drawing.Size(498, 410);
            this.dvoDefaultValues.TabIndex = 0;
            // 
            // btnOk
            // 
            this.btnOk.Location = new System.Drawing.Point(348, 422);
            this.btnOk.Name = "btnOk";
            this.btnOk.Size = new System.Drawing.Size(75, 23);
            this.btnOk.TabIndex = 1;
            this.btnOk.Text = "OK";
            this.btnOk.Click += new System.EventHandler(this.btnOk_Click);
            // 
            // btnCancel
            // 
            this.btnCancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            this.btnCancel.Location = new System.Drawing.Point(429, 422);
            this.btnCancel.Name = "btnCancel";
            this.btnCancel.Size = new System.Drawing.Size(75, 23);
            this.btnCancel.TabIndex = 2;
            this.btnCancel.Text = "Cancel";
            // 
            // OptionsForm
            // 
            this.AcceptButton = this.btnOk;
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.CancelButton = this.btnCancel;
            this.ClientSize = new System.Drawing.Size(510, 451);
            this.Controls.Add(this.dvoDefaultValues);
            this.Controls.Add(this.btnOk);
            this.Controls.Add(this.btnCancel);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "OptionsForm";
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
            this.Text = "Options";
            this.ResumeLayout(false);

        }

        public OptionsForm(Controller controller)
        {
            // The controller must be set before InitializeComponent, which passes it to
            // DefaultValuesOptions.
            _controller = controller;
            InitializeComponent();
        }

        private void btnOk_Click(object sender, EventArgs e)
        {
            // Only controls placed directly on the form are visited; an option control nested
            // inside a container would not be committed.
            foreach (Control control in this.Controls)
            {
                IOptionControl optionControl = control as IOptionControl;
                if (optionControl != null)
                {
                    optionControl.CommitChanges();
                }
            }
            Settings.Default.Save();
            this.DialogResult = DialogResult.OK;
        }
    }
}
