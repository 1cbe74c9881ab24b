using System;
using System.Collections.Generic;
using System.Drawing;
using DevExpress.XtraBars;

namespace Torvoza.Controls.FormBill
{
	/// <summary>
	/// The tags of the bill status bar's items: a caption, then its value.
	/// </summary>
	public enum StatusbarItems
	{
		OperatorName,
		OperatorUserName,
		InputDate,
		InputDateText,
		PostUserName,
		PostUserText,
		PostDate,
		PostDateText
	}

	public enum EditStatus
	{
		Browse,
		Add,
		Edit
	}

	/// <summary>
	/// The tags of the bill toolbar's standard buttons.
	/// </summary>
	public enum ToolbarItems
	{
		Add,
		Edit,
		Delete,
		Save,
		Cancel,
		Post,
		UnPost,
		Charge,
		UnCharge
	}

	/// <summary>
	/// The bar manager of a bill form: it keeps its items under their tags, and the edit status, the
	/// posted flag and the two charge flags, which it applies together to the standard buttons.
	/// </summary>
	public class ToolbarManager : BarManager
	{
		readonly Dictionary<object, BarItem> items = new Dictionary<object, BarItem>();
		EditStatus editStatus = EditStatus.Browse;
		bool isPosted, canCharge, canUnCharge;

		public BarButtonItem InsertToolBarItem(Bar bar, string caption, Image image, EventHandler itemClick, object tag)
		{
			BarButtonItem item = new BarButtonItem { Caption = caption, Glyph = image };
			item.ItemClick += itemClick;
			bar.AddItem(item);
			items[tag] = item;
			return item;
		}

		public BarItem GetBarItem(object tag)
		{
			return items[tag];
		}

		public void SetBarItemStatus(EditStatus status)
		{
			editStatus = status;
			ApplyStatus();
		}

		public void SetBarItemStatusByPost(bool posted)
		{
			isPosted = posted;
			ApplyStatus();
		}

		public void SetBarItemStatusByCharge(bool charge, bool unCharge)
		{
			canCharge = charge;
			canUnCharge = unCharge;
			ApplyStatus();
		}

		/// <summary>
		/// While adding or editing only save and cancel; while browsing add, and edit, delete and
		/// post unless the bill is posted, unpost when it is, charge and uncharge by their flags.
		/// </summary>
		void ApplyStatus()
		{
			bool browse = editStatus == EditStatus.Browse;
			Enable(ToolbarItems.Add, browse);
			Enable(ToolbarItems.Edit, browse && !isPosted);
			Enable(ToolbarItems.Delete, browse && !isPosted);
			Enable(ToolbarItems.Post, browse && !isPosted);
			Enable(ToolbarItems.UnPost, browse && isPosted);
			Enable(ToolbarItems.Charge, browse && canCharge);
			Enable(ToolbarItems.UnCharge, browse && canUnCharge);
			Enable(ToolbarItems.Save, !browse);
			Enable(ToolbarItems.Cancel, !browse);
		}

		void Enable(ToolbarItems tag, bool enabled)
		{
			BarItem item;
			if (items.TryGetValue(tag, out item))
				item.Enabled = enabled;
		}
	}
}
