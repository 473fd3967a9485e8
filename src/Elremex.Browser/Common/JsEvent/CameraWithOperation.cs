/*
 * Declares an empty class tagged with the script name "cameraWithOp". It has no members.
 */
using AlandCommon;
using AlandCommon.Network;
using CefSharp;
using Elremex.Browser.Common.JsEvent.Model;
using Elremex.Browser.Common.JsEvent.Parm;
using Elremex.UI.CustomUI;

namespace Elremex.Browser.Common.JsEvent
{
    [JSBoundAttr("cameraWithOp")]
    class CameraWithOperation
    {
    }
}
