namespace Errezetak.Business
{
	internal class ConfigManager
	{
		/// <summary>
		/// Every request URL is built from this host through URL_BASE, so the scheme and host
		/// change here only; the environment variable ERREZETAK_DOMAIN points it elsewhere.
		/// </summary>
		private const string DOMAIN = "recipes-api.example";
		private const string URL_BASE = "http://{0}/";
		public const string URL_GET_CONFIG = "{0}api/errezetak/GetConfig?culture={1}";
		public const string URL_GET_CATEGORIES = "{0}api/errezetak/GetCategories?culture={1}";
		public const string URL_GET_ERREZETAK = "{0}api/errezetak/GetErrezetak?idCategory={1}&position={2}&number={3}&culture={4}";
		public const string URL_GET_ERREZETAK_BY_DATE = "{0}api/errezetak/GetErrezetakByDate?date={1}&position={2}&number={3}&culture={4}";
		public const string URL_SET_CATEGORY = "{0}api/errezetak/SetCategory";
		public const string URL_SET_RECIPE = "{0}api/errezetak/SetRecipe";

		private static string _Server;

		/// <summary>
		/// Formats the base address on first call and reuses it; the result always ends with a
		/// slash, which the endpoint templates rely on.
		/// </summary>
		public static string GetServer()
		{
			if (string.IsNullOrEmpty(_Server)) _Server = string.Format(URL_BASE, System.Environment.GetEnvironmentVariable("ERREZETAK_DOMAIN") ?? DOMAIN);

			return _Server;
		}
	}
}
