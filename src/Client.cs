/*
 * Static helpers for the client's WinForms and DevExpress screens. Lookup lists start from a
 * criteria table made by GetFilterDataSet and filled by AddFilter with ID/Data/CompareType rows;
 * that table goes to the Find method of Warehouse, Supply, Goods, Customer or Company, and the
 * result is cut down to distinct rows over the chosen columns. The InitSelect methods bind those
 * lists to a SelectControl and set its display, value, caption and column lists. The user and
 * organization come from GlobalObject. ShowOperateInfo fills the value items that InitStatusBar
 * inserts, so a screen runs InitStatusBar first. The rest are grid helpers, message boxes, a wait
 * dialog and two Excel exports.
 */
using System;
using System.Data;
using System.Windows.Forms;
using System.Text.RegularExpressions;

using DevExpress.XtraEditors;
using DevExpress.XtraEditors.Controls;
using DevExpress.XtraGrid.Columns;
using DevExpress.XtraGrid.Views.Grid;
using DevExpress.XtraBars;
using DevExpress.Utils;
using Microsoft.Office.Interop.Excel;
using DataTable = System.Data.DataTable;

using Torvoza.Core;
using Torvoza.Common;
using Torvoza.Fgs.Agent;
using Torvoza.Controls;
using Torvoza.Controls.FormBill;


namespace Torvoza.Eip
{
	/// <summary>
	///　类   名： Client
	///　描   述： Client客户端公共类
	/// </summary>
	public class Client
	{
		#region 代理方法

		/// <summary>
		/// Parameterless unit of work that GetWaitDialogForm runs while its dialog is open.
		/// </summary>
		public delegate void _WaitDialogDelegate();
		#endregion

		#region 界面通用

		#region InitStatusBar

		/// <summary>
		/// Inserts label/value pairs. Each value item starts with an empty caption, and
		/// ShowOperateInfo later finds it by its StatusbarItems key to fill it.
		/// </summary>
		public static void InitStatusBar(ToolbarManager barManager,Bar barStatus)
		{
			barManager.InsertToolBarItem(barStatus,"操作员:",null, null, StatusbarItems.OperatorName);            
			barManager.InsertToolBarItem(barStatus, "",null, null, StatusbarItems.OperatorUserName); 

			barManager.InsertToolBarItem(barStatus, "录入日期:", null, null, StatusbarItems.InputDate);
			barManager.InsertToolBarItem(barStatus, "",null, null, StatusbarItems.InputDateText);
			
			BarButtonItem item = barManager.InsertToolBarItem(barStatus, "审核人:",null, null, StatusbarItems.PostUserName);			        
			// Starts a new group at the reviewer label, so the review user and review date sit
			// apart from the operator and entry-date items.
			item.Links[0].BeginGroup = true;
			barManager.InsertToolBarItem(barStatus, "", null, null, StatusbarItems.PostUserText);
			
			barManager.InsertToolBarItem(barStatus, "审核日期:", null, null, StatusbarItems.PostDate);
			barManager.InsertToolBarItem(barStatus, "",null, null, StatusbarItems.PostDateText);

		}

		#endregion

		#region 选择类

		#region InitSelectWarehouse
		/// <summary>
		/// 装入仓库
		/// </summary>
		/// <param name="userNo">用户编号</param>
		public static void InitSelectWarehouse(string userNo, bool isEdit,string[] fields,
											   SelectControl selectControl,DataTable datasource)
		{
			// A table passed by the caller is bound as given, with no query. Otherwise the list is
			// loaded without the organization filter.
			if (datasource == null)
				datasource = GetListWarehouse(userNo, isEdit, fields,false);

			// Whatever table is bound must have Warehouse_No and Warehouse_Na columns, because the
			// display, value and field lists below name them.
			selectControl.DataSource = datasource;
			selectControl.DisplayMember = "Warehouse_Na";
			selectControl.ValueMember = "Warehouse_No";
			selectControl.FilterCaption = "仓库编号";
			// FieldCaptionList and FieldList are parallel: caption i heads column i.
			selectControl.FieldCaptionList = new string[] { LanguageManager.GetLanguage("", "", "仓库编号"),
				LanguageManager.GetLanguage("", "", "仓库名称")};
			selectControl.FieldList = new string[] { "Warehouse_No",
            "Warehouse_Na" };												                    
		}
		#endregion

		#region InitSelectSupplier
		/// <summary>
		/// 装入供应商
		/// </summary>
		public static void InitSelectSupplier(string userNo,bool isEdit,string[] fields,
											  SelectControl selectControl, DataTable datasource)
		{
			// Same pattern as the warehouse picker: the caller's table is used when given, and
			// otherwise the supplier list is loaded without the organization filter.
			if (datasource == null)
				datasource = GetListSupplier(userNo, isEdit, fields,false);

			selectControl.DataSource = datasource;
			// The picker shows the supplier abbreviation but stores the supplier number.
			selectControl.DisplayMember = "Supply_Abv";
			selectControl.ValueMember = "Supply_No";
			selectControl.FilterCaption = LanguageManager.GetLanguage("", "", "供应商编号");
			selectControl.FieldCaptionList = new string[] { LanguageManager.GetLanguage("", "", "供应商编号"), 
				LanguageManager.GetLanguage("", "", "供应商简称"), 
				LanguageManager.GetLanguage("", "", "供应商名称") };
			selectControl.FieldList = new string[] { "Supply_No",
            "Supply_Abv",
            "Supply_Na" };
		}
		#endregion

