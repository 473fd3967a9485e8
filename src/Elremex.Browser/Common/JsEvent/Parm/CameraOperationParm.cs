using System.Collections.Generic;
using Elremex.Camera;

namespace Elremex.Browser.Common.JsEvent.Parm
{
	/// <summary>
	/// 摄像头操作参数
	/// </summary>
	public class CameraOperationParm : ParmBase
	{
		/// <summary>
		/// 摄像头
		/// </summary>
		public CameraConfig camera { get; set; }

		/// <summary>
		/// 标题
		/// </summary>
		public string title { get; set; }

		/// <summary>
		/// 操作列表
		/// </summary>
		public List<CameraOperationModel> opList { get; set; }
	}
}
