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
                System.Collections.Generic.List<string> list = Video.VideoUtils.getLocalCameras();
                if (Arcface.JallavikSysaniaFaceManagement.arcConfig != null &&
                    !string.IsNullOrWhiteSpace(Arcface.JallavikSysaniaFaceManagement.arcConfig.config.sdkKey))
                {
                    var ArcFaceRegesterNoLossUI = ArcFaceRecognition.Instance;
                    if (list == null || list.Count < 1)
                    {
                        ret.success = false;
                        ret.msg = "请接入摄像头！";
                        parm.ret.ExecuteAsync(ret);
                        return;
                    }
                    else
                    {
                        if (ArcFaceRegesterNoLossUI == null)
                        {
                            ArcFaceRegesterNoLossUI = new ArcFaceRecognition(list, parm.user, parm.ret);
                        }
                        else if (ArcFaceRegesterNoLossUI != null)
                        {
                            ArcFaceRegesterNoLossUI.ret = parm.ret;
                            ArcFaceRegesterNoLossUI.registeredId = parm.user;
                        }
                        ArcFaceRegesterNoLossUI.ShowDialog();
                        ArcFaceRegesterNoLossUI.registeredId = ""; //释放资源
                        ArcFaceRegesterNoLossUI.ret = null;
                    }
                }
                else
                {
                    var wgxlossUI = FaceRecognition.Instance;
                    if (list == null || list.Count < 1)
                    {
                        ret.success = false;
                        ret.msg = "请接入摄像头！";
                        parm.ret.ExecuteAsync(ret);
                        return;
                    }
                    else
                    {
                        if (wgxlossUI == null)
                        {
                            wgxlossUI = new FaceRecognition(list, parm.user, parm.ret);
                        }
                        else if (wgxlossUI != null)
                        {
                            wgxlossUI.ret = parm.ret;
                            wgxlossUI.registeredId = parm.user;
                        }

                        wgxlossUI.ShowDialog();
                        wgxlossUI.registeredId = ""; //释放资源
                        wgxlossUI.ret = null;
                    }
                }
            }
        }
    }
}