		#region InitSelectGoods
		/// <summary>
		/// 装入货品
		/// </summary>
		/// <param name="userNo">用户编号</param>
		public static void InitSelectGoods(string userNo,string[] fields,
										   SelectControl selectControl, DataTable datasource)
		{
			// Loads goods without the FilterGoods_TZ criterion unless the caller supplied a table.
			if (datasource == null)
				datasource = GetListGoods(userNo, fields,false);

			selectControl.DataSource = datasource;
			selectControl.DisplayMember = "Goods_name";
			selectControl.ValueMember = "Goods_no";
			selectControl.FilterCaption = "货品编号";
			selectControl.FieldCaptionList = new string[] { LanguageManager.GetLanguage("", "", "货品编号"), 
				LanguageManager.GetLanguage("", "", "货品名称")};
			selectControl.FieldList = new string[] { "Goods_no",
            "Goods_name" };
		}
		#endregion

		#region InitSelectCustomer
		/// <summary>
		/// 装入店铺
		/// </summary>
		/// <param name="userNo">用户编号</param>
		public static void InitSelectCustomer(string userNo, bool isEdit, string[] fields,
											  SelectControl selectControl, DataTable datasource)
		{
			// The picker shows Abbrev but stores Customer_ID. The caption order (number, name,
			// short name) matches the FieldList order below.
			if (datasource == null)
				datasource = GetListCustomer(userNo, isEdit, fields,false);

			selectControl.DataSource = datasource;
			selectControl.DisplayMember = "Abbrev";
			selectControl.ValueMember = "Customer_ID";
			selectControl.FilterCaption = LanguageManager.GetLanguage("", "", "店铺编号");
			selectControl.FieldCaptionList = new string[] { LanguageManager.GetLanguage("", "", "店铺编号"),
				LanguageManager.GetLanguage("", "", "店铺名称"), 
				LanguageManager.GetLanguage("", "", "店铺简称") };
			selectControl.FieldList = new string[] { "Customer_ID",
            "Customer_Na",            
			"Abbrev"   
            };
		}
		#endregion

		#region InitSelectCurrency
		/// <summary>
		/// 装入币种
		/// </summary>
		public static void InitSelectCurrency(SelectControl selectControl, DataTable datasource)
		{
			//可取出多币种
			if (datasource == null)
				datasource = Torvoza.Fgs.Agent.Generic.GetTableData("DictCurrency");

			// The currency table is bound without any user or organization filter, so every row
			// GetTableData returns is offered.
			selectControl.DataSource = datasource;
			// The picker displays and stores the currency code.
			selectControl.DisplayMember = "Currency";
			selectControl.ValueMember = "Currency";
			selectControl.FilterCaption = LanguageManager.GetLanguage("", "", "币种");
			// The grid shows the rate and default flag next to each code.
			selectControl.FieldCaptionList = new string[] { LanguageManager.GetLanguage("", "", "币种"),
				LanguageManager.GetLanguage("", "", "汇率"), 
				LanguageManager.GetLanguage("", "", "默认") };
			selectControl.FieldList = new string[] { "Currency",
				"Huilv",
            "SetDefault" };
		}

		#endregion

		#region InitSelectCompany
		public static void InitSelectCompany(string userNo, string[] fields,
											 SelectControl selectControl, DataTable datasource)
		{
			// Company rows are loaded without the organization filter when no table is passed.
			if (datasource == null)
				datasource = GetListCompany(userNo, fields,false);

			selectControl.DataSource = datasource;
			selectControl.DisplayMember = "Company_abv";
			selectControl.ValueMember = "Company_ID";
			selectControl.FilterCaption = LanguageManager.GetLanguage("", "", "公司编号");
			selectControl.FieldCaptionList = new string[] { LanguageManager.GetLanguage("", "", "公司编号"), 
				LanguageManager.GetLanguage("", "", "公司简称"), 
				LanguageManager.GetLanguage("", "", "公司名称") };
			selectControl.FieldList = new string[] { "Company_ID",
            "Company_abv",
            "Company_Na" };
		}

		#endregion

		#endregion

		#region InitCombo
		/// <summary>
		/// Clears the items first, so a null table leaves the combo empty. When fieldName is blank
		/// after trimming, the first column is used; otherwise the named column must exist.
		/// </summary>
		public static void InitCombobox(ComboBoxEdit comboBox, DataTable dt, string fieldName)
		{
			comboBox.Properties.Items.Clear();
			if (dt == null) return;

			string strReturn = "";
			// fieldName must not be null, since Trim is called on it. A blank or whitespace name
			// selects column 0.
			string strName = fieldName.Trim();
			bool isName = (strName.Length > 0);
			foreach (DataRow dr in dt.Rows)
			{
				// Every row adds one item, so repeated values appear more than once.
				strReturn = (isName) ? ConvertService.ConvertToString(dr[strName]) : ConvertService.ConvertToString(dr[0]);
				comboBox.Properties.Items.Add(strReturn);
			}
		}

