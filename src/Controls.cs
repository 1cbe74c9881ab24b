using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using System.Text.RegularExpressions;
using System.Windows.Forms;
using Torvoza.Common;

namespace Torvoza.Controls
{
	/// <summary>
	/// A picker's list: its rows, the columns that it shows, and the rows chosen from it.
	/// </summary>
	public class SelectProperties
	{
		public DataTable DataSource { get; set; }
		public string DisplayMember { get; set; }
		public string ValueMember { get; set; }
		public string FilterCaption { get; set; }
		public string[] FieldList { get; set; }
		public string[] FieldCaptionList { get; set; }
		public readonly List<DataRow> SelectedRows = new List<DataRow>();

		/// <summary>
		/// The chosen rows, with the columns of DataSource; isDistinct keeps each distinct row once.
		/// </summary>
		public DataTable GetSelectedDataTable(bool isDistinct)
		{
			DataTable selected = DataSource.Clone();
			foreach (DataRow row in SelectedRows)
				selected.ImportRow(row);
			return isDistinct ? selected.DefaultView.ToTable(true) : selected;
		}
	}

	/// <summary>
	/// A read-only text box whose button opens the list of its SelectProperties.
	/// </summary>
	public abstract class ButtonEdit : TextBox
	{
		public readonly SelectProperties SelectProperties = new SelectProperties();
		public readonly Button Button = new Button { Text = "...", Dock = DockStyle.Right, Width = 24 };

		protected ButtonEdit()
		{
			ReadOnly = true;
			Controls.Add(Button);
			Button.Click += delegate { ShowList(); };
		}

		protected abstract bool IsMultiSelect { get; }

		/// <summary>
		/// The column whose values the text shows.
		/// </summary>
		protected abstract string TextMember { get; }

		void ShowList()
		{
			using (SelectListForm form = new SelectListForm(SelectProperties, IsMultiSelect))
			{
				if (form.ShowDialog(this) != DialogResult.OK)
					return;
				SelectProperties.SelectedRows.Clear();
				SelectProperties.SelectedRows.AddRange(form.GetChosenRows());
				Text = string.Join(",", SelectProperties.SelectedRows.Select(row => ConvertService.ConvertToString(row[TextMember])));
			}
		}
	}

	/// <summary>
	/// Picks one row: shows its DisplayMember and gives its ValueMember as EditValue.
	/// </summary>
	public class SelectControl : ButtonEdit
	{
		public DataTable DataSource
		{
			get { return SelectProperties.DataSource; }
			set { SelectProperties.DataSource = value; }
		}

		public string DisplayMember
		{
			get { return SelectProperties.DisplayMember; }
			set { SelectProperties.DisplayMember = value; }
		}

		public string ValueMember
		{
			get { return SelectProperties.ValueMember; }
			set { SelectProperties.ValueMember = value; }
		}

		public string FilterCaption
		{
			get { return SelectProperties.FilterCaption; }
			set { SelectProperties.FilterCaption = value; }
		}

		public string[] FieldList
		{
			get { return SelectProperties.FieldList; }
			set { SelectProperties.FieldList = value; }
		}

		public string[] FieldCaptionList
		{
			get { return SelectProperties.FieldCaptionList; }
			set { SelectProperties.FieldCaptionList = value; }
		}

		public object EditValue
		{
			get { return SelectProperties.SelectedRows.Select(row => row[ValueMember]).FirstOrDefault(); }
		}

		protected override bool IsMultiSelect
		{
			get { return false; }
		}

		protected override string TextMember
		{
			get { return DisplayMember; }
		}
	}

	/// <summary>
	/// Picks rows by a check a row, or one row when IsSingleSelect; the text shows their ValueMember.
	/// </summary>
	public class ButtonEditMultiSelect : ButtonEdit
	{
		public bool IsSingleSelect { get; set; }

		protected override bool IsMultiSelect
		{
			get { return !IsSingleSelect; }
		}

		protected override string TextMember
		{
			get { return SelectProperties.ValueMember; }
		}
	}

	/// <summary>
	/// The list that a picker's button opens: the FieldList columns under FieldCaptionList, narrowed
	/// to the rows whose first field starts with the filter box's text.
	/// </summary>
	public class SelectListForm : Form
	{
		const string CheckColumn = "__Checked";
		public readonly DataGridView Grid = new DataGridView();
		public readonly TextBox FilterBox = new TextBox { Dock = DockStyle.Fill };
		readonly SelectProperties properties;
		readonly DataTable list;
		readonly bool isMultiSelect;

		public SelectListForm(SelectProperties properties, bool isMultiSelect)
		{
			this.properties = properties;
			this.isMultiSelect = isMultiSelect;
			list = properties.DataSource.Copy();
			list.Columns.Add(CheckColumn, typeof(bool));

			Grid.Dock = DockStyle.Fill;
			Grid.AutoGenerateColumns = false;
			Grid.AllowUserToAddRows = false;
			Grid.RowHeadersVisible = false;
			Grid.SelectionMode = DataGridViewSelectionMode.FullRowSelect;
			Grid.MultiSelect = false;
			if (isMultiSelect)
				Grid.Columns.Add(new DataGridViewCheckBoxColumn { DataPropertyName = CheckColumn, Width = 30 });
			for (int i = 0; i < properties.FieldList.Length; i++)
				Grid.Columns.Add(new DataGridViewTextBoxColumn { DataPropertyName = properties.FieldList[i],
					HeaderText = properties.FieldCaptionList[i], ReadOnly = true });
			Grid.DataSource = list.DefaultView;
			Grid.CellDoubleClick += delegate { if (!isMultiSelect) DialogResult = DialogResult.OK; };

			// The text is matched literally: quotes are doubled and LIKE's wildcards bracketed.
			FilterBox.TextChanged += delegate
			{
				list.DefaultView.RowFilter = string.Format("CONVERT([{0}], 'System.String') LIKE '{1}*'", properties.FieldList[0],
					Regex.Replace(FilterBox.Text, @"[\[\]*%]", "[$0]").Replace("'", "''"));
			};
			Panel filter = new Panel { Dock = DockStyle.Top, Height = 24 };
			filter.Controls.Add(FilterBox);
			filter.Controls.Add(new Label { Text = properties.FilterCaption, Dock = DockStyle.Left, AutoSize = true });
			Button ok = new Button { Text = "确定", Dock = DockStyle.Bottom, DialogResult = DialogResult.OK };
			AcceptButton = ok;

			Controls.Add(Grid);
			Controls.Add(filter);
			Controls.Add(ok);
			Text = properties.FilterCaption;
			StartPosition = FormStartPosition.CenterParent;
		}

		/// <summary>
		/// The picker's data rows that are checked, or the current one when one row is picked.
		/// </summary>
		public IEnumerable<DataRow> GetChosenRows()
		{
			Grid.EndEdit();
			IEnumerable<DataRow> chosen = isMultiSelect
				? list.Rows.Cast<DataRow>().Where(row => true.Equals(row[CheckColumn]))
				: Grid.CurrentRow == null ? new DataRow[0] : new[] { ((DataRowView)Grid.CurrentRow.DataBoundItem).Row };
			return chosen.Select(row => properties.DataSource.Rows[list.Rows.IndexOf(row)]).ToList();
		}
	}
}
