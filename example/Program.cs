/*
 * Opens a demo bill form for the user and organisation given as arguments. Main stores the login
 * in GlobalObject first, because the form's constructor reads it. The form shows every toolbar
 * button and the audit status bar for a one-row sample bill. Below them sit captioned pickers,
 * whose texts the export button collects by caption for Client.ExportToExcel.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Drawing;
using System.Windows.Forms;
using DevExpress.XtraBars;
using Torvoza.Controls;
using Torvoza.Controls.FormBill;
using Torvoza.Core;

namespace Torvoza.Eip.Example
{
	/// <summary>
	/// A bill form laid out as the client's forms do it. Arguments: user and organisation (u01 01).
	/// </summary>
	static class Program
	{
		[STAThread]
		static void Main(string[] args)
		{
			GlobalObject.UserID = args.Length > 0 ? args[0] : "u01";
			GlobalObject.OrganizationID = args.Length > 1 ? args[1] : "01";
			Application.Run(new BillForm());
		}
	}

	class BillForm : Form
	{
		readonly TableLayoutPanel pickers = new TableLayoutPanel { Dock = DockStyle.Fill, ColumnCount = 2 };
		readonly Dictionary<string, TextBox> criteria = new Dictionary<string, TextBox>();

		public BillForm()
		{
			Text = "Torvoza.Eip - " + GlobalObject.UserID;
			ClientSize = new Size(640, 300);
			ToolbarManager manager = new ToolbarManager();
			Bar toolbar = new Bar { Dock = DockStyle.Top }, statusBar = new Bar { Dock = DockStyle.Bottom };
			// All buttons go in before ShowOperateInfo, because ToolbarManager only enables or
			// disables items already registered under their tags.
			foreach (ToolbarItems tag in Enum.GetValues(typeof(ToolbarItems)))
				manager.InsertToolBarItem(toolbar, tag.ToString(), null, null, tag);
			Client.InitStatusBar(manager, statusBar);
			DataTable bill = new DataTable();
			foreach (string column in new[] { "Operator", "OperatorName", "PostUser", "PostUserName", "Posted" })
				bill.Columns.Add(column);
			bill.Columns.Add("Input_Date", typeof(DateTime));
			// Posted is "0", so browsing enables Add, Edit, Delete and Post, and UnPost stays off.
			bill.Rows.Add(GlobalObject.UserID, "张三", "", "", "0", DateTime.Today);
			Client.ShowOperateInfo(manager, bill, EditStatus.Browse);

			string user = GlobalObject.UserID;
			Client.InitSelectWarehouse(user, false, null, AddPicker("仓库", new SelectControl()), null);
			Client.InitSelectSupplier(user, false, null, AddPicker("供应商", new SelectControl()), null);
			Client.InitSelectCustomer(user, false, null, AddPicker("店铺", new SelectControl()), null);
			Client.InitSelectCompany(user, null, AddPicker("公司", new SelectControl()), null);
			Client.InitSelectCurrency(AddPicker("币种", new SelectControl()), null);
			SelectProperties goods = AddPicker("货品", new ButtonEditMultiSelect()).SelectProperties;
			goods.DataSource = Client.GetListGoods(user, null, false);
			goods.ValueMember = "Goods_No";
			goods.FilterCaption = "货品编号";
			// SelectListForm filters by prefix on FieldList[0] and pairs each field with the
			// caption at the same index.
			goods.FieldList = new[] { "Goods_No", "Goods_Name" };
			goods.FieldCaptionList = new[] { "货品编号", "货品名称" };

			Button export = new Button { Text = "导出货品", AutoSize = true };
			export.Click += delegate
			{
				Dictionary<string, string> chosen = new Dictionary<string, string>();
				foreach (KeyValuePair<string, TextBox> picker in criteria)
					chosen[picker.Key] = picker.Value.Text;
				// The wait dialog closes even if the export throws, and the exception still
				// reaches this handler.
				Client.GetWaitDialogForm(() => Client.ExportToExcel(chosen, goods.DataSource, "货品"), null);
			};
			pickers.Controls.Add(export);
			// pickers comes first so that, being docked last, it fills what the two bars leave.
			Controls.AddRange(new Control[] { pickers, toolbar, statusBar });
		}

		/// <summary>
		/// Adds the caption and the picker as one row of the two columns and keys the picker by its
		/// caption for export. A repeated caption replaces the earlier entry.
		/// </summary>
		T AddPicker<T>(string caption, T picker) where T : TextBox
		{
			pickers.Controls.Add(new Label { Text = caption, AutoSize = true });
			picker.Width = 300;
			pickers.Controls.Add(picker);
			criteria[caption] = picker;
			return picker;
		}
	}
}
