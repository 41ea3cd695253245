// Stand-in for the third-party grid control lcdgv.LCGrid (not served by any package registry), written from the program's callers.
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Data;
using System.Drawing;
using System.Windows.Forms;

namespace lcdgv
{
	/// <summary>
	/// A list grid: a DataGridView with columns added by name, sorting, row selection by keys and
	/// row headers, a column chooser and incremental search (in one column or, with FullText, in all).
	/// </summary>
	public class LCGrid : UserControl
	{
		public DataGridView dgwMain;
		private readonly Panel searchPanel = new Panel();
		private readonly Label searchCaption = new Label();
		private readonly CheckBox fullTextButton = new CheckBox();
		private readonly ContextMenuStrip columnMenu = new ContextMenuStrip();
		private string searchText = string.Empty;
		private DateTime lastSearchKey;
		private string sortedName;
		private ListSortDirection sortStyle;
		private bool allowSearch, allowSortColumns = true, visibleFullTextButton, visibleSearchColumnCaption, useSimpleBackColor, active;
		private Color customBackColorSelection = SystemColors.ControlDark, fullRowGridColor = SystemColors.ControlDark, selectionGridColor = SystemColors.Highlight, zebraGridColor = SystemColors.Window;

		public event EventHandler Sorted;
		public event EventHandler ScrollDataChanged;

		public LCGrid()
		{
			dgwMain = new Grid(this);
			dgwMain.Dock = DockStyle.Fill;
			dgwMain.AutoGenerateColumns = false;
			dgwMain.AllowUserToAddRows = false;
			dgwMain.AllowUserToDeleteRows = false;
			dgwMain.ReadOnly = true;
			dgwMain.MultiSelect = false;
			dgwMain.SelectionMode = DataGridViewSelectionMode.FullRowSelect;
			dgwMain.BackgroundColor = SystemColors.Window;
			dgwMain.Sorted += GridSorted;
			dgwMain.Scroll += delegate { OnScrollDataChanged(); };
			dgwMain.DataBindingComplete += delegate { OnScrollDataChanged(); };
			dgwMain.DataSourceChanged += delegate { OnScrollDataChanged(); };
			dgwMain.Enter += delegate { active = true; ApplyColors(); };
			dgwMain.Leave += delegate { active = false; ApplyColors(); };
			dgwMain.KeyDown += GridKeyDown;
			dgwMain.KeyPress += GridKeyPress;
			dgwMain.CurrentCellChanged += delegate { UpdateSearchStrip(); };
			dgwMain.ColumnHeaderMouseClick += GridColumnHeaderMouseClick;
			searchCaption.Dock = DockStyle.Fill;
			searchCaption.TextAlign = ContentAlignment.MiddleLeft;
			fullTextButton.Dock = DockStyle.Right;
			fullTextButton.AutoSize = true;
			fullTextButton.Text = "Full text";
			fullTextButton.CheckedChanged += delegate { UpdateSearchStrip(); };
			searchPanel.Dock = DockStyle.Bottom;
			searchPanel.Height = 20;
			searchPanel.Controls.Add(searchCaption);
			searchPanel.Controls.Add(fullTextButton);
			Controls.Add(dgwMain);
			Controls.Add(searchPanel);
			ApplyColors();
			UpdateSearchStrip();
		}

		public DataGridView MainGrid
		{
			get { return dgwMain; }
		}

		public string SortedColumnName
		{
			get { return sortedName; }
		}

		public ListSortDirection SortStyle
		{
			get { return sortStyle; }
		}

		public string InterlockingSignal { get; set; }

		/// <summary>Name of the key column that SortColumn uses to keep the current record.</summary>
		public string PrimaryGUIDKeyName { get; set; }

		/// <summary>Columns that the column chooser (AllowSelectColumns) cannot hide; may be null.</summary>
		public List<string> AlwaysVisibleColNames { get; set; }

		/// <summary>Display index of the column the cursor lands on when it moves to another row.</summary>
		public int FirstVisibleDisplayIndexForMoveCursor { get; set; }

		public bool AllowInsertKeyForSelectRows { get; set; }

		public bool AllowSpaceBarKeyForSelectRows { get; set; }

		public bool AllowRowHeaderClickForSelectRows { get; set; }

