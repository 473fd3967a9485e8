/*
 * Script-callable photo capture. takePhoto lists local cameras and shows TakePhotoUI modally when
 * any exist, then sends exactly one AjaxJson to the callback. That reply is either success with
 * the Base64 image, or a message for no camera, no photo taken or user cancel.
 */
using AlandCommon.Network;
using CefSharp;
using Elremex.Browser.Common.JsEvent.UI;

namespace Elremex.Browser.Common.JsEvent
{
    [JSBoundAttr("ztakePhoto")]
    public class TakePhoto
    {
        public void takePhoto(IJavascriptCallback callback)
        {
            System.Collections.Generic.List<string> cameraDevs = Video.VideoUtils.getLocalCameras();

            AjaxJson res = new AjaxJson();
            if (cameraDevs.Count == 0)
            {
                res.msg = "本机未找到有效的摄像头";
            }
            else
            {
                TakePhotoUI takePhotoFace = new TakePhotoUI(cameraDevs);
                takePhotoFace.ShowDialog();
                // takeOk separates confirm from cancel. A confirmed dialog with no bitmap is still
                // a failure, and the data sent is currentBase64, not the bitmap itself.
                if (takePhotoFace.takeOk)
                {
                    if (takePhotoFace.currentBitMap != null)
                    {
                        res.msg = "获取成功";
                        res.data = takePhotoFace.currentBase64;
                        res.success = true;
                    }
                    else
                    {
                        res.msg = "用户未拍照";
                    }
                }
                else
                {
                    res.msg = "用户取消";
                }
                takePhotoFace.Dispose();
            }
            callback.ExecuteAsync(res);
        }
    }
}
