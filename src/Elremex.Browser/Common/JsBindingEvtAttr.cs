/*
 * Attribute for classes that holds a script-side name, a CefSharp BindingOptions value and an
 * async flag. The constructor takes only the name, sets option to BindingOptions.DefaultBinder and
 * sets async to true.
 */
using CefSharp;
using System;
using Elremex.Browser.Common.JsEvent;

namespace Elremex.Browser.Common
{
    /// <summary>
    /// JS调用类 注解类
    /// </summary>
    [AttributeUsage(AttributeTargets.Class, Inherited = true, AllowMultiple = false)]
    public class JSBoundAttr : Attribute
    {
        public JSBoundAttr(string name)
        {
            this.name = name;
            this.option = BindingOptions.DefaultBinder;
            this.async = true;
        }

        public string name { get; set; }
        public bool async { get; set; }
        public BindingOptions option { get; set; }
    }
}
