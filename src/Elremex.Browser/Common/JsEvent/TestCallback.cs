/*
 * Test binding under the script name "cef". doTest replies with a fixed string when its callback
 * can execute, and doTest1 does nothing.
 */
using CefSharp;
using System;
using Elremex.Browser.Common.JsEvent.Parm;

namespace Elremex.Browser.Common.JsEvent
{
    /// <summary>
    /// 测试回调
    /// </summary>
    [JSBoundAttr("cef")]  //指定回调实现类
    public class Test
    {
        private Random random = new Random();

        public void doTest(IJavascriptCallback success)
        {
            if (success.CanExecute)
            {
                success.ExecuteAsync("测试");
            }
        }

        public void doTest1(StringParm parm)
        {
        }
    }
}