		/// <summary>A right click on a column header offers the columns to show or hide.</summary>
		public bool AllowSelectColumns { get; set; }

		/// <summary>False: the mouse wheel moves the current row instead of scrolling the view.</summary>
		public bool UseClasicDataGridViewMouseWheel { get; set; }

		public bool UseMoveCursorRightAfterEnterKeyPress { get; set; }

		public bool AllowSelectRows
		{
			get { return dgwMain.MultiSelect; }
			set { dgwMain.MultiSelect = value; }
		}

		public bool AllowUserEditCells
		{
			get { return !dgwMain.ReadOnly; }
			set { dgwMain.ReadOnly = !value; }
		}

		public bool AllowSortColumns
		{
			get { return allowSortColumns; }
			set
			{
				allowSortColumns = value;
				foreach (DataGridViewColumn column in dgwMain.Columns)
					column.SortMode = value ? DataGridViewColumnSortMode.Automatic : DataGridViewColumnSortMode.NotSortable;
			}
		}

		public bool AllowSearch
		{
			get { return allowSearch; }
			set { allowSearch = value; UpdateSearchStrip(); }
		}

		public bool VisibleSearchColumnCaption
		{
			get { return visibleSearchColumnCaption; }
			set { visibleSearchColumnCaption = value; UpdateSearchStrip(); }
		}

		public bool VisibleFullTextButton
		{
			get { return visibleFullTextButton; }
			set { visibleFullTextButton = value; UpdateSearchStrip(); }
		}

		/// <summary>Search looks for the text anywhere in all visible columns, not at the start of one.</summary>
		public bool FullText
		{
			get { return fullTextButton.Checked; }
			set { fullTextButton.Checked = value; }
		}

		/// <summary>True: rows are not striped with ZebraGridColor.</summary>
		public bool UseSimpleBackColor
		{
			get { return useSimpleBackColor; }
			set { useSimpleBackColor = value; ApplyColors(); }
		}

		/// <summary>Back colour of the selection while the grid does not have the focus.</summary>
		public Color CustomBackColorSelection
		{
			get { return customBackColorSelection; }
			set { customBackColorSelection = value; ApplyColors(); }
		}

		/// <summary>Colour of the grid lines.</summary>
		public Color FullRowGridColor
		{
			get { return fullRowGridColor; }
			set { fullRowGridColor = value; ApplyColors(); }
		}

		/// <summary>Back colour of the selection while the grid has the focus.</summary>
		public Color SelectionGridColor
		{
			get { return selectionGridColor; }
			set { selectionGridColor = value; ApplyColors(); }
		}

		/// <summary>Back colour of every second row.</summary>
		public Color ZebraGridColor
		{
			get { return zebraGridColor; }
			set { zebraGridColor = value; ApplyColors(); }
		}

		public void SetGridSimpleColors()
		{
			customBackColorSelection = SystemColors.ControlDark;
			fullRowGridColor = SystemColors.ControlDark;
			selectionGridColor = SystemColors.Highlight;
			zebraGridColor = SystemColors.Window;
			ApplyColors();
		}

		public void AddColumn(string name, string caption, bool visible, int width)
		{
			AddColumn(name, caption, new DataGridViewTextBoxCell(), DataGridViewContentAlignment.NotSet, null, visible, width);
		}

		public void AddColumn(string name, string caption, DataGridViewCell cellTemplate, DataGridViewContentAlignment alignment, string format, bool visible, int width)
		{
			DataGridViewColumn column = new DataGridViewColumn(cellTemplate);
			column.Name = name;
			column.DataPropertyName = name;
			column.HeaderText = caption;
			column.DefaultCellStyle.Alignment = alignment;
			column.DefaultCellStyle.Format = format;
			column.Visible = visible;
			column.Width = width;
			column.SortMode = allowSortColumns ? DataGridViewColumnSortMode.Automatic : DataGridViewColumnSortMode.NotSortable;
			dgwMain.Columns.Add(column);
		}

