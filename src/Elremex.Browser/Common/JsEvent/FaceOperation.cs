/*
 * Script-callable face registration. regesterTsUserFace checks the user ID, checks that at least
 * one local camera exists, then opens a modal registration dialog. When Arcface configuration with
 * a non-blank sdkKey is present it uses ArcFaceRecognition; otherwise it uses FaceRecognition.
 * Each dialog is reused through its Instance when one exists and is handed the new user ID and
 * callback, and both are cleared after the dialog closes. Validation failures are replied here; on
 * the dialog path this method sends no reply itself, because the dialog holds the callback.
 */
using AlandCommon;
using AlandCommon.Network;
using CefSharp;
using System;
using System.Collections.Generic;
using System.Linq;
using Elremex.Browser.Common.JsEvent.Parm;
using Elremex.Browser.Common.JsEvent.UI;

namespace Elremex.Browser.Common.JsEvent
{
    [JSBoundAttr("faceop")]
    public class FaceOperation
    {
        /// <summary>
        /// 注册人脸 无损
        /// </summary>
        /// <param name="parm"></param>
        public void regesterTsUserFace(RegisterParm parm)
        {
            // When the callback is missing or can no longer execute, the request is dropped
            // without any reply.
            if (parm.ret != null && parm.ret.CanExecute)
            {
                AjaxJson ret = new AjaxJson();
                ret.success = true;
                if (string.IsNullOrWhiteSpace(parm.user))
                {
                    ret.success = false;
                    ret.msg = "注册人员的人员ID不可为空";
                    parm.ret.ExecuteAsync(ret);
                    return;
                }
                // The camera list is read before the engine is chosen, and either branch ends with
                // the same "connect a camera" error when the list is null or empty.
                System.Collections.Generic.List<string> list = Video.VideoUtils.getLocalCameras();
                if (Arcface.JallavikSysaniaFaceManagement.arcConfig != null &&
                    !string.IsNullOrWhiteSpace(Arcface.JallavikSysaniaFaceManagement.arcConfig.config.sdkKey))
                {
                    var arcFaceRecognitionUI = ArcFaceRecognition.Instance;
                    if (list == null || list.Count < 1)
                    {
                        ret.success = false;
                        ret.msg = "请接入摄像头！";
                        parm.ret.ExecuteAsync(ret);
                        return;
                    }
                    else
                    {
                        if (arcFaceRecognitionUI == null)
                        {
                            // A new dialog takes the cameras, user and callback through its
                            // constructor. An existing one gets only the user and callback, so it
                            // keeps the camera list it was built with.
                            arcFaceRecognitionUI = new ArcFaceRecognition(list, parm.user, parm.ret);
                        }
                        else if (arcFaceRecognitionUI != null)
                        {
                            arcFaceRecognitionUI.ret = parm.ret;
                            arcFaceRecognitionUI.registeredId = parm.user;
                        }
                        // ShowDialog blocks until the dialog closes, so the cleanup below runs
                        // only after the user is done.
                        arcFaceRecognitionUI.ShowDialog();
                        // Clearing the ID and callback leaves the shared instance holding nothing
                        // from this request between calls.
                        arcFaceRecognitionUI.registeredId = ""; //释放资源
                        arcFaceRecognitionUI.ret = null;
                    }
                }
                else
                {
                    var faceRecognitionUI = FaceRecognition.Instance;
                    if (list == null || list.Count < 1)
                    {
                        ret.success = false;
                        ret.msg = "请接入摄像头！";
                        parm.ret.ExecuteAsync(ret);
                        return;
                    }
                    else
                    {
                        if (faceRecognitionUI == null)
                        {
                            faceRecognitionUI = new FaceRecognition(list, parm.user, parm.ret);
                        }
                        else if (faceRecognitionUI != null)
                        {
                            faceRecognitionUI.ret = parm.ret;
                            faceRecognitionUI.registeredId = parm.user;
                        }

                        faceRecognitionUI.ShowDialog();
                        faceRecognitionUI.registeredId = ""; //释放资源
                        faceRecognitionUI.ret = null;
                    }
                }
            }
        }
    }
}
