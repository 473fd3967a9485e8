using CefSharp;

namespace Elremex.Browser.Common.JsEvent.Parm
{
	/// <summary>
	/// 调用时的参数
	/// </summary>
	public class ParmBase
	{
		/// <summary>
		/// 调用完毕后的返回参数
		/// </summary>
		public CefSharp.IJavascriptCallback ret { get; set; }

		/// <summary>
		/// 手指索引
		/// </summary>
		public ushort fingerIndex { get; set; }

		/// <summary>
		/// 操作之类型： 主要参与操作比如  localhost://ID:register   localhost://ID:compary  localhost://ID:import 传输类型， 这个是为了区分业务的操作类型
		/// </summary>
		public string opType { get; set; }

		/// <summary>
		/// 传入的数据之类型  重要
		/// </summary>
		public string businessTypeInfo { get; set; }
	}
}