		/// <summary>Sorts the bound list by the named column and raises Sorted; the current record stays current.</summary>
		public void SortColumn(string name, ListSortDirection direction)
		{
			DataGridViewColumn column = name != null && dgwMain.Columns.Contains(name) ? dgwMain.Columns[name] : null;
			if (column == null || !column.IsDataBound)
				return;
			object key = KeyOf(dgwMain.CurrentRow);
			dgwMain.Sort(column, direction);
			if (key != null)
				foreach (DataGridViewRow row in dgwMain.Rows)
					if (key.Equals(KeyOf(row)))
					{
						MoveCursor(row.Index, null);
						break;
					}
		}

		private object KeyOf(DataGridViewRow row)
		{
			DataRowView view = row == null ? null : row.DataBoundItem as DataRowView;
			return view != null && PrimaryGUIDKeyName != null && view.Row.Table.Columns.Contains(PrimaryGUIDKeyName) ? view[PrimaryGUIDKeyName] : null;
		}

		private void GridSorted(object sender, EventArgs e)
		{
			if (dgwMain.SortedColumn != null)
			{
				sortedName = dgwMain.SortedColumn.Name;
				sortStyle = dgwMain.SortOrder == SortOrder.Descending ? ListSortDirection.Descending : ListSortDirection.Ascending;
			}
			UpdateSearchStrip();
			if (Sorted != null)
				Sorted(this, EventArgs.Empty);
		}

		private void OnScrollDataChanged()
		{
			if (ScrollDataChanged != null)
				ScrollDataChanged(this, EventArgs.Empty);
		}

		private void ApplyColors()
		{
			dgwMain.GridColor = fullRowGridColor;
			dgwMain.DefaultCellStyle.SelectionBackColor = active ? selectionGridColor : customBackColorSelection;
			dgwMain.AlternatingRowsDefaultCellStyle.BackColor = useSimpleBackColor ? Color.Empty : zebraGridColor;
		}

		/// <summary>The first visible column at or after the display index.</summary>
		private DataGridViewColumn ColumnFrom(int displayIndex)
		{
			DataGridViewColumn found = null;
			foreach (DataGridViewColumn column in dgwMain.Columns)
				if (column.Visible && column.DisplayIndex >= displayIndex && (found == null || column.DisplayIndex < found.DisplayIndex))
					found = column;
			return found;
		}

		/// <summary>Makes the row current, in the given column, else the current one, else the cursor's first column.</summary>
		private void MoveCursor(int rowIndex, DataGridViewColumn column)
		{
			if (column == null && dgwMain.CurrentCell != null && dgwMain.CurrentCell.OwningColumn.Visible)
				column = dgwMain.CurrentCell.OwningColumn;
			column = column ?? ColumnFrom(FirstVisibleDisplayIndexForMoveCursor) ?? ColumnFrom(0);
			if (column != null && rowIndex >= 0 && rowIndex < dgwMain.Rows.Count)
				dgwMain.CurrentCell = dgwMain.Rows[rowIndex].Cells[column.Index];
		}

		private bool MoveRightAfterEnter()
		{
			DataGridViewCell cell = dgwMain.CurrentCell;
			if (!UseMoveCursorRightAfterEnterKeyPress || cell == null)
				return false;
			dgwMain.EndEdit();
			DataGridViewColumn next = ColumnFrom(cell.OwningColumn.DisplayIndex + 1);
			if (next != null)
				MoveCursor(cell.RowIndex, next);
			else
				MoveCursor(cell.RowIndex + 1, ColumnFrom(FirstVisibleDisplayIndexForMoveCursor) ?? ColumnFrom(0));
			return true;
		}

		/// <summary>Insert and the space bar mark or unmark the current row; Insert then moves down.</summary>
		private void GridKeyDown(object sender, KeyEventArgs e)
		{
			DataGridViewRow row = dgwMain.CurrentRow;
			bool insert = e.KeyCode == Keys.Insert && AllowInsertKeyForSelectRows;
			if (row == null || !AllowSelectRows || e.Modifiers != Keys.None || !insert && !(e.KeyCode == Keys.Space && AllowSpaceBarKeyForSelectRows))
				return;
			row.Selected = !row.Selected;
			if (insert)
			{
				List<DataGridViewRow> marked = new List<DataGridViewRow>();
				foreach (DataGridViewRow selected in dgwMain.SelectedRows)
					marked.Add(selected);
				MoveCursor(row.Index + 1, null);
				foreach (DataGridViewRow selected in marked)
					selected.Selected = true;
			}
			e.Handled = e.SuppressKeyPress = true;
		}

