/*
 * Fingerprint data classes. UserFinger pairs a user ID with raw template bytes, and FingerUserInfo
 * describes a change to a user's fingerprint by operation type, user names and finger index.
 */
using System;

namespace Elremex.Browser.Model
{
    public class UserFinger
    {
        public string tsUserId { get; set; }
        public byte[] fingerData { get; set; }
    }

    public class FingerUserInfo
    {
        /// <summary>
        /// 操作类型 100 删除； 200 添加；  300 修改
        /// </summary>
       public  int opType{ get; set; }
        /// <summary>
        /// 人员ID
        /// </summary>
        public string userName { get; set; }
        public string realUserName { get; set; }
        /// <summary>
        /// Being UInt16, the index can never be negative.
        /// </summary>
        public UInt16 fingerIndex { get; set; }
    }
}
