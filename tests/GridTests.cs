/*
 * Tests the grid and export helpers of Client against a small in-memory table whose first and
 * third rows share ID "1". Dialogs.Answer is always set up before the call that opens a modal save
 * dialog or message box, because that call only returns once its dialogs are closed. The answers
 * then run from a timer in the order they are queued. Exports go to fresh temp files whose lines
 * are then compared as tab-separated text.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Data;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using DevExpress.XtraGrid.Views.Grid;
using Xunit;

namespace Torvoza.Eip.Tests
{
	public class GridTests
	{
		/// <summary>
		/// Rows 0 and 2 share ID "1", so tests can tell "first match" from "every match".
		/// AcceptChanges leaves each row Unchanged, so a later Delete only marks it as Deleted.
		/// </summary>
		static DataTable Table()
		{
			DataTable table = new DataTable();
			table.Columns.Add("ID");
			table.Columns.Add("Name");
			table.Rows.Add("1", "甲");
			table.Rows.Add("2", "O'Neil");
			table.Rows.Add("1", "丙");
			table.AcceptChanges();
			return table;
		}

		/// <summary>
		/// Select() with no filter returns current rows only, so rows marked Deleted are left out
		/// even though they stay in table.Rows.
		/// </summary>
		static string[] Names(DataTable table)
		{
			return table.Select().Select(row => (string)row["Name"]).ToArray();
		}

		static string TempFile()
		{
			// A GUID name gives each call its own file, so runs never read each other's output.
			return Path.Combine(Path.GetTempPath(), Guid.NewGuid() + ".xls");
		}

		[Fact]
		public void J14_GetGridViewExportToExcel_writes_the_grid_to_the_chosen_file()
		{
			GridView view = new GridView { DataSource = Table() };
			view.Columns["Name"].Caption = "名称";
			List<string> shown = new List<string>();
			string saved = TempFile(), opened = TempFile();
			// This timer is not disposed here. It stops itself after its second answer, which
			// records the message box into shown.
			Dialogs.Answer(Dialogs.Save(saved), Dialogs.Ok(shown));
			Client.GetGridViewExportToExcel(view);
			Assert.Equal(new[] { "ID\t名称", "1\t甲", "2\tO'Neil", "1\t丙" }, File.ReadAllLines(saved));
			// The message box has an empty title, so the recorded entry starts with ": ".
			Assert.Equal(new[] { ": 导出成功" }, shown);

			// The same view is exported again with the extra flag set. The saved file must match
			// the first export even if opening it fails.
			using (Dialogs.Answer(Dialogs.Save(opened), Dialogs.Ok(shown)))
			{
				try
				{
					Client.GetGridViewExportToExcel(view, true);
				}
				catch (Win32Exception)
				{
					// Mono has no program to hand a data file to.
				}
			}
			Assert.Equal(File.ReadAllLines(saved), File.ReadAllLines(opened));

			// Clone copies the columns but no rows. Any form that opens is recorded and closed.
			using (Dialogs.Answer(form => { shown.Add(form.Text); form.Close(); }))
				Client.GetGridViewExportToExcel(new GridView { DataSource = Table().Clone() }, false);
			// shown still holds only the first message, so the later exports added none. In
			// particular, the grid with no rows opened no form.
			Assert.Single(shown);
		}

		[Fact]
		public void J16_GetGridViewAddNewRow_starts_a_list_or_adds_to_one()
		{
			DataTable bill = Table(), list = Table();
			Assert.Equal(new[] { "O'Neil" }, Names(Client.GetGridViewAddNewRow(null, bill.Rows[1])));
			Assert.Null(Client.GetGridViewAddNewRow(list, bill.Rows[1]));
			// The row is appended to the given list, so O'Neil is now listed twice.
			Assert.Equal(new[] { "甲", "O'Neil", "丙", "O'Neil" }, Names(list));
		}

		[Fact]
		public void J17_GetGridViewDeleteRow_deletes_the_first_match_only()
		{
			DataTable table = Table();
			GridView view = new GridView { DataSource = table };
			Client.GetGridViewDeleteRow(view, "ID", "1");
			// An ID that matches nothing leaves the table as it was and throws nothing.
			Client.GetGridViewDeleteRow(view, "ID", "9");
			// Only row 0 (ID "1") is gone; row 2, which has the same ID, stays.
			Assert.Equal(new[] { "O'Neil", "丙" }, Names(table));
		}

		[Fact]
		public void J18_SetGridViewCaptionColumn_sets_captions_and_hides_the_others_when_asked()
		{
			GridView view = new GridView { DataSource = Table() };
			Dictionary<string, string> captions = new Dictionary<string, string> { { "Name", "名称" } };
			Client.SetGridViewCaptionColumn(view, "", captions, false);
			Assert.Equal("名称", view.Columns["Name"].Caption);
			Assert.True(view.Columns["ID"].Visible);
			Client.SetGridViewCaptionColumn(view, "", captions, true);
			// With the last argument true, columns missing from the dictionary are hidden.
			Assert.False(view.Columns["ID"].Visible);
			Assert.True(view.Columns["Name"].Visible);
		}

		[Fact]
		public void J19_SetGirdViewFocusRow_focuses_the_first_match()
		{
			GridView view = new GridView { DataSource = Table().DefaultView };
			Client.SetGirdViewFocusRow(view, "Name", "O'Neil");
			Assert.Equal(1, view.FocusedRowHandle);
			// A value that matches no row leaves the focus where it was, at handle 1.
			Client.SetGirdViewFocusRow(view, "Name", "无");
			Assert.Equal(1, view.FocusedRowHandle);
			Client.SetGirdViewFocusRow(view, "ID", "1");
			Assert.Equal(0, view.FocusedRowHandle);

			// The view drops 甲 and sorts by ID descending, giving O'Neil (2) then 丙 (1). ID "1"
			// therefore sits at handle 1, which shows handles follow view order rather than table
			// order.
			view = new GridView { DataSource = new DataView(Table(), "Name <> '甲'", "ID DESC", DataViewRowState.CurrentRows) };
			Client.SetGirdViewFocusRow(view, "ID", "1");
			Assert.Equal(1, view.FocusedRowHandle);
		}

		[Fact]
		public void J21_ExportToExcel_saves_title_criteria_header_rows_and_time()
		{
			// The columns get default names and only captions, and the header row is built from
			// those captions.
			DataTable goods = new DataTable();
			foreach (string caption in new[] { "货品编号", "货品名称", "颜色", "尺码" })
				goods.Columns.Add().Caption = caption;
			goods.Rows.Add("G01", "棉衬衫", "白", "M");
			Dictionary<string, string> criteria = new Dictionary<string, string> { { "仓库", "W01" }, { "供应商", "S01" }, { "公司", "CO1" } };
			string file = TempFile();
			List<string> shown = new List<string>();
			Dialogs.Answer(Dialogs.Save(file), Dialogs.Ok(shown));
			Client.ExportToExcel(criteria, goods, "货品");
			// The expected layout is: a title row padded to four cells, then criteria two pairs to
			// a row, with blank rows between these blocks, followed by the caption header and the
			// data.
			Assert.Equal(new[] { "货品\t\t\t", "\t\t\t", "仓库\tW01\t供应商\tS01", "\t\t\t", "公司\tCO1\t\t", "\t\t\t",
				"货品编号\t货品名称\t颜色\t尺码", "G01\t棉衬衫\t白\tM", "\t\t\t" }, File.ReadAllLines(file).Take(9));
			// Only the date is checked, because the time of export changes between runs.
			Assert.StartsWith("\t导出时间：" + DateTime.Now.ToString("yyyy/MM/dd"), File.ReadAllLines(file)[9]);
			Assert.Equal(new[] { "提示信息: 已导出文件：" + file }, shown);

			// Cancel closes the save dialog. The queued OK answer is never used, and Single shows
			// no message box appeared.
			using (Dialogs.Answer(form => Dialogs.Click(form, "Cancel"), Dialogs.Ok(shown)))
				Client.ExportToExcel(criteria, goods, "货品");
			Assert.Single(shown);
		}
	}
}