		#endregion

		/// <summary>
		/// 获取异常信息的内部消息（InnerException.Message）
		/// </summary>
		/// <param name="inMessage">异常信息</param>
		public static string GetExceptionMessage(string inMessage)
		{
			// Finds the first "--->" followed by one non-colon character and the rest of that line
			// up to a newline. Text with no such line ends in a match with an empty value.
			Match matchResult = Regex.Match(inMessage, @"--->[^:](.*)\n");
			if (!string.IsNullOrEmpty(matchResult.Value))
			{
				string tmpStr = matchResult.Value;
				// Drops the trailing newline and keeps the text after the first colon. For "--->
				// System.IO.IOException: disk full\n" the result is " disk full", leading space
				// included. With no colon, IndexOf gives -1, so the whole match minus the newline
				// is returned.
				return tmpStr.Remove(tmpStr.Length - 1, 1).Substring(tmpStr.IndexOf(':') + 1);
			}
			else
			{
				return "";
			}
		}

		#region 通用方法

		#region GetListWarehouse
		/// <summary>
		/// 得到仓库列表
		/// </summary>
		/// <param name="userNo">操作员或授权的操作员</param>
		/// <returns>DataTable</returns>
		public static DataTable GetListWarehouse(string userNo, bool isEdit, string[] fields, bool IsFilterOrganizationID)
		{

			// The criteria table starts empty. Each AddFilter call below adds one row unless its
			// value is empty.
			DataSet dsFilter = GetFilterDataSet();
            //Filter IsOwnMessage - self
            AddFilter("__Userno", userNo, dsFilter.Tables[0]);

			// These two checks exclude each other. An ordinary user with the flag set gets the
			// organization filter, and the super user without the flag gets CheckSuperRight. The
			// other two combinations add neither.
			if (IsFilterOrganizationID
				&& !Client.IsSuperAdministrator(GlobalObject.UserID))
                AddFilter("OrganizationID", GlobalObject.OrganizationID, dsFilter.Tables[0]);

			if (!IsFilterOrganizationID
				&& Client.IsSuperAdministrator(GlobalObject.UserID))
                AddFilter("CheckSuperRight", 1, dsFilter.Tables[0]);

			if (isEdit)
                AddFilter("IsEditRight", "1", dsFilter.Tables[0]);

			// Shutout "0" is always added, so the query carries that criterion on every call.
			AddFilter("Shutout", "0", dsFilter.Tables[0]);

			DataTable tmpData = Warehouse.Find(dsFilter);

			if (fields == null)
				fields = new string[] { "Warehouse_No", "Warehouse_Na" };

			// ToTable(true, fields) keeps only the named columns and removes duplicate rows over
			// them. A name missing from the result makes ToTable throw.
			DataTable data = tmpData.DefaultView.ToTable(true, fields);

			data.TableName = "Warehouse";
			return data;
		}
		#endregion

		#region GetListSupplier
		/// <summary>
		/// 获取供应商列表
		/// </summary>
		public static DataTable GetListSupplier(string userNo, bool isEdit, string[] fields, bool IsFilterOrganizationID)
		{

			// Unlike the warehouse query, the user criterion here is taken from
			// GlobalObject.UserID.
			DataSet dsFilter = GetFilterDataSet();

            //Filter IsOwnMessage - self
			AddFilter("__UserNo", GlobalObject.UserID, dsFilter.Tables[0]);

			// The organization criterion is added only for a non-super user with the flag set. No
			// CheckSuperRight criterion is used here.
			if (IsFilterOrganizationID
				&& !Client.IsSuperAdministrator(GlobalObject.UserID))
                AddFilter("organizationid", GlobalObject.OrganizationID, dsFilter.Tables[0]);

			if (isEdit)
                AddFilter("IsEditRight", "1", dsFilter.Tables[0]);

			AddFilter("Shutout", "0", dsFilter.Tables[0]);

			DataTable tmpData = Supply.Find(dsFilter);

			if (fields == null)
				fields = new string[] { "Supply_No", "Supply_Abv", "Supply_Na" };

			DataTable data = tmpData.DefaultView.ToTable(true, fields);

			data.TableName = "Supply";
			return data;
		}
		#endregion

		#region GetListGoods
		public static DataTable GetListGoods(string userNo, string[] fields, bool IsFilterGoods_TZ)
		{
			// The criteria rows are written through the filterData alias, which is the same table
			// as dsFilter.Tables[0].
			DataSet dsFilter = GetFilterDataSet();
			DataTable filterData = dsFilter.Tables[0];

			//Filter IsOwnMessage - self
            AddFilter("__UserNo", GlobalObject.UserID, filterData);
			AddFilter("Shutout", "0", filterData);

			// FilterGoods_TZ is added as the integer 1, which AddFilter stores as the string "1".
			if (IsFilterGoods_TZ)
                AddFilter("FilterGoods_TZ", 1, filterData);

			// Goods.Find returns a DataSet, and only its first table is projected.
			DataSet tmpDataSet = Goods.Find(dsFilter);

			if (fields == null)
				fields = new string[] { "Goods_No", "Goods_Name" };

			DataTable data = tmpDataSet.Tables[0].DefaultView.ToTable(true, fields);

			data.TableName = "Goods";
			return data;
		}
		#endregion

