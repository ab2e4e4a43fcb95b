/*
 * Drives the application's windows in process to check what the user sees and what gets saved. The
 * tests cover the options dialog fields, the samples grid's headers, sorting, new-row defaults and
 * empty-cell highlighting, closing the main window, and the pink shading of deleted rows.
 * ShowMainForm installs a Windows Forms synchronization context, shows the window and pumps
 * messages through PumpUntil until the controller has finished and bound a new dataset; the tests
 * then work on controller.Edd and read the grid. Cell colors are read by raising the formatting
 * event by hand with a fresh cell style and looking at the color the handler set.
 */
using System;
using System.ComponentModel;
using System.Data;
using System.Drawing;
using System.Linq;
using System.Threading;
using System.Windows.Forms;
using TalneLor.Classes;
using TalneLor.Components;
using TalneLor.Properties;
using Xunit;

namespace TalneLor.Tests
{
    public class FormTests
    {
        /// <summary>
        /// Exposes the protected OnCellFormatting, so a test can see the color any TalDataGridView
        /// gives a row without painting it.
        /// </summary>
        private class FormattingGrid : TalDataGridView
        {
            public FormattingGrid() : base(new Container())
            {
            }

            public Color BackColorOfRow(int rowIndex)
            {
                // Formats column 0 of the row with a fresh style, so any color in the result was
                // set by the grid's own formatting.
                DataGridViewCellFormattingEventArgs e = new DataGridViewCellFormattingEventArgs(0, rowIndex, "x", typeof(string), new DataGridViewCellStyle());
                this.OnCellFormatting(e);
                return e.CellStyle.BackColor;
            }
        }

        private static T Find<T>(Control parent, string name) where T : Control
        {
            // Searches nested controls as well; Single throws when the name matches no control or
            // more than one.
            return (T)parent.Controls.Find(name, true).Single();
        }

        /// <summary>
        /// Pumps the window's messages until the condition holds.
        /// </summary>
        private static void PumpUntil(Func<bool> condition)
        {
            // A 30-second deadline turns a window that never reaches the condition into a failed
            // assertion rather than a hung test.
            DateTime end = DateTime.Now.AddSeconds(30);
            while (!condition())
            {
                Assert.True(DateTime.Now < end, "The window did not get there.");
                // Runs queued window messages so that work posted back to this thread can go on;
                // the short sleep keeps the loop from spinning.
                Application.DoEvents();
                Thread.Sleep(10);
            }
        }

        /// <summary>
        /// The main window shown on the samples tab, once its first new dataset is bound.
        /// </summary>
        private static MainForm ShowMainForm(Controller controller)
        {
            // With this context in place, callbacks posted to the UI thread go through this
            // thread's message queue, which only PumpUntil drains here.
            SynchronizationContext.SetSynchronizationContext(new WindowsFormsSynchronizationContext());
            MainForm form = new MainForm(controller);
            form.Show();
            // Index 1 selects the samples tab.
            Find<TabControl>(form, "tcMain").SelectedIndex = 1;
            DataGridView grid = Find<DataGridView>(form, "dgvSamples");
            // Waits until the controller has stopped working, holds a dataset, and the grid is
            // bound to that dataset's samples.
            PumpUntil(() => !controller.IsBusy && controller.Edd != null && grid.DataSource == controller.Edd.Samples);
            return form;
        }

        [Fact]
        public void OptionsOkStoresWhatWasTypedAndChosenAndCancelDoesNot()
        {
            using (new TestFiles())
            {
                using (OptionsForm form = new OptionsForm(new Controller()))
                {
                    form.Show();
                    // The spaces around the text check that OK stores the consultant trimmed.
                    Find<TextBox>(form, "tbConsultant").Text = "  Acme Env ";
                    Find<ComboBox>(form, "cbxSampleType").SelectedItem = "SUBSLAB";
                    Find<Button>(form, "btnOk").PerformClick();

                    Assert.Equal(DialogResult.OK, form.DialogResult);
                    Assert.Equal("Acme Env", Settings.Default.OptionProjectConsultant);
                    Assert.Equal("SUBSLAB", Settings.Default.OptionSampleType);
                }
                using (OptionsForm form = new OptionsForm(new Controller()))
                {
                    form.Show();
                    // A new dialog reads the stored setting back, so the first dialog's choice
                    // shows as selected.
                    Assert.Equal("SUBSLAB", Find<ComboBox>(form, "cbxSampleType").SelectedItem);
                    Find<TextBox>(form, "tbConsultant").Text = "Other";
                    Find<Button>(form, "btnCancel").PerformClick();

                    // Cancel leaves the setting as the first dialog stored it, not "Other".
                    Assert.Equal("Acme Env", Settings.Default.OptionProjectConsultant);
                }
            }
        }

