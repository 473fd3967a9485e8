/*
 * Plain string key/value pair, used for button texts and extra user data.
 */
using Newtonsoft.Json;

namespace Elremex.Browser.Common.JsEvent.Model
{
	/// <summary>
	/// 键值对
	/// </summary>
	public class KeyValue
	{
		public string key { get; set; }

		public string value { get; set; }
	}
}
