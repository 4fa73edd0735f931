/*
 * Drives the column mapping dialog on a four-column table the way its caller does: each test opens
 * the form non-modally inside a Host, reaches its private mapping table, grid and handlers by
 * reflection, then edits mapping rows and presses OK through the click handler. In the mapping
 * table, SHAPETABLE_NOM holds the new field name, where a blank drops the column, and FIELD_JOIN
 * holds the join field. OK is judged by DialogResult, SelectedValue and RenameMap. The Host is
 * created first so the messages the dialog shows land in Host.Messages.
 */
using System;
using System.Data;
using System.Linq;
using System.Windows.Forms;
using Torlevik.Lookup;
using Xunit;

namespace Torlevik.Tests
{
    /// <summary>The column mapping dialog, opened on a table as its caller does.</summary>
    public class ColumnMappingTests
    {
        /// <summary>
        /// Builds the source with three string columns and one int column. The tests address
        /// mapping rows by position, so the order name, qty, note, label matters: row 1 is qty, the
        /// only non-string column.
        /// </summary>
        private static DataTable Source()
        {
            var table = new DataTable();
            table.Columns.Add("name", typeof(string));
            table.Columns.Add("qty", typeof(int));
            table.Columns.Add("note", typeof(string));
            table.Columns.Add("label", typeof(string));
            return table;
        }

        /// <summary>
        /// Shows the form non-modally rather than with ShowDialog, so the call returns and the test
        /// keeps driving the form while it stays open; the caller disposes it.
        /// </summary>
        private static ColumnMappingForm Open(DataTable source)
        {
            var form = new ColumnMappingForm(source);
            form.Show();
            return form;
        }

        /// <summary>
        /// Reads the private mapping table: one row per source column in source order, with META
        /// holding the upper-cased column name.
        /// </summary>
        private static DataTable Mapping(ColumnMappingForm form)
        {
            return Host.Field<DataTable>(form, "_mappingTable");
        }

        /// <summary>
        /// Sets the name box, then runs the private OK handler directly. The outcome is read from
        /// DialogResult, which stays None when the handler refuses the input.
        /// </summary>
        private static void Ok(ColumnMappingForm form, string tableName)
        {
            form.NameTextBox.Text = tableName;
            Host.Call(form, "ButtonOk_Click", null, EventArgs.Empty);
        }

        [Fact]
        public void Ok_RenamesAndDropsTheColumns_AndReturnsTheJoinFieldsOfANewTable()
        {
            using (var host = new Host())
            {
                DataTable source = Source();
                using (var form = Open(source))
                {
                    DataTable mapping = Mapping(form);
                    // Only the string columns get a default join field, Caption; qty gets none.
                    Assert.Equal(new[] { "NAME|Caption", "QTY|", "NOTE|Caption", "LABEL|Caption" }, mapping.Rows.Cast<DataRow>().Select(r => r["META"] + "|" + r["FIELD_JOIN"]));
                    // entering and leaving a join cell keeps its value
                    var grid = Host.Field<DataGridView>(form, "gridFields");
                    grid.CurrentCell = grid.Rows[2].Cells["FIELD_JOIN"];
                    grid.BeginEdit(true);
                    // Moving the current cell ends the edit begun on row 2, so the value checked
                    // next is the committed one.
                    grid.CurrentCell = grid.Rows[3].Cells["SHAPETABLE_NOM"];
                    Assert.Equal("Caption", mapping.Rows[2]["FIELD_JOIN"]);
                    // two string columns and a non-string one dropped
                    foreach (int dropped in new[] { 0, 1, 3 }) mapping.Rows[dropped]["SHAPETABLE_NOM"] = " ";
                    mapping.Rows[2]["SHAPETABLE_NOM"] = "REMARK";
                    // The padded table name is accepted, so it is trimmed before it is validated.
                    Ok(form, " NEWTAB ");
                    Assert.Equal(DialogResult.OK, form.DialogResult);
                    // With no source table chosen, SelectedValue stays null and the result is a
                    // new table described by RenameMap.
                    Assert.Null(form.SelectedValue);
                    // RenameMap pairs each kept field's new name with its join field; dropped rows
                    // get no entry.
                    Assert.Equal(new[] { "REMARK=Caption" }, form.RenameMap.Select(p => p.Key + "=" + p.Value));
                    // The caller's source table is changed in place: dropped columns are removed
                    // and note is renamed to REMARK.
                    Assert.Equal(new[] { "REMARK" }, source.Columns.Cast<DataColumn>().Select(c => c.ColumnName));
                }
            }
        }

