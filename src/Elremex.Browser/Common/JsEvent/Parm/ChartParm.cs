using CefSharp;
using System;
using System.Collections.Generic;
using Elremex.Browser.Common.JsEvent.Model;
using Elremex.Camera;

namespace Elremex.Browser.Common.JsEvent.Parm
{
	/// <summary>
	/// 视频会见参数
	/// </summary>
	public class ChartParm : ParmBase
	{
		/// <summary>
		/// 操作类型
		/// </summary>
		public int opType { get; set; }

		/// <summary>
		/// 左侧摄像头
		/// </summary>
		public CameraConfig camera { get; set; }

		/// <summary>
		/// 标题
		/// </summary>
		public string title { get; set; }

		/// <summary>
		/// 对讲方的IP地址
		/// </summary>
		public string ip { get; set; }

		/// <summary>
		/// 对讲方的端口
		/// </summary>
		public int port { get; set; }

		/// <summary>
		/// 底部按钮文本
		/// </summary>
		public List<KeyValue> infos { get; set; }

		/// <summary>
		/// 操作列表
		/// </summary>
		public List<CameraOperationModel> opList { get; set; }

		/// <summary>
		/// 电话忙碌返回
		/// </summary>
		public IJavascriptCallback busyRet { get; set; }

		/// <summary>
		/// 指定的用户体系Id
		/// </summary>
		public List<string> assignedUsers { get; set; }

		/// <summary>
		/// 验证参数是否合法
		/// </summary>
		/// <returns></returns>
		public string checkError() {
			// Returns the first problem as a message, or string.Empty when the parameters are
			// valid. opType 0 and port 0 count as unset because both are int defaults.
			if(opType == 0) {
				return "操作类型不可为空";
			}
			if(String.IsNullOrWhiteSpace( ip)) {
				return "对讲方的IP不可为空";
			}
			if(port == 0) {
				return "对讲方的端口不可为空";
			}
			if(infos == null || infos.Count == 0) {
				return "操作按钮不可为空";
			}
			// At least one opList entry must have clickClose set, so the window has a way to
			// close. A null or empty opList fails here.
			var haveClose = false;
			if(opList != null) {
				foreach(var s in opList) {
					if(s.clickClose)
						haveClose = true;
				}
			}
			if(!haveClose) {
				return "没有操作按钮关闭窗体！";
			}
			return string.Empty;
		}

		/// <summary>
		/// 用户组数据
		/// </summary>
		public List<TransferUserInfo> userImages { get; set; }
	}
}
