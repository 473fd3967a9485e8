using System.Collections.Generic;

namespace Elremex.Browser.Common.JsEvent.Parm
{
    /// <summary>
    /// 根据口令或指纹验证人员
    /// </summary>
    public class VerifyUserByPwdOrFingerParm : ParmBase
    {
        /// <summary>
        /// 指定验证人的体系Id
        /// </summary>
        public List<string> userlist { get; set; }
    }
}
