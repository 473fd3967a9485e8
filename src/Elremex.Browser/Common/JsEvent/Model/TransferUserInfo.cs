using Elremex.Browser.Common.JsEvent.Model;
using System.Collections.Generic;

namespace Elremex.Browser.Common.JsEvent.Model
{
    /// <summary>
    /// User record. extrInfo holds extra fields as KeyValue pairs, so new fields need no new
    /// property.
    /// </summary>
    public class TransferUserInfo
    {
        /// <summary>
        /// 用户的Id
        /// </summary>
		public string userId { get; set; }

        /// <summary>
        /// 用户的名称
        /// </summary>
		public string userName { get; set; }
        /// <summary>
        /// 用户的图片数据
        /// </summary>
		public string temp { get; set; }
        /// <summary>
        /// 扩展数据
        /// </summary>
        public List<KeyValue> extrInfo { get; set; }
    }
}
