/*
 * Script-callable recorded video playback. playBack checks the camera and parameters, replies
 * success to the callback at once, then builds a PlayBackConfig and shows the PlayBackUI dialog on
 * a thread-pool thread, so the script call returns without waiting for playback. Errors go back
 * through the same callback and end the request.
 */
using AlandCommon.Network;
using CefSharp;
using Elremex.Browser.Common.JsEvent.Parm;
using Elremex.Camera;
using Elremex.Camera.UI;

namespace Elremex.Browser.Common.JsEvent
{
    [JSBoundAttr("zCamera")]
    public class PlayBackCamera
    {
        public void playBack(PlayBackParm callback)
        {
            // Without an executable callback the request is ignored.
            if (callback.ret != null && callback.ret.CanExecute)
            {
                AjaxJson result = new AjaxJson();
                if (callback.camera != null)
                {
                    // Parameter errors are reported with the error text as the message, before any
                    // window is created.
                    string errorString = callback.checkError();
                    if (!string.IsNullOrWhiteSpace(errorString))
                    {
                        result.msg = errorString;
                        callback.ret.ExecuteAsync(result);
                        return;
                    }
                    result.success = true;
                    result.msg = "操作成功";
                    callback.ret.ExecuteAsync(result);

                    // The reply is sent before this work item runs, so the page learns of success
                    // before the playback window appears.
                    System.Threading.ThreadPool.QueueUserWorkItem((s) => {
                        PlayBackConfig playBackConfig = new PlayBackConfig()
                        {
                            camera = callback.camera,
                            startTime = callback.startTime,
                            endTime = callback.endTime,
                            playType = callback.playType,
                        };
                        playBackConfig.checkError();

                        PlayBackUI playBackForm = new PlayBackUI(playBackConfig);
                        playBackForm.ShowDialog();
                    });
                }
                else
                {
                    result.msg = "监控数据不可为空";
                    callback.ret.ExecuteAsync(result);
                    return;
                }
            }
        }
    }
}
