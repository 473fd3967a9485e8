namespace Elremex.Browser.Common.JsEvent
{
    /// <summary>
    /// 验证人员的操作类型
    /// </summary>
    public enum VerifyOpTypeEnum
    {
        /// <summary>
        /// None is 0, the same value getUserByPwdByCust passes as opType.
        /// </summary>
        None,

        /// <summary>
        /// 登录验证：任何已知人员
        /// </summary>
        loginVerifyOp,

        /// <summary>
        /// 授权操作：指定人员，可用密码
        /// </summary>
        authorizedOpHasPwd,

        /// <summary>
        /// 授权操作：指定人员，不可用密码
        /// </summary>
        authorizedOpNoPwd
    }
}
