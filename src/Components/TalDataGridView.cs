/*
 * A DataGridView with a fixed look that shades rows marked as deleted. The constructor registers
 * the grid with the given container, creates its own component container, and then sets the
 * colours, borders and Tahoma 8.25 pt cell styles for column headers, row headers and data cells.
 * While cells are formatted, any data row whose IsDeleted column holds true gets a light pink
 * background. Disposing the grid disposes its private container before the base control.
 */
using System;
using System.ComponentModel;
using System.Windows.Forms;

namespace TalneLor.Components
{
    public class TalDataGridView : DataGridView
    {
        private System.ComponentModel.IContainer components;

        /// <summary>
        /// Registering with the container lets the owner dispose the grid together with its other
        /// components; the container must not be null.
        /// </summary>
        public TalDataGridView(System.ComponentModel.IContainer container)
        {
            container.Add(this);
            InitializeComponent();

            this.BackgroundColor = System.Drawing.Color.WhiteSmoke;
            this.ColumnHeadersBorderStyle = System.Windows.Forms.DataGridViewHeaderBorderStyle.Single;
            this.GridColor = System.Drawing.Color.FromArgb(184, 202, 220);
            this.RowHeadersBorderStyle = System.Windows.Forms.DataGridViewHeaderBorderStyle.Single;
            // Row headers are kept narrow, at 25 pixels.
            this.RowHeadersWidth = 25;
            // Three separate styles are built: column headers and row headers share light blue
            // backgrounds and orange selection with wrapping text, while data cells use the window
            // colour and blue selection with white text, without wrapping.
            System.Windows.Forms.DataGridViewCellStyle dataGridViewCellStyle1 = new System.Windows.Forms.DataGridViewCellStyle();
            System.Windows.Forms.DataGridViewCellStyle dataGridViewCellStyle2 = new System.Windows.Forms.DataGridViewCellStyle();
            System.Windows.Forms.DataGridViewCellStyle dataGridViewCellStyle3 = new System.Windows.Forms.DataGridViewCellStyle();
            dataGridViewCellStyle1.Alignment = System.Windows.Forms.DataGridViewContentAlignment.MiddleLeft;
            dataGridViewCellStyle1.BackColor = System.Drawing.Color.FromArgb(228, 236, 247);
            // Each style gets its own Font object in point units with character set 0.
            dataGridViewCellStyle1.Font = new System.Drawing.Font("Tahoma", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            dataGridViewCellStyle1.ForeColor = System.Drawing.SystemColors.WindowText;
            dataGridViewCellStyle1.SelectionBackColor = System.Drawing.Color.FromArgb(255, 213, 141);
            dataGridViewCellStyle1.SelectionForeColor = System.Drawing.Color.Black;
            dataGridViewCellStyle1.WrapMode = System.Windows.Forms.DataGridViewTriState.True;
            this.ColumnHeadersDefaultCellStyle = dataGridViewCellStyle1;
            dataGridViewCellStyle2.Alignment = System.Windows.Forms.DataGridViewContentAlignment.MiddleLeft;
            dataGridViewCellStyle2.BackColor = System.Drawing.SystemColors.Window;
            dataGridViewCellStyle2.Font = new System.Drawing.Font("Tahoma", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            dataGridViewCellStyle2.ForeColor = System.Drawing.SystemColors.ControlText;
            dataGridViewCellStyle2.SelectionBackColor = System.Drawing.Color.FromArgb(51, 152, 255);
            dataGridViewCellStyle2.SelectionForeColor = System.Drawing.Color.White;
            dataGridViewCellStyle2.WrapMode = System.Windows.Forms.DataGridViewTriState.False;
            this.DefaultCellStyle = dataGridViewCellStyle2;
            dataGridViewCellStyle3.Alignment = System.Windows.Forms.DataGridViewContentAlignment.MiddleLeft;
            dataGridViewCellStyle3.BackColor = System.Drawing.Color.FromArgb(228, 236, 247);
            dataGridViewCellStyle3.Font = new System.Drawing.Font("Tahoma", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            dataGridViewCellStyle3.ForeColor = System.Drawing.SystemColors.WindowText;
            dataGridViewCellStyle3.SelectionBackColor = System.Drawing.Color.FromArgb(255, 213, 141);
            dataGridViewCellStyle3.SelectionForeColor = System.Drawing.Color.Black;
            dataGridViewCellStyle3.WrapMode = System.Windows.Forms.DataGridViewTriState.True;
            this.RowHeadersDefaultCellStyle = dataGridViewCellStyle3;
        }

        protected override void OnCellFormatting(System.Windows.Forms.DataGridViewCellFormattingEventArgs e)
        {
            // Highlighting only happens for data rows when the bound data exposes an IsDeleted
            // column. Header cells (row -1) and other grids are formatted as usual.
            if (e.RowIndex >= 0 && this.Columns.Contains("IsDeleted"))
            {
                // Convert.ToBoolean accepts a bool or a string such as True; a null value counts
                // as false and leaves the row unshaded.
                if (Convert.ToBoolean(this["IsDeleted", e.RowIndex].Value))
                {
                    // Only the background changes; the text colour and the selection colours still
                    // come from the default style.
                    e.CellStyle.BackColor = System.Drawing.Color.LightPink;
                }
            }
            // The base call comes after the colour is set, so CellFormatting handlers attached to
            // the grid run last and can still replace it.
            base.OnCellFormatting(e);
        }

        /// <summary>
        /// Disposes the container made in InitializeComponent only on an explicit dispose, then
        /// lets the base control release its own resources.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing)
            {
                if (components != null) { components.Dispose(); }
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// Creates the private container that Dispose releases; the constructor calls it before any
        /// styling.
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
        }
    }
}
