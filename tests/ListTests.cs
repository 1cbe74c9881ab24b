/*
 * Checks the list getters and picker setups of Client for warehouses, suppliers, goods, shops,
 * companies and currencies. Each test runs as user u01 of organisation 01 unless it switches user.
 * Getters are checked by the keys in the first column of the table they return. Pickers are
 * checked through Pick, which opens the picker's list form and picks a row. The test then reads
 * back the picker's EditValue and Text.
 */
using System;
using System.Data;
using System.Linq;
using System.Windows.Forms;
using Torvoza.Controls;
using Torvoza.Core;
using Xunit;

namespace Torvoza.Eip.Tests
{
	/// <summary>
	/// J3 to J8 against the FGS stand-in's data: user u01 of organisation 01, and SYSTEM.
	/// </summary>
	public class ListTests
	{
		/// <summary>
		/// xUnit builds a new instance for each test, so every test starts as u01 and 01 even after
		/// J3 or J4 changed UserID.
		/// </summary>
		public ListTests()
		{
			GlobalObject.UserID = "u01";
			GlobalObject.OrganizationID = "01";
		}

		static string[] Keys(DataTable table)
		{
			// Convert.ToString turns a DBNull key into an empty string.
			return table.Rows.Cast<DataRow>().Select(row => Convert.ToString(row[0])).ToArray();
		}

		/// <summary>
		/// Opens the picker's list, notes the keys that it lists, narrows it to key and picks that row.
		/// </summary>
		static string[] Pick(SelectControl picker, string key)
		{
			// listed stays null if no list form opens.
			string[] listed = null;
			using (Form owner = new Form())
			{
				owner.Controls.Add(picker);
				owner.Show();
				// Answer runs after owner is shown, so owner is already in its set of known forms.
				// The first new form it answers is the list.
				Dialogs.Answer(form =>
				{
					SelectListForm list = (SelectListForm)form;
					// Keys are taken before the filter is set, so listed holds the full list.
					listed = list.Grid.Rows.Cast<DataGridViewRow>().Select(row => Convert.ToString(row.Cells[0].Value)).ToArray();
					list.FilterBox.Text = key;
					Dialogs.Click(list, "确定");
				});
				// The list form opens from this click, and the queued answer runs from the timer
				// while it is open.
				picker.Button.PerformClick();
			}
			return listed;
		}

		[Fact]
		public void J3_Warehouses_follow_rights_edit_right_organisation_and_super_user()
		{
			Assert.Equal(new[] { "W01", "W02", "W03" }, Keys(Client.GetListWarehouse("u01", false, null, false)));
			Assert.Equal(new[] { "W01", "W03" }, Keys(Client.GetListWarehouse("u01", true, null, false)));
			Assert.Equal(new[] { "W01", "W02" }, Keys(Client.GetListWarehouse("u01", false, null, true)));
			// As system, W05 also appears, a warehouse u01 could not see.
			GlobalObject.UserID = "system";
			SelectControl picker = new SelectControl();
			Client.InitSelectWarehouse("system", false, null, picker, null);
			Assert.Equal(new[] { "W01", "W02", "W03", "W05" }, Pick(picker, "W05"));
			Assert.Equal("W05", picker.EditValue);
			Assert.Equal("南仓", picker.Text);
		}

		[Fact]
		public void J4_Suppliers_follow_rights_edit_right_and_organisation_without_a_super_user()
		{
			Assert.Equal(new[] { "S01" }, Keys(Client.GetListSupplier("u01", true, null, false)));
			Assert.Equal(new[] { "S01" }, Keys(Client.GetListSupplier("u01", false, null, true)));
			SelectControl picker = new SelectControl();
			Client.InitSelectSupplier("u01", false, null, picker, null);
			Assert.Equal(new[] { "S01", "S02" }, Pick(picker, "S02"));
			Assert.Equal("S02", picker.EditValue);
			Assert.Equal("北辰", picker.Text);
			// For SYSTEM the getter gives just S04, not a superset of u01's suppliers.
			GlobalObject.UserID = "SYSTEM";
			Assert.Equal(new[] { "S04" }, Keys(Client.GetListSupplier("SYSTEM", false, null, false)));
		}

		[Fact]
		public void J5_Goods_follow_rights_and_leave_out_TZ_goods_when_asked()
		{
			Assert.Equal(new[] { "G01" }, Keys(Client.GetListGoods("u01", null, true)));
			SelectControl picker = new SelectControl();
			Client.InitSelectGoods("u01", null, picker, null);
			Assert.Equal(new[] { "G01", "G02" }, Pick(picker, "G02"));
			Assert.Equal("G02", picker.EditValue);
			Assert.Equal("羊毛大衣", picker.Text);
		}

		[Fact]
		public void J6_Shops_follow_rights_edit_right_and_organisation()
		{
			Assert.Equal(new[] { "C01" }, Keys(Client.GetListCustomer("u01", true, null, false)));
			Assert.Equal(new[] { "C01" }, Keys(Client.GetListCustomer("u01", false, null, true)));
			SelectControl picker = new SelectControl();
			Client.InitSelectCustomer("u01", false, null, picker, null);
			Assert.Equal(new[] { "C01", "C02" }, Pick(picker, "C02"));
			Assert.Equal("C02", picker.EditValue);
			Assert.Equal("西湖", picker.Text);
		}

		[Fact]
		public void J7_Companies_follow_rights_and_organisation_and_keep_shut_out_ones()
		{
			Assert.Equal(new[] { "CO1" }, Keys(Client.GetListCompany("u01", null, true)));
			SelectControl picker = new SelectControl();
			Client.InitSelectCompany("u01", null, picker, null);
			Assert.Equal(new[] { "CO1", "CO2" }, Pick(picker, "CO2"));
			Assert.Equal("CO2", picker.EditValue);
			Assert.Equal("北分", picker.Text);
		}

		[Fact]
		public void J8_The_currency_picker_lists_DictCurrency_and_gives_the_currency()
		{
			SelectControl picker = new SelectControl();
			Client.InitSelectCurrency(picker, null);
			Assert.Equal(new[] { "RMB", "USD", "HKD" }, Pick(picker, "USD"));
			Assert.Equal("USD", picker.EditValue);
			// For a currency, the text shown is the code itself.
			Assert.Equal("USD", picker.Text);
		}
	}
}
