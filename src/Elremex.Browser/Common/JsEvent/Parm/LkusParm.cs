namespace Elremex.Browser.Common.JsEvent.Parm
{
    /// <summary>
    /// 类银口参数
    /// </summary>
    public class LkusParm : ParmBase
    {
        /// <summary>
        /// 打开操作类型： 0 -- 显示确认按钮			1 --显示电话呼叫
        /// </summary>
        public int openType { get; set; }
    }
}
