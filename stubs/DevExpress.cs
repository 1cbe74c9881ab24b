// Stand-in for DevExpress WinForms (commercial, served by no registry here): only the members that
// Client.cs and the project's own controls call, built on System.Windows.Forms so that they show
// in a form under Mono.
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Data;
using System.Drawing;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using DevExpress.XtraEditors.Controls;
using DevExpress.XtraGrid.Columns;

namespace DevExpress.XtraEditors
{
	public static class XtraMessageBox
	{
		public static DialogResult Show(string text, string caption, MessageBoxButtons buttons, MessageBoxIcon icon)
		{
			return MessageBox.Show(text, caption, buttons, icon);
		}
	}

	public class ComboBoxEdit : ComboBox
	{
		public readonly ComboBoxProperties Properties;

		public ComboBoxEdit()
		{
			Properties = new ComboBoxProperties(this);
		}
	}

	public class ComboBoxProperties
	{
		public readonly ComboBoxItemCollection Items;

		internal ComboBoxProperties(ComboBox owner)
		{
			Items = new ComboBoxItemCollection(owner);
		}
	}
}

namespace DevExpress.XtraEditors.Controls
{
	/// <summary>
	/// The list of a ComboBoxEdit, kept in step with the items that the combo box shows.
	/// </summary>
	public class ComboBoxItemCollection : Collection<object>
	{
		readonly ComboBox owner;

		internal ComboBoxItemCollection(ComboBox owner)
		{
			this.owner = owner;
		}

		protected override void InsertItem(int index, object item)
		{
			base.InsertItem(index, item);
			owner.Items.Insert(index, item);
		}

		protected override void ClearItems()
		{
			base.ClearItems();
			owner.Items.Clear();
		}
	}
}

namespace DevExpress.XtraGrid.Columns
{
	public class GridColumn
	{
		public string FieldName { get; set; }
		public string Caption { get; set; }
		public bool Visible { get; set; } = true;
	}
}

namespace DevExpress.XtraGrid.Views.Grid
{
	public class GridColumnCollection : KeyedCollection<string, GridColumn>
	{
		protected override string GetKeyForItem(GridColumn column)
		{
			return column.FieldName;
		}
	}

	public class PrintOptions
	{
		public bool AutoWidth { get; set; } = true;
	}

	/// <summary>
	/// A view over a DataTable or a DataView: a row handle is a row's place in the view.
	/// </summary>
	public class GridView
	{
		object dataSource;
		public readonly GridColumnCollection Columns = new GridColumnCollection();
		public readonly PrintOptions OptionsPrint = new PrintOptions();
		public int FocusedRowHandle { get; set; }

		public object DataSource
		{
			get { return dataSource; }
			set
			{
				dataSource = value;
				Columns.Clear();
				foreach (DataColumn column in View.Table.Columns)
					Columns.Add(new GridColumn { FieldName = column.ColumnName, Caption = column.Caption });
			}
		}

		DataView View
		{
			get { return (dataSource as DataTable)?.DefaultView ?? (DataView)dataSource; }
		}

		public int RowCount
		{
			get { return dataSource == null ? 0 : View.Count; }
		}

		/// <summary>
		/// A data source index is a row's place in the bound view; this view sorts and groups
		/// nothing of its own, so the row handle is that same place.
		/// </summary>
		public int GetRowHandle(int dataSourceIndex)
		{
			return dataSourceIndex;
		}

		public int LocateByValue(int startRowHandle, GridColumn column, object value)
		{
			for (int i = startRowHandle; i < RowCount; i++)
				if (Convert.ToString(View[i][column.FieldName]) == Convert.ToString(value))
					return i;
			return -1;
		}

		public void DeleteRow(int rowHandle)
		{
			View[rowHandle].Delete();
		}

		/// <summary>
		/// Writes the visible columns' captions, then every row's values, tab-separated.
		/// </summary>
		public void ExportToXls(string fileName)
		{
			List<GridColumn> shown = Columns.Where(column => column.Visible).ToList();
			List<string> lines = new List<string> { string.Join("\t", shown.Select(column => column.Caption)) };
			foreach (DataRowView row in View)
				lines.Add(string.Join("\t", shown.Select(column => Convert.ToString(row[column.FieldName]))));
			File.WriteAllLines(fileName, lines);
		}
	}
}

namespace DevExpress.XtraBars
{
	public class BarManager : System.ComponentModel.Component
	{
	}

	/// <summary>
	/// A bar of items, shown as a tool strip.
	/// </summary>
	public class Bar : ToolStrip
	{
		public BarItemLink AddItem(BarItem item)
		{
			Items.Add(item.Button);
			BarItemLink link = new BarItemLink(this, item);
			item.Links.Add(link);
			return link;
		}
	}

	public class BarItem
	{
		internal readonly ToolStripButton Button = new ToolStripButton();
		public readonly List<BarItemLink> Links = new List<BarItemLink>();

		public string Caption
		{
			get { return Button.Text; }
			set { Button.Text = value; }
		}

		public bool Enabled
		{
			get { return Button.Enabled; }
			set { Button.Enabled = value; }
		}

		public Image Glyph
		{
			get { return Button.Image; }
			set { Button.Image = value; }
		}

		public event EventHandler ItemClick
		{
			add { Button.Click += value; }
			remove { Button.Click -= value; }
		}
	}

	public class BarButtonItem : BarItem
	{
	}

	/// <summary>
	/// An item's place in a bar; BeginGroup puts a separator before it.
	/// </summary>
	public class BarItemLink
	{
		readonly Bar bar;
		readonly BarItem item;
		readonly ToolStripSeparator separator = new ToolStripSeparator();

		internal BarItemLink(Bar bar, BarItem item)
		{
			this.bar = bar;
			this.item = item;
		}

		public bool BeginGroup
		{
			get { return bar.Items.Contains(separator); }
			set
			{
				bar.Items.Remove(separator);
				if (value)
					bar.Items.Insert(bar.Items.IndexOf(item.Button), separator);
			}
		}
	}
}

namespace DevExpress.Utils
{
	/// <summary>
	/// A small form that shows itself with its caption as soon as it is created.
	/// </summary>
	public class WaitDialogForm : Form
	{
		readonly Label label = new Label { Dock = DockStyle.Fill, TextAlign = ContentAlignment.MiddleCenter };

		public WaitDialogForm()
		{
			FormBorderStyle = FormBorderStyle.FixedToolWindow;
			StartPosition = FormStartPosition.CenterScreen;
			ClientSize = new Size(260, 60);
			Controls.Add(label);
			Show();
		}

		public string Caption
		{
			get { return label.Text; }
			set
			{
				label.Text = value;
				Refresh();
			}
		}
	}
}
