using System.Collections.Generic;

namespace Elremex.Browser.Common.JsEvent.Model
{
	/// <summary>
	/// 解析的口令
	/// </summary>
	public class ComparisonPwdInfo
	{

		/// <summary>
		/// 需要匹配的人员体系Id
		/// </summary>
		public List<string> tsUserID { get; set; }

        /// <summary>
        /// 需要匹配的人员Id
        /// </summary>
        public List<string> userName { get; set; }

        /// <summary>
        /// 口令
        /// </summary>
        public string pwd { get; set; }
	}
}
