namespace Elremex.Browser.Common.JsEvent.Parm
{
	/// <summary>
	/// 传入字符串
	/// </summary>
	public class StringParm : ParmBase
	{
        /// <summary>
        /// 消息文本
        /// </summary>
        public string msg { get; set; }
    }
}