		#region GetListCustomer
		public static DataTable GetListCustomer(string userNo, bool isEdit, string[] fields, bool IsFilterOrganizationID)
		{

			// Builds the same user, organization, edit-right and Shutout criteria as the supplier
			// list, in the same order.
			DataSet dsFilter = GetFilterDataSet();

            //Filter IsOwnMessage - self
			AddFilter("__UserNo", GlobalObject.UserID, dsFilter.Tables[0]);

			if (IsFilterOrganizationID
				&& !Client.IsSuperAdministrator(GlobalObject.UserID))
				AddFilter("OrganizationID", GlobalObject.OrganizationID, dsFilter.Tables[0]);

			if (isEdit)
				AddFilter("IsEditRight", "1", dsFilter.Tables[0]);

			AddFilter("Shutout", "0", dsFilter.Tables[0]);

			DataTable tmpData = Customer.Find(dsFilter);

			if (fields == null)
				fields = new string[] { "Customer_ID", "Abbrev", "Customer_na" };

			DataTable data = tmpData.DefaultView.ToTable(true, fields);

			data.TableName = "Customer";
			return data;
		}
		#endregion

		#region GetListCompany
		/// <summary>
		/// Unlike the other lists, this one adds no IsEditRight or Shutout criterion.
		/// </summary>
		public static DataTable GetListCompany(string userNo, string[] fields, bool IsFilterOrganizationID)
		{

			DataSet dsFilter = GetFilterDataSet();

            //Filter IsOwnMessage - self
			AddFilter("__UserNo", GlobalObject.UserID, dsFilter.Tables[0]);

			if (IsFilterOrganizationID
				&& !Client.IsSuperAdministrator(GlobalObject.UserID))
                AddFilter("OrganizationID", GlobalObject.OrganizationID,dsFilter.Tables[0]);

			DataTable tmpData = Company.Find(dsFilter);

			if (fields == null)
				fields = new string[] { "Company_ID", "Company_Abv", "Company_Na" };

			DataTable data = tmpData.DefaultView.ToTable(true, fields);
			data.TableName = "Company";

			return data;
		}

		#endregion

		#region 过滤器方法

		/// <summary>
		/// Creates the criteria table that AddFilter fills. Every lookup reads its criteria from
		/// Tables[0].
		/// </summary>
		public static DataSet GetFilterDataSet()
		{
			DataSet ds = new DataSet();
			DataTable filterData = new DataTable();
			ds.Tables.Add(filterData);

			filterData.Columns.Add("ID", typeof(string));
			filterData.Columns.Add("Data", typeof(string));
			filterData.Columns.Add("CompareType", typeof(int));

			return ds;
		}

		#endregion

		#region 格栅导出
		public static void GetGridViewExportToExcel(GridView gridView ) 
		{
			// An empty grid exports nothing and shows no message.
			if (gridView.RowCount == 0)
				return;

			SaveFileDialog SaveFileDialog = new SaveFileDialog();
			SaveFileDialog.FileName = "DataView.xls";
			SaveFileDialog.DefaultExt = "xls";
			SaveFileDialog.Filter = "Excel files (*.xls)|*.xls|All files (*.*)|*.*";
			string fileName = "";
			if (SaveFileDialog.ShowDialog() == DialogResult.OK)
			{
				// Print auto-width is switched off before the export and is not switched back
				// afterwards.
				gridView.OptionsPrint.AutoWidth = false;
				fileName = SaveFileDialog.FileName;
				gridView.ExportToXls(fileName);
				XtraMessageBox.Show(LanguageManager.GetLanguage("", "", "导出成功"), "", MessageBoxButtons.OK, MessageBoxIcon.Asterisk);
			}

		}

		/// <summary>
		/// Same export, but with openFile set the saved file is opened through the shell instead of
		/// showing the success message.
		/// </summary>
		public static void GetGridViewExportToExcel(GridView gridView,bool openFile)
		{
			if (gridView.RowCount == 0)
				return;

			SaveFileDialog SaveFileDialog = new SaveFileDialog();
			SaveFileDialog.FileName = "DataView.xls";
			SaveFileDialog.DefaultExt = "xls";
			SaveFileDialog.Filter = "Excel files (*.xls)|*.xls|All files (*.*)|*.*";
			string fileName = "";
			if (SaveFileDialog.ShowDialog() == DialogResult.OK)
			{
				gridView.OptionsPrint.AutoWidth = false;
				fileName = SaveFileDialog.FileName;
				gridView.ExportToXls(fileName);
				if (openFile)
				{
					System.Diagnostics.Process.Start(fileName);
				}
				else
				{
				      XtraMessageBox.Show(LanguageManager.GetLanguage("", "", "导出成功"), "", MessageBoxButtons.OK, MessageBoxIcon.Asterisk);
				}
			}

		}
		#endregion