        [Fact]
        public void Ok_RefusesBadOrTakenTableNamesAndDuplicateFieldNames_AndASourceTableReturnsOnlyItsName()
        {
            using (var host = new Host())
            using (var form = Open(Source()))
            {
                // Each name is refused and the dialog stays open: empty, a leading digit, a single
                // letter, and Caption, which is already a table in the source combo.
                foreach (string bad in new[] { "", "1ABC", "A", "Caption" })
                {
                    Ok(form, bad);
                    Assert.Equal(DialogResult.None, form.DialogResult);
                }
                // Renaming note to NAME collides with the name column, which keeps its own name.
                // The refusal message mentions ShapeTable and ends with the duplicate on its own
                // line.
                Mapping(form).Rows[2]["SHAPETABLE_NOM"] = "NAME";
                Ok(form, "NEWTAB");
                Assert.Contains("ShapeTable", host.Messages.Last());
                Assert.EndsWith("\nNAME", host.Messages.Last());
                Assert.Equal(DialogResult.None, form.DialogResult);

                // Restoring a distinct name removes the duplicate, so the next OK turns only on
                // the source table choice.
                Mapping(form).Rows[2]["SHAPETABLE_NOM"] = "NOTE";
                var combo = Host.Field<ComboBox>(form, "comboSourceTable");
                // Choosing an existing source table hides the join column and turns OK into a
                // plain choice of that table: SelectedValue carries its name and RenameMap stays
                // null.
                combo.SelectedValue = "Caption";
                var grid = Host.Field<DataGridView>(form, "gridFields");
                Assert.False(grid.Columns["FIELD_JOIN"].Visible);
                Ok(form, "NEWTAB");
                Assert.Equal(DialogResult.OK, form.DialogResult);
                Assert.Equal("Caption", form.SelectedValue);
                Assert.Null(form.RenameMap);
            }
        }

        [Fact]
        public void FieldNames_FollowTheRule_InTheCellAndForTheTable()
        {
            using (var host = new Host())
            using (var form = Open(Source()))
            {
                // Calls the private name check directly. Accepted: two characters, #, _ and digits
                // after the first letter, a leading pair of double quotes, and 30 characters.
                // Refused: one character, a leading digit, a quote inside the name, a hyphen, and
                // 31 characters.
                Func<string, bool> valid = name => (bool)Host.Call(form, "IsValidFieldName", name);
                Assert.True(valid("AB") && valid("A#_9") && valid("\"\"AB") && valid("A" + new string('B', 29)));
                Assert.False(valid("A") || valid("9A") || valid("A\"B") || valid("A-B") || valid("A" + new string('B', 30)));

                var grid = Host.Field<DataGridView>(form, "gridFields");
                // The validating event args have no public constructor, so they are built through
                // the non-public one with the SHAPETABLE_NOM column index, row 0 and the typed
                // text.
                Func<string, DataGridViewCellValidatingEventArgs> typed = text => (DataGridViewCellValidatingEventArgs)Activator.CreateInstance(typeof(DataGridViewCellValidatingEventArgs),
                    System.Reflection.BindingFlags.Instance | System.Reflection.BindingFlags.NonPublic, null, new object[] { grid.Columns["SHAPETABLE_NOM"].Index, 0, text }, null);
                var e = typed("9A");
                // The grid cell applies the same rule: an invalid name cancels the edit.
                Host.Call(form, "Grid_CellValidating", grid, e);
                Assert.True(e.Cancel);
                // An empty cell is allowed, since a blank name means the column is dropped.
                e = typed("");
                Host.Call(form, "Grid_CellValidating", grid, e);
                Assert.False(e.Cancel);
            }
        }
    }
}
