using System.Collections.Generic;
using Elremex.Browser.Common.JsEvent.Model;
using Elremex.Camera;

namespace Elremex.Browser.Common.JsEvent.Parm
{
	/// <summary>
	/// 摄像头参数
	/// </summary>
	public class CamerasParm : ParmBase
	{
		/// <summary>
		/// 需要打开预览的摄像头
		/// </summary>
		public List<CameraConfig> cameras;

		/// <summary>
		/// 底部按钮文本
		/// </summary>
		public List<KeyValue> infos { get; set; }
	}
}
