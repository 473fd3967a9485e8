/*
 * Script-callable live camera viewing. play requires at least one camera, replies success at once,
 * turns the optional key/value info list into display lines, and shows OpenCameras modally; it
 * sends a "close" result to the callback when that window reports closing. playWithOperation shows
 * CameraOperationModal and forwards each button string to the callback. Both methods dispose their
 * window after ShowDialog returns.
 */
using AlandCommon.Network;
using CefSharp;
using System.Collections.Generic;
using Landevia.Model;
using Elremex.Browser.Common.JsEvent.Model;
using Elremex.Browser.Common.JsEvent.Parm;
using Elremex.Camera.UI;

namespace Elremex.Browser.Common.JsEvent
{
    [JSBoundAttr("zplayCamera")]
    public class PlayCamera
    {
        public void play(CamerasParm callback)
        {
            if (callback.ret != null && callback.ret.CanExecute)
            {
                AjaxJson result = new AjaxJson();
                if (callback.cameras != null&&callback.cameras.Count>0)
                {
                    result.success = true;
                    result.msg = "操作成功";
                    callback.ret.ExecuteAsync(result);

                    // Each info entry becomes one line. An entry with both parts blank is skipped,
                    // and one with a single blank part gives the other part alone. With both
                    // present it gives "key：value" with a full-width colon; for example, key
                    // "Site" and value "A1" become "Site：A1".
                    List<string> infoList = new List<string>();
                    if (callback.infos != null && callback.infos.Count > 0)
                    {
                        foreach (KeyValue info in callback.infos)
                        {
                            if (string.IsNullOrWhiteSpace(info.key) && string.IsNullOrWhiteSpace(info.value))
                            {
                                continue;
                            }

                            if (string.IsNullOrWhiteSpace(info.key))
                            {
                                infoList.Add($"{info.value}");
                            }
                            else if (string.IsNullOrWhiteSpace(info.value))
                            {
                                infoList.Add($"{info.key}");
                            }
                            else
                            {
                                infoList.Add($"{info.key}：{info.value}");
                            }
                        }
                    }
                    OpenCameras openForm = new OpenCameras(callback.cameras, infoList);
                    // The close notification carries an empty user and the data "close". It checks
                    // only that ret is non-null.
                    openForm.windowCloseFun += (param) => {
                        if (callback.ret != null)
                        {
                            AjaxJsonData jsondata = new AjaxJsonData();
                            jsondata.success = true;

                            OperationResult res = new OperationResult();
                            res.user = "";
                            res.data = "close";

                            jsondata.data = res;
                            callback.ret.ExecuteAsync(jsondata);
                        }
                    };
                    openForm.ShowDialog();
                    openForm.Dispose();
                }
                else
                {
                    result.msg = "监控数据不可为空";
                    callback.ret.ExecuteAsync(result);
                    return;
                }
            }
        }

        /// <summary>
        /// No callback check happens before the modal is built; the callback is checked on each
        /// button press instead. A null button string is sent as empty text.
        /// </summary>
        public void playWithOperation(CameraOperationParm callback)
        {
            CameraOperationModal cameraOperationModal = new CameraOperationModal(callback.title,callback.camera,callback.opList);
            cameraOperationModal.buttonCallBack += (string s) =>
            {
                if (callback.ret != null && callback.ret.CanExecute)
                {
                    AjaxJson resultParm = new AjaxJson();
                    resultParm.success = true;
                    resultParm.data = s ?? "";
                    callback.ret.ExecuteAsync(resultParm);
                }
            };
            cameraOperationModal.ShowDialog();
            cameraOperationModal.Dispose();
        }
    }
}
