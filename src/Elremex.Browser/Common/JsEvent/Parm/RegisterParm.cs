namespace Elremex.Browser.Common.JsEvent.Parm
{
	/// <summary>
	/// 注册时的参数
	/// </summary>
	public class RegisterParm : ParmBase
	{
		/// <summary>
		/// 用户标识
		/// </summary>
		public string user { get; set; }
	}
}