        [Fact]
        public void SamplesTabShowsTranslatedHeadersSortsAndStartsNewRowsFromTheDefaults()
        {
            using (new TestFiles())
            {
                // This is set before the controller is made, so new samples take this matrix as
                // their default.
                Settings.Default.OptionSampleMatrix = "SOIL";
                Controller controller = new Controller();
                using (MainForm form = ShowMainForm(controller))
                {
                    DataGridView grid = Find<DataGridView>(form, "dgvSamples");
                    controller.Edd.Samples.Add(new Sample { SampleNumber = "S-1" });
                    controller.Edd.Samples.Add(new Sample { SampleNumber = "S-2" });

                    Assert.Equal("Depth GW After Purging", grid.Columns["DepToGwPos"].HeaderText);
                    // The header text comes from a translation of the property name, and input in
                    // this column is capped at 7 characters.
                    Assert.Equal(7, ((DataGridViewTextBoxColumn)grid.Columns["DepToGwPos"]).MaxInputLength);
                    grid.Sort(grid.Columns["SampleNumber"], ListSortDirection.Descending);
                    // Sorting through the grid reorders the bound list itself, not only the rows
                    // shown.
                    Assert.Equal(new[] { "S-2", "S-1" }, controller.Edd.Samples.Select(s => s.SampleNumber).ToArray());
                    Assert.Equal("S-2", grid.Rows[0].Cells["SampleNumber"].Value);

                    // The grid asks the list for a new row's item, as it does when a row is added.
                    Sample added = (Sample)((IBindingList)controller.Edd.Samples).AddNew();
                    Assert.Equal("SOIL", added.Matrix);
                    // Creating a new row's item leaves the dataset unchanged, while removing it
                    // counts as a change.
                    Assert.Equal(ObjectChangeState.Unchanged, controller.ChangeState);
                    controller.Edd.Samples.Remove(added);
                    Assert.Equal(ObjectChangeState.Changed, controller.ChangeState);
                }
            }
        }

        [Fact]
        public void OnlyEmptyCellsThatTheSampleMustFillAreHighlighted()
        {
            using (new TestFiles())
            {
                Controller controller = new Controller();
                using (MainForm form = ShowMainForm(controller))
                {
                    DataGridView grid = Find<DataGridView>(form, "dgvSamples");
                    // Row 0 has a depth but no location, row 1 is a trip blank with nothing
                    // filled, and row 2 has state plane coordinates but no depth.
                    controller.Edd.Samples.Add(new Sample { SampleType = "MONITOR WELL", DepthTop = "3" });
                    controller.Edd.Samples.Add(new Sample { SampleType = "BLANK - TRIP" });
                    controller.Edd.Samples.Add(new Sample { SampleType = "MONITOR WELL", StatePlaneX = "1", StatePlaneY = "2" });
                    Func<int, string, Color> backColor = (row, field) =>
                    {
                        DataGridViewCellFormattingEventArgs e = new DataGridViewCellFormattingEventArgs(grid.Columns[field].Index, row, grid.Rows[row].Cells[field].Value, typeof(string), new DataGridViewCellStyle());
                        // Calls the form's handler directly with the cell's current value, as the
                        // grid does when it draws the cell.
                        form.dgvSamples_CellFormatting(grid, e);
                        return e.CellStyle.BackColor;
                    };

                    // Latitude and state plane cells are both highlighted while the row gives its
                    // location neither way.
                    Assert.Equal(Color.Khaki, backColor(0, "LatitudeDegree"));
                    Assert.Equal(Color.Khaki, backColor(0, "StatePlaneX"));
                    // Filled, not required, a blank's location, or coordinates given another way.
                    Assert.Equal(Color.Empty, backColor(0, "DepthTop"));
                    Assert.Equal(Color.Empty, backColor(0, "SampleTime"));
                    Assert.Equal(Color.Empty, backColor(1, "LatitudeDegree"));
                    Assert.Equal(Color.Empty, backColor(2, "LatitudeDegree"));
                    // Row 2's empty top depth is still required, so it is highlighted.
                    Assert.Equal(Color.Khaki, backColor(2, "DepthTop"));
                }
            }
        }

        [Fact]
        public void ClosingTheWindowLetsTheDatasetGoThenCloses()
        {
            using (new TestFiles())
            {
                Controller controller = new Controller();
                MainForm form = ShowMainForm(controller);

                // Close does not dispose the window at once; the window first lets the dataset go
                // and closes only after that, which the pumping below allows.
                form.Close();
                Assert.False(form.IsDisposed);
                PumpUntil(() => form.IsDisposed);

                // The controller is left holding no dataset.
                Assert.Null(controller.Edd);
            }
        }

        [Fact]
        public void AnyTalDataGridViewShowsDeletedRowsInPink()
        {
            DataTable table = new DataTable();
            table.Columns.Add("Name");
            // Any bound source with a boolean IsDeleted column is enough, so a plain form with the
            // grid is used here instead of the main window.
            table.Columns.Add("IsDeleted", typeof(bool));
            table.Rows.Add("kept", false);
            table.Rows.Add("gone", true);
            using (Form form = new Form())
            {
                FormattingGrid grid = new FormattingGrid();
                form.Controls.Add(grid);
                form.Show();
                grid.DataSource = table;

                Assert.NotEqual(Color.LightPink, grid.BackColorOfRow(0));
                Assert.Equal(Color.LightPink, grid.BackColorOfRow(1));
                // .NET formats column header cells with row index -1.
                Assert.NotEqual(Color.LightPink, grid.BackColorOfRow(-1));
            }
        }
    }
}