		/// <summary>Typed text (reset after a pause) moves to the first row that matches it.</summary>
		private void GridKeyPress(object sender, KeyPressEventArgs e)
		{
			if (!allowSearch || char.IsControl(e.KeyChar) && e.KeyChar != '\b')
				return;
			if ((DateTime.Now - lastSearchKey).TotalSeconds > 2)
				searchText = string.Empty;
			lastSearchKey = DateTime.Now;
			searchText = e.KeyChar != '\b' ? searchText + e.KeyChar : searchText.Length > 0 ? searchText.Substring(0, searchText.Length - 1) : searchText;
			e.Handled = true;
			DataGridViewColumn column = SearchColumn();
			if (searchText.Length > 0 && column != null)
				foreach (DataGridViewRow row in dgwMain.Rows)
					foreach (DataGridViewCell cell in row.Cells)
					{
						string value = Convert.ToString(cell.Value);
						if (FullText ? cell.OwningColumn.Visible && value.IndexOf(searchText, StringComparison.OrdinalIgnoreCase) >= 0 : cell.OwningColumn == column && value.StartsWith(searchText, StringComparison.OrdinalIgnoreCase))
						{
							MoveCursor(row.Index, null);
							UpdateSearchStrip();
							return;
						}
					}
			UpdateSearchStrip();
		}

		private DataGridViewColumn SearchColumn()
		{
			return dgwMain.SortedColumn ?? (dgwMain.CurrentCell != null ? dgwMain.CurrentCell.OwningColumn : null) ?? ColumnFrom(0);
		}

		private void UpdateSearchStrip()
		{
			DataGridViewColumn column = SearchColumn();
			searchPanel.Visible = allowSearch && (visibleSearchColumnCaption || visibleFullTextButton);
			searchCaption.Visible = visibleSearchColumnCaption;
			fullTextButton.Visible = visibleFullTextButton;
			searchCaption.Text = (FullText ? fullTextButton.Text : column != null ? column.HeaderText : string.Empty) + ": " + searchText;
		}

		private void GridColumnHeaderMouseClick(object sender, DataGridViewCellMouseEventArgs e)
		{
			if (!AllowSelectColumns || e.Button != MouseButtons.Right)
				return;
			columnMenu.Items.Clear();
			foreach (DataGridViewColumn column in dgwMain.Columns)
			{
				DataGridViewColumn target = column;
				ToolStripMenuItem item = new ToolStripMenuItem(column.HeaderText, null, delegate { target.Visible = !target.Visible; });
				item.Checked = column.Visible;
				item.Enabled = AlwaysVisibleColNames == null || !AlwaysVisibleColNames.Contains(column.Name);
				columnMenu.Items.Add(item);
			}
			columnMenu.Show(dgwMain, dgwMain.PointToClient(Cursor.Position));
		}

		/// <summary>The DataGridView with the keys, wheel and row-header clicks that LCGrid's settings change.</summary>
		private sealed class Grid : DataGridView
		{
			private readonly LCGrid owner;

			public Grid(LCGrid owner)
			{
				this.owner = owner;
			}

			protected override bool ProcessDialogKey(Keys keyData)
			{
				return keyData == Keys.Enter && owner.MoveRightAfterEnter() || base.ProcessDialogKey(keyData);
			}

			protected override void OnMouseWheel(MouseEventArgs e)
			{
				if (owner.UseClasicDataGridViewMouseWheel || CurrentCell == null)
					base.OnMouseWheel(e);
				else
					owner.MoveCursor(CurrentCell.RowIndex - Math.Sign(e.Delta), null);
			}

			protected override void OnMouseDown(MouseEventArgs e)
			{
				HitTestInfo hit = HitTest(e.X, e.Y);
				if (e.Button == MouseButtons.Left && hit.Type == DataGridViewHitTestType.RowHeader && hit.RowIndex >= 0 && owner.AllowSelectRows && owner.AllowRowHeaderClickForSelectRows)
					Rows[hit.RowIndex].Selected = !Rows[hit.RowIndex].Selected;
				else
					base.OnMouseDown(e);
			}
		}
	}
}
