using System.Collections.Generic;

namespace Elremex.Browser.Common.JsEvent.Parm
{
	/// <summary>
	/// 验证用户
	/// </summary>
	public class VerifyUserParm : ParmBase
	{
        /// <summary>
        /// 指定的用户Id
        /// </summary>
        public List<string> assignedUsers { get; set; }
    }
}