		#region  等待窗体 WaitDialogForm
		/// <summary>
		/// handleMethod runs on the calling thread. If it throws, the finally block still closes
		/// the dialog and the exception reaches the caller.
		/// </summary>
		public static void GetWaitDialogForm(_WaitDialogDelegate handleMethod, string Caption)
		{
			DevExpress.Utils.WaitDialogForm dlg = new DevExpress.Utils.WaitDialogForm();
			try
			{
				if (string.IsNullOrEmpty(Caption))
				{
					dlg.Caption = LanguageManager.GetLanguage("", "", "请稍等片刻···");
				}
				else
				{
					dlg.Caption = Caption;
				}
				handleMethod();
				// Shown only after handleMethod returns normally, just before the dialog closes.
				dlg.Caption = LanguageManager.GetLanguage("", "", "完成！");
			}
			finally
			{
				dlg.Close();
			}
		}
		#endregion

		#region SetGridView
		/// <summary>
		/// With a null list, a table with the schema of newRow's table is created, the row is
		/// imported and the new table is returned. With an existing list, which must be a
		/// DataTable, the row is imported into it and null is returned. Callers keep the result
		/// only when it is not null.
		/// </summary>
		public static DataTable GetGridViewAddNewRow(object dtBillList, DataRow newRow)
		{
			DataTable dtReturn = null;

			// create new datatable
			bool isCreated = false;
			if (dtBillList == null)
			{
				dtReturn = newRow.Table.Clone();
				dtBillList = dtReturn;
				isCreated = true;
			}
			((DataTable)dtBillList).ImportRow(newRow);
			if (isCreated)
				return dtReturn;
			return null;
		}

		public static void GetGridViewDeleteRow(GridView gridView, string idFieldName, string id)
		{
			// Searches the idFieldName column from row handle 0. When no row matches, the handle
			// is negative and nothing is deleted.
			int rowHandle = gridView.LocateByValue(0, gridView.Columns[idFieldName], id);
			if (rowHandle >= 0)
			{
				gridView.DeleteRow(rowHandle);
			}
		}

		#endregion

		#region GridView语言套用
		public static void SetGridViewCaptionColumn(GridView gridView, string languageModuleID,
												   System.Collections.Generic.Dictionary<string, string> captions,
                                                   bool inVisibleNoCaptionField)
		{
			// A null or empty dictionary leaves all columns as they are, even when
			// inVisibleNoCaptionField is set.
			if ((captions == null) || captions.Count == 0)
				return;

			// Given {"Goods_No": "货品编号"} with hiding on, Goods_No gets that caption and every
			// other column is hidden. With hiding off, the other columns keep their captions.
			foreach (GridColumn column in gridView.Columns)
			{
				if (captions.ContainsKey(column.FieldName))
				{
					column.Caption = captions[column.FieldName];
				}
				else
				{
					if (inVisibleNoCaptionField)
					{
						column.Visible = false;
					}

				}
			}
		}
		#endregion

		#region 状态栏

		#region SetGirdViewFocusRow
		/// <summary>
		/// 设置GirdView的焦点行
		/// </summary>
		/// <param name="FieldName">焦点行的字段名</param>
		/// <param name="Value">查找的值</param>
		public static void SetGirdViewFocusRow(GridView GridView, string FieldName, string Value)
		{
			// The data source must be a DataTable or a DataView; any other type fails at the cast
			// to DataView.
			if (GridView.DataSource == null)
				return;

			DataTable dt;
			if (GridView.DataSource.GetType() == typeof(DataTable))
			{
				dt = (DataTable)GridView.DataSource;
			}
			else
			{
				dt = ((DataView)GridView.DataSource).Table;
			}

			// Single quotes in Value are doubled, so O'Neil becomes 'O''Neil', and a null Value
			// searches for ''. FieldName is inserted unquoted and must be a valid column
			// expression.
			DataRow[] ResultRows = dt.Select(FieldName + " = '" + (Value ?? "").Replace("'", "''") + "'");
			// The grid shows the bound view (a DataTable's DefaultView), so the position of the first
			// matching row in that view is converted to a grid row handle. Only that row gets focus,
			// and no match among the rows the view shows leaves the focus unchanged.
			DataView view = GridView.DataSource as DataView ?? dt.DefaultView;
			for (int i = 0; i < view.Count; i++)
			{
				if (Array.IndexOf(ResultRows, view[i].Row) >= 0)
				{
					GridView.FocusedRowHandle = GridView.GetRowHandle(i);
					return;
				}
			}
		}

		#endregion

		#region Show Warning,Message,etc.

		/// <summary>
		/// A null or empty title falls back to a fixed warning caption. The three methods that
		/// follow do the same with their own captions and icons.
		/// </summary>
		public static void ShowWarning(string strInfo, string Title)
		{
			if (string.IsNullOrEmpty(Title))
			{
				Title = "警告信息";
			}
			XtraMessageBox.Show(strInfo,
								Title,
								MessageBoxButtons.OK,
								MessageBoxIcon.Exclamation);
		}

