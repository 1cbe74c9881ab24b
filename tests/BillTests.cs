/*
 * xUnit checks of Client's bill helpers: the status-bar layout, and the audit text and button
 * states that ShowOperateInfo sets on a ToolbarManager. They also cover combo filling, inner
 * exception messages, filter rows, picker criteria, the super-user check, the wait dialog and
 * message-box titles. Helpers render enabled buttons and filter rows as ordered arrays, so each
 * test compares whole sequences.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using System.Windows.Forms;
using DevExpress.Utils;
using DevExpress.XtraBars;
using DevExpress.XtraEditors;
using Torvoza.Controls;
using Torvoza.Controls.FormBill;
using Xunit;

namespace Torvoza.Eip.Tests
{
	public class BillTests
	{
		/// <summary>
		/// The value items, each following its caption item in StatusbarItems.
		/// </summary>
		static readonly StatusbarItems[] Values = { StatusbarItems.OperatorUserName, StatusbarItems.InputDateText,
			StatusbarItems.PostUserText, StatusbarItems.PostDateText };

		static ToolbarItems[] Enabled(ToolbarManager manager)
		{
			// Returns tags in enum order. GetBarItem throws for a tag never inserted, so every
			// ToolbarItems button must be on the bar.
			return Enum.GetValues(typeof(ToolbarItems)).Cast<ToolbarItems>().Where(tag => manager.GetBarItem(tag).Enabled).ToArray();
		}

		static string[] Criteria(DataTable filter)
		{
			// Renders one filter row like "Code=A01:0": ID, Data, then CompareType.
			return filter.Rows.Cast<DataRow>().Select(row => row["ID"] + "=" + row["Data"] + ":" + row["CompareType"]).ToArray();
		}

		[Fact]
		public void J1_InitStatusBar_lays_out_the_audit_items_in_order()
		{
			ToolbarManager manager = new ToolbarManager();
			Bar bar = new Bar();
			Client.InitStatusBar(manager, bar);
			string[] captions = { "操作员:", "", "录入日期:", "", "审核人:", "", "审核日期:", "" };
			// Eight items with one separator between the fourth and fifth, before PostUserName.
			Assert.Equal(captions.Take(4).Concat(new[] { "|" }).Concat(captions.Skip(4)),
				bar.Items.Cast<ToolStripItem>().Select(item => item is ToolStripSeparator ? "|" : item.Text));
			Assert.Equal(captions, Enum.GetValues(typeof(StatusbarItems)).Cast<object>().Select(tag => manager.GetBarItem(tag).Caption));
			Assert.True(manager.GetBarItem(StatusbarItems.PostUserName).Links[0].BeginGroup);
		}

		[Fact]
		public void J2_ShowOperateInfo_shows_the_audit_info_and_sets_the_toolbar()
		{
			ToolbarManager manager = new ToolbarManager();
			Bar bar = new Bar();
			Client.InitStatusBar(manager, bar);
			foreach (ToolbarItems tag in Enum.GetValues(typeof(ToolbarItems)))
				manager.InsertToolBarItem(bar, tag.ToString(), null, null, tag);
			DataTable bill = new DataTable();
			foreach (string column in new[] { "Operator", "OperatorUserName", "OperatorName", "PostUser", "PostUserName", "Posted" })
				bill.Columns.Add(column);
			bill.Columns.Add("Input_Date", typeof(DateTime));
			bill.Columns.Add("PostedDate", typeof(DateTime));
			DateTime input = new DateTime(2026, 3, 1), posted = new DateTime(2026, 3, 2);
			// Operator has a trailing space, and the expected "u01/..." shows it trimmed and
			// joined to OperatorUserName, not OperatorName. PostUser pairs with PostUserName.
			bill.Rows.Add("u01 ", "张三", "Zhang", "SYSTEM", "管理员", "1", input, posted);

			Client.ShowOperateInfo(manager, bill, EditStatus.Browse);
			Assert.Equal(new[] { "u01/张三", input.ToShortDateString(), "SYSTEM/管理员", posted.ToShortDateString() },
				Values.Select(tag => manager.GetBarItem(tag).Caption));
			// With Posted "1" while browsing, only Add and UnPost are enabled, since the charge
			// flags start false.
			Assert.Equal(new[] { ToolbarItems.Add, ToolbarItems.UnPost }, Enabled(manager));

			manager.SetBarItemStatusByCharge(true, true);
			// An empty clone keeps the columns but no row, so every value item blanks and the
			// charge flags set just before are cleared.
			Client.ShowOperateInfo(manager, bill.Clone(), EditStatus.Browse);
			Assert.All(Values, tag => Assert.Equal("", manager.GetBarItem(tag).Caption));
			Assert.Empty(Enabled(manager).Intersect(new[] { ToolbarItems.UnPost, ToolbarItems.Charge, ToolbarItems.UnCharge }));

			bill.Rows[0]["Posted"] = "0";
			Client.ShowOperateInfo(manager, bill, EditStatus.Browse);
			// Unposted and browsing; Charge and UnCharge stay off after the reset above.
			Assert.Equal(new[] { ToolbarItems.Add, ToolbarItems.Edit, ToolbarItems.Delete, ToolbarItems.Post }, Enabled(manager));
			Client.ShowOperateInfo(manager, bill, EditStatus.Edit);
			// Editing enables only Save and Cancel, whatever the posted flag.
			Assert.Equal(new[] { ToolbarItems.Save, ToolbarItems.Cancel }, Enabled(manager));
		}

		[Fact]
		public void J9_InitCombobox_lists_the_named_or_the_first_column()
		{
			ComboBoxEdit combo = new ComboBoxEdit();
			DataTable table = new DataTable();
			table.Columns.Add("Code");
			table.Columns.Add("Name");
			table.Rows.Add("A", "甲");
			table.Rows.Add("B", "乙");
			Client.InitCombobox(combo, table, "Name");
			Assert.Equal(new object[] { "甲", "乙" }, combo.Items.Cast<object>());
			// A blank column name falls back to the first column, and each call replaces the items
			// rather than adding to them.
			Client.InitCombobox(combo, table, " ");
			Assert.Equal(new object[] { "A", "B" }, combo.Items.Cast<object>());
			Client.InitCombobox(combo, null, "Name");
			Assert.Empty(combo.Items);
		}

		[Fact]
		public void J10_GetExceptionMessage_reads_the_inner_message()
		{
			string text = new Exception("outer", new InvalidOperationException("boom")).ToString();
			// Exception.ToString puts the inner exception after " ---> ", as in "... --->
			// System.InvalidOperationException: boom". The helper returns that message with
			// padding, hence the Trim. Text with no inner part gives "".
			Assert.Equal("boom", Client.GetExceptionMessage(text).Trim());
			Assert.Equal("", Client.GetExceptionMessage("System.Exception: boom"));
		}

		[Fact]
		public void J11_Filters_skip_empty_values_and_trim_the_others()
		{
			DataTable filter = Client.GetFilterDataSet().Tables[0];
			// Null, DateTime.MinValue and whitespace values add no row, and the other values are
			// trimmed.
			Client.AddFilter("Code", null, filter);
			Client.AddFilter("Date", DateTime.MinValue, filter);
			Client.AddFilter("Name", "  ", filter);
			Client.AddFilter("Code", " A01 ", filter);
			// The four-argument form stores its third argument as CompareType, while the shorter
			// one stores 0.
			Client.AddFilter("Qty", null, 2, filter);
			Client.AddFilter("Qty", 5, 2, filter);
			DataTable chosen = new DataTable();
			chosen.Columns.Add("Goods_No");
			chosen.Rows.Add("G01");
			chosen.Rows.Add("G02");
			Client.AddFilterFromDataTable(filter, "Goods", "Goods_No", chosen);
			// Adds one row per table row, read from the named column; a null table adds none.
			Client.AddFilterFromDataTable(filter, "Goods", "Goods_No", null);
			Assert.Equal(new[] { "Code=A01:0", "Qty=5:2", "Goods=G01:0", "Goods=G02:0" }, Criteria(filter));
		}

		[Fact]
		public void J12_Multi_and_single_select_criteria_go_under_the_id()
		{
			ButtonEditMultiSelect goods = new ButtonEditMultiSelect();
			goods.SelectProperties.DataSource = new DataTable();
			goods.SelectProperties.DataSource.Columns.Add("Goods_No");
			foreach (string key in new[] { "G01", "G02", "G03" })
				goods.SelectProperties.DataSource.Rows.Add(key);
			goods.SelectProperties.SelectedRows.Add(goods.SelectProperties.DataSource.Rows[0]);
			goods.SelectProperties.SelectedRows.Add(goods.SelectProperties.DataSource.Rows[2]);
			DataTable filter = Client.GetFilterDataSet().Tables[0];
			// Multi-select adds one criterion per selected row, in SelectedRows order.
			Client.AddFilterFromButtonEditMultiSelect(filter, "Goods", "Goods_No", goods);
			goods.IsSingleSelect = true;
			goods.Text = "G02";
			// In single-select mode the text is used instead: SelectedRows still holds G01 and
			// G03, yet only G02 is added.
			Client.AddFilterFromButtonEditMultiSelect(filter, "Goods", "Goods_No", goods);
			Assert.Equal(new[] { "Goods=G01:0", "Goods=G03:0", "Goods=G02:0" }, Criteria(filter));
		}

		[Fact]
		public void J13_Only_SYSTEM_in_any_case_is_the_super_user()
		{
			Assert.True(Client.IsSuperAdministrator("System"));
			Assert.False(Client.IsSuperAdministrator("u01"));
		}

		[Fact]
		public void J15_GetWaitDialogForm_shows_the_caption_runs_the_work_and_closes()
		{
			List<string> captions = new List<string>();
			// Reads the caption of the one open WaitDialogForm, so the dialog is up while the work
			// runs.
			Client._WaitDialogDelegate work = () => captions.Add(Application.OpenForms.OfType<WaitDialogForm>().Single().Caption);
			// A null caption gets the default one.
			Client.GetWaitDialogForm(work, null);
			// A failing work item still throws to the caller.
			Assert.Throws<InvalidOperationException>(() => Client.GetWaitDialogForm(() => { work(); throw new InvalidOperationException(); }, "导出中"));
			Assert.Equal(new[] { "请稍等片刻···", "导出中" }, captions);
			// Both calls, the failing one included, leave no wait dialog open.
			Assert.Empty(Application.OpenForms.OfType<WaitDialogForm>());
		}

		[Fact]
		public void J20_Message_boxes_show_the_text_under_the_title_or_its_default()
		{
			List<string> shown = new List<string>();
			// One answer per message box below; the assertion expects each box to add its title
			// and text to shown.
			Dialogs.Answer(Dialogs.Ok(shown), Dialogs.Ok(shown), Dialogs.Ok(shown), Dialogs.Ok(shown), Dialogs.Ok(shown));
			Client.ShowWarning("w", "");
			Client.ShowMessage("m", null);
			Client.ShowError("e", "");
			Client.ShowQuestion("q", "");
			// An empty or null title gives each kind its own default, while a given title is used
			// as is.
			Client.ShowMessage("t", "标题");
			Assert.Equal(new[] { "警告信息: w", "提示信息: m", "错误信息: e", "未知信息: q", "标题: t" }, shown);
		}
	}
}
