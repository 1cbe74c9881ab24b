using System;
using System.Data;
using Fgs.Server;

namespace Torvoza.Fgs.Agent
{
	/// <summary>
	/// The client's proxy to the FGS application server: each Find hands the filter set to the
	/// server under its table's name.
	/// </summary>
	public static class Warehouse
	{
		public static DataTable Find(DataSet filter)
		{
			return FgsServer.Find("Warehouse", filter);
		}
	}

	public static class Supply
	{
		public static DataTable Find(DataSet filter)
		{
			return FgsServer.Find("Supply", filter);
		}
	}

	public static class Goods
	{
		public static DataSet Find(DataSet filter)
		{
			DataSet answer = new DataSet();
			answer.Tables.Add(FgsServer.Find("Goods", filter));
			return answer;
		}
	}

	public static class Customer
	{
		public static DataTable Find(DataSet filter)
		{
			return FgsServer.Find("Customer", filter);
		}
	}

	public static class Company
	{
		public static DataTable Find(DataSet filter)
		{
			return FgsServer.Find("Company", filter);
		}
	}

	public static class Generic
	{
		public static DataTable GetTableData(string tableName)
		{
			return FgsServer.GetTableData(tableName);
		}

		public static DateTime GetServerDate()
		{
			return FgsServer.GetServerDate();
		}
	}
}
