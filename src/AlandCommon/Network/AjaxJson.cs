/*
 * Result envelopes that carry a success flag and a message, differing only in the type of data:
 * string, object or T.
 */
namespace AlandCommon.Network
{
    /// <summary>
    /// 返回给页面的结果
    /// </summary>
    public class AjaxJson
    {
        public bool success { get; set; }
        public string msg { get; set; }
        public string data { get; set; }
    }

    public class AjaxJsonData
    {
        public bool success { get; set; }
        public string msg { get; set; }
        public object data { get; set; }
    }

    public class AjaxData<T>
    {
        public bool success { get; set; }
        public string msg { get; set; }
        public T data { get; set; }
    }
}
