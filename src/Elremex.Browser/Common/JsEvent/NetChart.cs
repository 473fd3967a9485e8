/*
 * Script-callable call handling. talking checks whether a call is already in progress, may ring a
 * local answer dialog, validates the parameters and replies through busyRet. On success it opens
 * the ChartTalkingNew window modally. Button presses in that window are forwarded to ret as user
 * and data pairs. _isDuringTheCall is true from just before the window shows until a button
 * callback clears it.
 */
using AlandCommon.Network;
using CefSharp;
using Landevia.Model;
using Elremex.Browser.Common.JsEvent.Model;
using Elremex.Browser.Common.JsEvent.Parm;
using Elremex.Browser.Common.JsEvent.UI;

namespace Elremex.Browser.Common.JsEvent
{
    [JSBoundAttr("netChart")]
    public class NetChart
    {
        /// <summary>
        /// Exposed through isDuringTheCall; it is set before the call window opens and reset by
        /// that window's button callback.
        /// </summary>
        private bool _isDuringTheCall { get; set; } = false;
        public bool isDuringTheCall()
        {
            return _isDuringTheCall;
        }

        public void talking(ChartParm parm)
        {
            if (parm == null)
            {
                return;
            }

            AjaxJson result = new AjaxJson();
            // The availability check, ringing and validation happen only when busyRet can execute.
            if (parm.busyRet != null && parm.busyRet.CanExecute)
            {
                result.success = !Aland.Media.NetChartManagement.Instance.talking;
                result.msg = result.success ? "可通话" : "通话中,请稍后再试";
                if (result.success)
                {
                    // A positive answerCallWatingTime rings a local dialog first; if it closes
                    // unanswered, the caller gets "no answer" and no window opens. A value of zero
                    // or less skips ringing.
                    if (BrowserConfig.Instance.answerCallWatingTime > 0)
                    {
                        AnswerCall answerCall = new AnswerCall(parm.title);
                        answerCall.ShowDialog();
                        if (!answerCall.Answered)
                        {
                            result.msg = "无人接听！";
                            result.success = false;
                            parm.busyRet.ExecuteAsync(result);
                            return;
                        }
                    }
                    // checkError runs after ringing, so a parameter error is found only once the
                    // call has been answered.
                    string errorString = parm.checkError();
                    if (!string.IsNullOrWhiteSpace(errorString))
                    {
                        result.msg = errorString;
                        result.success = false;
                    }
                }
                parm.busyRet.ExecuteAsync(result);
            }
            
            if (result.success)
            {
                ChartTalkingNew chartTalking = new ChartTalkingNew(parm);
                // Each button press sends a reply to ret when it can execute, and it clears the
                // in-call flag either way.
                chartTalking.buttonCallBack += (user, s) =>
                {
                    if (parm.ret != null && parm.ret.CanExecute)
                    {
                        AjaxJsonData jsondata = new AjaxJsonData();
                        jsondata.success = true;

                        OperationResult res = new OperationResult();
                        res.user = user;
                        res.data = s;
                        jsondata.data = res;
                        parm.ret.ExecuteAsync(jsondata);
                    }
                    _isDuringTheCall = false;
                };
                _isDuringTheCall = true;
                chartTalking.ShowDialog();
            }
        }
    }
}