		public static void ShowMessage(string strInfo, string Title)
		{
			if (string.IsNullOrEmpty(Title))
			{
				Title = "提示信息";
			}
			XtraMessageBox.Show(strInfo,
								Title,
								MessageBoxButtons.OK,
								MessageBoxIcon.Information);
		}

		public static void ShowError(string strInfo, string Title)
		{
			if (string.IsNullOrEmpty(Title))
			{
				Title = "错误信息";
			}
			XtraMessageBox.Show(strInfo,
								Title,
								MessageBoxButtons.OK,
								MessageBoxIcon.Error);
		}

		/// <summary>
		/// Shows a question icon but only an OK button, so no answer is returned.
		/// </summary>
		public static void ShowQuestion(string strInfo, string Title)
		{
			if (string.IsNullOrEmpty(Title))
			{
				Title = "未知信息";
			}
			XtraMessageBox.Show(strInfo,
								Title,
								MessageBoxButtons.OK,
								MessageBoxIcon.Question);
		}
		#endregion

		/// <summary>
		/// 控制罗嗦信息
		/// </summary>
		/// <param name="barManager">当前窗口的状态栏</param>
		/// <param name="dtMain">当前记录集</param>
		public static void ShowOperateInfo(ToolbarManager barManager, DataTable dtMain,EditStatus editStatus)
		{
			// The edit-status button states are set first, whether or not the table has rows.
			barManager.SetBarItemStatus(editStatus);
			if (!GenericCommon.IsHasRow(dtMain))
			{
				// No row clears all four value captions and sets the review and charge button
				// states with false.
				barManager.GetBarItem(StatusbarItems.OperatorUserName).Caption = "";
				barManager.GetBarItem(StatusbarItems.InputDateText).Caption = "";
				barManager.GetBarItem(StatusbarItems.PostDateText).Caption = "";
				barManager.GetBarItem(StatusbarItems.PostUserText).Caption = "";
				barManager.SetBarItemStatusByPost(false);
				barManager.SetBarItemStatusByCharge(false, false);
			}
			else
			{
				// Only the first row feeds the status bar.
				DataRow drMain = dtMain.Rows[0];

				// OperatorUserName is preferred over OperatorName. Both branches also read the
				// Operator column. A trimmed code " U01 " with name "Admin" shows "U01/Admin".
				if (dtMain.Columns.Contains("OperatorUserName"))
				{
					barManager.GetBarItem(StatusbarItems.OperatorUserName).Caption = ConvertService.ConvertToString(drMain["Operator"]).Trim() + "/" + ConvertService.ConvertToString(drMain["OperatorUserName"]);
				}
				else if (dtMain.Columns.Contains("OperatorName"))
				{
					barManager.GetBarItem(StatusbarItems.OperatorUserName).Caption = ConvertService.ConvertToString(drMain["Operator"]).Trim() + "/" + ConvertService.ConvertToString(drMain["OperatorName"]);
				}
				if (dtMain.Columns.Contains("Input_Date"))
				{
					// A null date clears the caption; otherwise only the short date is shown.
					barManager.GetBarItem(StatusbarItems.InputDateText).Caption = (drMain["Input_Date"] == DBNull.Value) ? "" : Convert.ToDateTime(drMain["Input_Date"]).ToShortDateString();
				}

				// PostUser, PostUserName and, further down, Posted are read without a column
				// check, so every table passed in must contain them.
				barManager.GetBarItem(StatusbarItems.PostUserText).Caption = (ConvertService.ConvertToString(drMain["PostUser"]) != "") ? ConvertService.ConvertToString(drMain["PostUser"]).Trim() + "/" + ConvertService.ConvertToString(drMain["PostUserName"]) : "";

				// PostedDate is used when present, and PostDate only when it is absent.
				if (dtMain.Columns.Contains("PostedDate"))
				{
					barManager.GetBarItem(StatusbarItems.PostDateText).Caption = (drMain["PostedDate"] == DBNull.Value) ? "" : Convert.ToDateTime(drMain["PostedDate"]).ToShortDateString();
				}
				else if (dtMain.Columns.Contains("PostDate"))
				{
					barManager.GetBarItem(StatusbarItems.PostDateText).Caption = (drMain["PostDate"] == DBNull.Value) ? "" : Convert.ToDateTime(drMain["PostDate"]).ToShortDateString();
				}
				barManager.SetBarItemStatusByPost(ConvertService.ConvertToBool(drMain["Posted"]));

			}
		}

		#endregion

		#region 过滤器
		public static void AddFilter(string id, object data, DataTable dtFilter)
		{
			DataRow drNewRow;

			// Null, DateTime.MinValue and values that are blank after trimming add no criterion.
			// This lets callers pass optional values without checking them.
			if (data == null) return;

			//datetime is null
			if (data.GetType().Equals(typeof(System.DateTime)))
				if (Convert.ToDateTime(data) == System.DateTime.MinValue)
					return;

			// The value is stored as its trimmed string form: the integer 0 becomes "0" and is
			// kept, while "  " is dropped by the next line.
			data = ConvertService.ConvertToString(data).Trim();
			if (ConvertService.ConvertToString(data) == "") return;

			drNewRow = dtFilter.NewRow();
			dtFilter.Rows.Add(drNewRow);
			drNewRow["ID"] = id;
			drNewRow["Data"] = data;
			// This overload always writes CompareType 0.
			drNewRow["CompareType"] = 0;
		}

