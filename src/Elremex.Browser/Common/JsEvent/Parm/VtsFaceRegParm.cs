namespace Elremex.Browser.Common.JsEvent.Parm
{
	/// <summary>
	/// 注册时的参数
	/// </summary>
	public class VtsFaceRegParm : ParmBase
	{
		/// <summary>
		/// 用户标识
		/// </summary>
		public string user { get; set; }

		/// <summary>
		/// 人脸的BASE64数据
		/// </summary>
		public string faceBase64Data { get; set; }
    }
}
