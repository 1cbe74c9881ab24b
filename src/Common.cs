using System;
using System.Data;

namespace Torvoza.Common
{
	public static class ConvertService
	{
		/// <summary>
		/// null and DBNull give "".
		/// </summary>
		public static string ConvertToString(object value)
		{
			return (value == null || value == DBNull.Value) ? "" : value.ToString();
		}

		/// <summary>
		/// 1, "1", true and "true" in any case are true; anything else, null and DBNull among it, is false.
		/// </summary>
		public static bool ConvertToBool(object value)
		{
			string text = ConvertToString(value).Trim();
			return text == "1" || text.Equals("true", StringComparison.OrdinalIgnoreCase);
		}
	}

	public static class GenericCommon
	{
		public static bool IsHasRow(DataTable dt)
		{
			return dt != null && dt.Rows.Count > 0;
		}
	}
}