		/// <summary>
		/// Same skipping and trimming as the overload above, but the caller's compareType is
		/// stored.
		/// </summary>
		public static void AddFilter(string id, object data, int compareType, DataTable dtFilter)
		{
			DataRow drNewRow;

			if (data == null) return;

			//datetime is null
			if (data.GetType().Equals(typeof(System.DateTime)))
				if (Convert.ToDateTime(data) == System.DateTime.MinValue)
					return;

			data = ConvertService.ConvertToString(data).Trim();
			if (ConvertService.ConvertToString(data) == "") return;

			drNewRow = dtFilter.NewRow();
			dtFilter.Rows.Add(drNewRow);
			drNewRow["ID"] = id;
			drNewRow["Data"] = data;
			drNewRow["CompareType"] = compareType;
		}

		public static void AddFilterFromDataTable(DataTable dtFilter, string id, string fieldName, DataTable dtSelect)
		{
			if (dtSelect == null) return;
			// Adds one criterion per selected row, all under the same id. Null or blank cells are
			// skipped by AddFilter, and fieldName must be a column of dtSelect.
			foreach (DataRow dr in dtSelect.Rows)
			{
				AddFilter(id, dr[fieldName], dtFilter);
			}
		}
		/// <summary>
		/// 增加过滤条件(查询带有ButtonEditMultiSelect控件的客户端才有效)
		/// 功能描述：将ButtonEditMultiSelect控件的选中值添加到过滤条件
		/// </summary>
		public static void AddFilterFromButtonEditMultiSelect(DataTable dtFilter, string id, string fieldName,
															  ButtonEditMultiSelect buttonEditMultiSelect)
		{
			// The selected table is fetched even in single-select mode, where it is not used.
			DataTable selectData = buttonEditMultiSelect.SelectProperties.GetSelectedDataTable(false);

			// In multi-select mode the criteria come from the selected rows under id. In
			// single-select mode the control's text is added under id too.
			if (!buttonEditMultiSelect.IsSingleSelect)
			{
				AddFilterFromDataTable(dtFilter, id, fieldName, selectData);
			}
			else
			{
				AddFilter(id, buttonEditMultiSelect.Text, dtFilter);
			}
		}
		#endregion

		#region 超级用户
		public static bool IsSuperAdministrator(string UserNo)
		{
			// The comparison ignores case through ToUpper, so "system" counts. A null UserNo
			// throws.
			return UserNo.ToUpper().Equals("SYSTEM");
		}
		#endregion

