namespace Torvoza.Core
{
	/// <summary>
	/// The login: the caller sets it when the user signs in.
	/// </summary>
	public static class GlobalObject
	{
		public static string UserID;
		public static string OrganizationID;
	}

	public static class LanguageManager
	{
		/// <summary>
		/// The text in the current language. Only the default language ships, so the text comes back.
		/// </summary>
		public static string GetLanguage(string moduleID, string key, string text)
		{
			return text;
		}
	}
}
