// Stand-in for the FGS application server, which can't be had here: it answers the agent's calls
// from the tables of FgsData.xml beside it. Values are compared as text, and every answer is a copy.
using System;
using System.Collections.Generic;
using System.Data;
using System.IO;
using System.Linq;

namespace Fgs.Server
{
	public static class FgsServer
	{
		static readonly DataSet data = Load();

		static DataSet Load()
		{
			DataSet set = new DataSet();
			set.ReadXml(Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "FgsData.xml"));
			return set;
		}

		/// <summary>
		/// The rows of the table that pass every criterion (ID, Data, CompareType) of filter.Tables[0].
		/// </summary>
		public static DataTable Find(string tableName, DataSet filter)
		{
			DataTable table = data.Tables[tableName];
			List<Predicate<DataRow>> criteria = new List<Predicate<DataRow>>();
			bool isEditRight = false, checkSuperRight = false;
			foreach (DataRow criterion in filter.Tables[0].Rows)
			{
				string id = Convert.ToString(criterion["ID"]), value = Convert.ToString(criterion["Data"]);
				if (Convert.ToInt32(criterion["CompareType"]) != 0)
					throw new NotSupportedException("CompareType " + criterion["CompareType"] + " of " + id);
				switch (id.ToUpperInvariant())
				{
					case "__USERNO":
						criteria.Add(row => checkSuperRight || HoldsRight(value, tableName, row[0], isEditRight));
						break;
					case "ISEDITRIGHT":
						isEditRight = value == "1";
						break;
					case "CHECKSUPERRIGHT":
						checkSuperRight = value == "1";
						break;
					case "FILTERGOODS_TZ":
						criteria.Add(row => value != "1" || Convert.ToString(row["TZ"]) != "1");
						break;
					default:
						if (!table.Columns.Contains(id))
							throw new ArgumentException("No column " + id + " in " + tableName);
						criteria.Add(row => Convert.ToString(row[id]) == value);
						break;
				}
			}
			DataTable answer = table.Clone();
			foreach (DataRow row in table.Rows)
				if (criteria.TrueForAll(criterion => criterion(row)))
					answer.ImportRow(row);
			return answer;
		}

		static bool HoldsRight(string userNo, string tableName, object key, bool isEditRight)
		{
			return data.Tables["UserRight"].Rows.Cast<DataRow>().Any(right =>
				Convert.ToString(right["UserNo"]) == userNo && Convert.ToString(right["TableName"]) == tableName
				&& Convert.ToString(right["KeyValue"]) == Convert.ToString(key)
				&& (!isEditRight || Convert.ToString(right["IsEdit"]) == "1"));
		}

		public static DataTable GetTableData(string tableName)
		{
			return data.Tables[tableName].Copy();
		}

		public static DateTime GetServerDate()
		{
			return DateTime.Now;
		}
	}
}
