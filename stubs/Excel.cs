// Stand-in for Excel through COM (Microsoft.Office.Interop.Excel), which these machines don't have:
// only the members that Client.ExportToExcel calls. Cells hold their values in memory, formatting
// members hold what is set, and SaveCopyAs writes the used rows as tab-separated lines.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;

namespace Microsoft.Office.Interop.Excel
{
	public enum XlWBATemplate { xlWBATWorksheet }

	public enum XlHAlign { xlHAlignCenter, xlHAlignRight }

	public class ApplicationClass
	{
		public readonly Workbooks Workbooks = new Workbooks();
		public string Caption { get; set; }
		public bool DisplayAlerts { get; set; }

		/// <summary>
		/// The cells of the first sheet of the workbook added last.
		/// </summary>
		public Range Cells
		{
			get { return ((Worksheet)Workbooks.Last.Sheets[1]).Cells; }
		}

		public Range Columns
		{
			get { return Cells; }
		}

		public void Quit()
		{
		}
	}

	public class Workbooks
	{
		internal Workbook Last;

		public Workbook Add(object template)
		{
			return Last = new Workbook();
		}
	}

	public class Workbook
	{
		public readonly Dictionary<int, object> Sheets = new Dictionary<int, object> { { 1, new Worksheet() } };

		public void SaveCopyAs(string fileName)
		{
			Dictionary<Tuple<int, int>, object> values = ((Worksheet)Sheets[1]).Values;
			int rows = values.Keys.Max(cell => cell.Item1), columns = values.Keys.Max(cell => cell.Item2);
			File.WriteAllLines(fileName, Enumerable.Range(1, rows).Select(row => string.Join("\t",
				Enumerable.Range(1, columns).Select(column =>
				{
					object value;
					values.TryGetValue(Tuple.Create(row, column), out value);
					return Convert.ToString(value);
				}))));
		}

		public void Close(object saveChanges, object fileName, object routeWorkbook)
		{
		}
	}

	public class Worksheet
	{
		internal readonly Dictionary<Tuple<int, int>, object> Values = new Dictionary<Tuple<int, int>, object>();

		public Range Cells
		{
			get { return new Range(this, 1, 1, int.MaxValue, int.MaxValue); }
		}

		public Range Rows
		{
			get { return Cells; }
		}

		public Range get_Range(object cell1, object cell2)
		{
			Range first = (Range)cell1, last = (Range)cell2;
			return new Range(this, Math.Min(first.Top, last.Top), Math.Min(first.Left, last.Left),
				Math.Max(first.Bottom, last.Bottom), Math.Max(first.Right, last.Right));
		}
	}

	public class Range
	{
		readonly Worksheet sheet;
		internal readonly int Top, Left, Bottom, Right;
		public readonly Font Font = new Font();
		public readonly Borders Borders = new Borders();
		public object HorizontalAlignment { get; set; }
		public object RowHeight { get; set; }
		public bool MergeCells { get; private set; }

		internal Range(Worksheet sheet, int top, int left, int bottom, int right)
		{
			this.sheet = sheet;
			Top = top;
			Left = left;
			Bottom = bottom;
			Right = right;
		}

		/// <summary>
		/// Gets the cell at row and column counted from this range's first cell; sets its value.
		/// </summary>
		public object this[object row, object column]
		{
			get
			{
				int top = Top + (int)row - 1, left = Left + (int)column - 1;
				return new Range(sheet, top, left, top, left);
			}
			set { sheet.Values[Tuple.Create(Top + (int)row - 1, Left + (int)column - 1)] = value; }
		}

		public void Merge(object across)
		{
			MergeCells = true;
		}

		public void AutoFit()
		{
		}
	}

	public class Font
	{
		public object Size { get; set; }
		public object Bold { get; set; }
	}

	public class Borders
	{
		public object Color { get; set; }
	}
}