		#region 导出
		/// <summary>
		/// 导出Excel
		/// </summary>
		public static void ExportToExcel(System.Collections.Generic.Dictionary<string, string> Dict, System.Data.DataTable dtExport, string ModuleName)
		{
			SaveFileDialog SaveFileDialog = new SaveFileDialog();
			// Suggests ModuleName_yyyyMMdd.xls, using the local date.
			SaveFileDialog.FileName = ModuleName + "_" + System.DateTime.Now.ToString("yyyyMMdd") + ".xls";
			SaveFileDialog.DefaultExt = "xls";
			SaveFileDialog.Filter = "Excel files (*.xls)|*.xls|All files (*.*)|*.*";

			string fileName = "";

			if (SaveFileDialog.ShowDialog() == DialogResult.OK)
			{
				fileName = SaveFileDialog.FileName;				
			}
			else
			{
				// Cancelling returns before Excel is started.
				return;
			}

			int iColumnCount = dtExport.Columns.Count;
			int iRowCount = dtExport.Rows.Count;

			//
			//添加EXCEL 组件
			//
			Microsoft.Office.Interop.Excel.ApplicationClass excel = new Microsoft.Office.Interop.Excel.ApplicationClass();
			//
			//设置EXCEL的属性
			//
			excel.Caption = "TORVOZA";
			// Excel is started through COM, and a workbook with a single worksheet is created.
			Microsoft.Office.Interop.Excel.Workbook objWorkBook = excel.Workbooks.Add(XlWBATemplate.xlWBATWorksheet);
			try
			{
				Microsoft.Office.Interop.Excel.Worksheet objSheet = (Worksheet)objWorkBook.Sheets[1];
				objSheet.Rows.RowHeight = 18;
				Microsoft.Office.Interop.Excel.Range objRange;
				int irow = 0;

				//
				//写行数据
				//
				int iCount = 1;

				//
				//设置EXCEL的标题及格式
				//
				irow = irow + 1;
				// Row 1 is the title, merged across as many columns as the table has.
				objRange = objSheet.get_Range(objSheet.Cells[irow, 1], objSheet.Cells[irow, iColumnCount]);
				objRange.Merge(false);
				objRange.HorizontalAlignment = XlHAlign.xlHAlignCenter;
				objRange.Font.Size = "21";
				objRange.Font.Bold = true;
				objRange.RowHeight = 36;
				excel.Cells[irow, iCount] = ModuleName;

				bool showPerLine = true;
				// Dictionary entries are laid out two per sheet row, each new pair-row preceded by
				// a 9-point spacer. With three entries: the spacer is row 2, entries one and two
				// are on row 3, the spacer is row 4, and entry three is on row 5.
				foreach (System.Collections.Generic.KeyValuePair<string, string> keyValue in Dict)
				{
					if (showPerLine)
					{
						irow = irow + 1;
						objRange = objSheet.get_Range(objSheet.Cells[irow, 1], objSheet.Cells[irow, iColumnCount]);
						objRange.Merge(true);
						objRange.RowHeight = 9;

						irow = irow + 1;
						objRange = objSheet.get_Range(objSheet.Cells[irow, 1], objSheet.Cells[irow, 1]);
						objRange.Merge(false);
						objRange.HorizontalAlignment = XlHAlign.xlHAlignRight;
						excel.Cells[irow, 1] = keyValue.Key;

						// The first value spans columns 2 to n/2 - n/4 + 1 in integer arithmetic.
						// With n = 8 that is columns 2 to 3.
						objRange = objSheet.get_Range(objSheet.Cells[irow, 2], objSheet.Cells[irow, iColumnCount / 2 - iColumnCount / 4 + 1]);
						objRange.Merge(false);
						objRange.Borders.Color = System.Drawing.Color.Black.ToArgb();
						excel.Cells[irow, 2] = keyValue.Value;

						showPerLine = false;
					}
					else
					{
						// The second label sits at column n/2 + 1, and its value spans n/2 + 2 to
						// n - n/4 + 1. With n = 8 the label is in column 5 and the value spans
						// columns 6 to 7.
						objRange = objSheet.get_Range(objSheet.Cells[irow, (iColumnCount / 2 + 1)], objSheet.Cells[irow, (iColumnCount / 2 + 1)]);
						objRange.Merge(false);
						objRange.HorizontalAlignment = XlHAlign.xlHAlignRight;
						excel.Cells[irow, (iColumnCount / 2 + 1)] = keyValue.Key;

						objRange = objSheet.get_Range(objSheet.Cells[irow, iColumnCount / 2 + 2], objSheet.Cells[irow, iColumnCount - iColumnCount / 4 + 1]);
						objRange.Merge(false);
						objRange.Borders.Color = System.Drawing.Color.Black.ToArgb();
						excel.Cells[irow, iColumnCount / 2 + 2] = keyValue.Value;

						showPerLine = true;
					}
				}

				irow = irow + 1;
				objRange = objSheet.get_Range(objSheet.Cells[irow, 1], objSheet.Cells[irow, iColumnCount]);
				objRange.Merge(true);
				objRange.RowHeight = 9;

				// The header row follows one more spacer. It takes each column's Caption, not its
				// ColumnName.
				irow = irow + 1;
				objRange = objSheet.get_Range(objSheet.Cells[irow, 1], objSheet.Cells[irow - 1, iColumnCount]);
				objRange.Font.Bold = true;
				objRange.HorizontalAlignment = XlHAlign.xlHAlignCenter;
				for (iCount = 0; iCount < iColumnCount; iCount++)
				{
					excel.Cells[irow, iCount + 1] = dtExport.Columns[iCount].Caption;
				}

				// Borders cover the header row and the iRowCount data rows below it.
				objRange = objSheet.get_Range(objSheet.Cells[irow, 1], objSheet.Cells[irow + iRowCount, iColumnCount]);
				objRange.Borders.Color = System.Drawing.Color.Black.ToArgb();

				// Each DataRow fills one sheet row, cell by cell, in column order.
				foreach (DataRow row in dtExport.Rows)
				{
					irow = irow + 1;
					for (iCount = 0; iCount < iColumnCount; iCount++)
					{
						excel.Cells[irow, iCount + 1] = row[iCount];
					}
				}

				// Skips one blank row, then writes the export time from GetServerDate, not the
				// local clock, starting in column 2.
				irow = irow + 1;
				irow = irow + 1;
				objRange = objSheet.get_Range(objSheet.Cells[irow, 2], objSheet.Cells[irow, iColumnCount]);
				objRange.Merge(false);
				excel.Cells[irow, 2] = "导出时间：" + Torvoza.Fgs.Agent.Generic.GetServerDate().ToString("yyyy/MM/dd HH:mm");

				excel.Columns.AutoFit();


				//
				//保存EXCEL
				//
				try
				{
					// Alerts are turned off so SaveCopyAs does not prompt, for example when the
					// file already exists. A save error is shown in a message box and not
					// rethrown.
					excel.DisplayAlerts = false;
					objWorkBook.SaveCopyAs(fileName);
					ShowMessage(LanguageManager.GetLanguage("", "", "已导出文件：") + fileName, "");

				}
				catch (Exception ex)
				{
					ShowError(ex.Message, "");
				}
			}
			finally
			{
				// The workbook is closed without saving and Excel is quit whether or not the sheet
				// was built and saved. The file on disk is only the copy written by SaveCopyAs.
				objWorkBook.Close(false, "", false);
				excel.Quit();
			}
		}

		#endregion

		#endregion

		#endregion
	}
}
