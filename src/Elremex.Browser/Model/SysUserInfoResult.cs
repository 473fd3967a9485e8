/*
 * Extends FingerUserInfo with fingerprint entries keyed by ushort and face entries keyed by
 * string.
 */
using System.Collections.Generic;

namespace Elremex.Browser.Model
{
    public class SysUserInfoResult:FingerUserInfo
    {
        public Dictionary<ushort,string> fingerInfoList {  get; set; }
        public Dictionary<string, string> faceInfoList { get; set; }
    }
}
