using System;
using Elremex.Camera;

namespace Elremex.Browser.Common.JsEvent.Parm
{
	/// <summary>
	/// 播放录像的参数
	/// </summary>
	public class PlayBackParm : ParmBase
	{

		/// <summary>
		/// 回放的摄像头配置
		/// </summary>
		public CameraConfig camera { get; set; }

		/// <summary>
		/// 起始时间
		/// </summary>
		public string startTime { get; set; }

		/// <summary>
		/// 结束时间
		/// </summary>
		public string endTime { get; set; }

		/// <summary>
		/// 触发类型   1搜索记录  2回放上一条   3回访下一条
		/// </summary>
		public int playType { get; set; }

		/// <summary>
		/// Filled only by checkError. Before it runs, both dates read as DateTime.MinValue. If the
		/// end time fails to parse, the start date is still set.
		/// </summary>
		private DateTime _startTimeDate;

		/// <summary>
		/// 起始时间
		/// </summary>
		public DateTime startTimeDate {
			get {
				return _startTimeDate;
			}
		}

		private DateTime _endTimeDate;
		/// <summary>
		/// 结束时间
		/// </summary>
		public DateTime endTimeDate {
			get {
				return _endTimeDate;
			}
		}

		/// <summary>
		/// 检查约定是否合法
		/// </summary>
		/// <returns></returns>
		public string checkError() {
			if(!DateTime.TryParse(startTime, out this._startTimeDate)) {
				return "起始时间解析失败";
			}
			if(!DateTime.TryParse(endTime, out _endTimeDate)) {
				return "结束时间解析失败";
			}
			// Equal start and end times pass. Only an end before the start is rejected.
			if(this._endTimeDate.Ticks < this._startTimeDate.Ticks) {
				return "结束时间不能小于起始时间";
			}
			return string.Empty;
		}
	}
}
