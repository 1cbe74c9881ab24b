using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using System.Windows.Forms;

namespace Torvoza.Eip.Tests
{
	/// <summary>
	/// Answers the dialogs that the next call opens, an action a dialog in order, from a timer.
	/// </summary>
	static class Dialogs
	{
		public static Timer Answer(params Action<Form>[] answers)
		{
			Queue<Action<Form>> queue = new Queue<Action<Form>>(answers);
			HashSet<Form> seen = new HashSet<Form>(Application.OpenForms.Cast<Form>());
			Timer timer = new Timer { Interval = 50 };
			timer.Tick += delegate
			{
				Form form = Application.OpenForms.Cast<Form>().FirstOrDefault(open => open.Visible && seen.Add(open));
				if (form == null)
					return;
				if (queue.Count == 1)
					timer.Dispose();
				queue.Dequeue()(form);
			};
			timer.Start();
			return timer;
		}

		public static void Click(Control form, string text)
		{
			All(form).OfType<Button>().First(button => button.Text.Replace("&", "") == text).PerformClick();
		}

		static IEnumerable<Control> All(Control parent)
		{
			return parent.Controls.Cast<Control>().SelectMany(child => new[] { child }.Concat(All(child)));
		}

		/// <summary>
		/// Types the path into the save dialog's file name box and clicks Save.
		/// </summary>
		public static Action<Form> Save(string path)
		{
			return form =>
			{
				All(form).OfType<ComboBox>().First(box => box.Text.EndsWith(".xls")).Text = path;
				Click(form, "Save");
			};
		}

		/// <summary>
		/// Notes the message box's title and text, and clicks OK.
		/// </summary>
		public static Action<Form> Ok(List<string> shown)
		{
			return form =>
			{
				shown.Add(form.Text + ": " + form.GetType().GetField("msgbox_text", BindingFlags.NonPublic | BindingFlags.Instance).GetValue(form));
				Click(form, "OK");
			};
		}
	}
}
