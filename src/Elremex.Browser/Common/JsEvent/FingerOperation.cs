/*
 * Script-callable fingerprint, verification and lock operations. The verify and register methods
 * open modal dialogs; each reuses the dialog's Instance when present and otherwise constructs a
 * new one. Outcomes mostly reach the page as an AjaxJson passed to the request's callback.
 * delTheTemplateByFingerID deletes a stored template either through the open fingerprint dialog or
 * directly on the device module. openYkus and closeYkus drive LkusBusiness and map its integer
 * results to success or failure messages. Methods that show a dialog block until it closes.
 */
using AlandCommon;
using AlandCommon.Network;
using Aland.Device;
using Aland.Device.Finger;
using CefSharp;
using System;
using System.Collections.Generic ;
using System.Windows.Forms;
using Elremex.Browser.Common.JsEvent.Lkus;
using Elremex.Browser.Common.JsEvent.Model ;
using Elremex.Browser.Common.JsEvent.Parm;
using Elremex.Browser.Common.JsEvent.UI ;

namespace Elremex.Browser.Common.JsEvent
{
    [JSBoundAttr("finger")]
    class FingerOperation
    {
        /// <summary>
        /// Shows the combined face, finger and password verification dialog for the assigned users.
        /// It sends nothing to the callback itself; the dialog receives it.
        /// </summary>
        public void verifyUser(VerifyUserParm parm)
        {
            List<string> verificationEquipment = Video.VideoUtils.getLocalCameras();

            FacesAndFingerAndPwd verifyUserPwdUI = FacesAndFingerAndPwd.Instance;
            AjaxJson result = new AjaxJson();
            result.success = true;
            if (verifyUserPwdUI == null)
            {
                // A new dialog receives opType as given, so the switch below applies only to a
                // reused instance.
                verifyUserPwdUI = new FacesAndFingerAndPwd(parm.assignedUsers, verificationEquipment, parm.opType, parm.ret);
            }
            else
            {
                verifyUserPwdUI.ret = parm.ret;
                verifyUserPwdUI.verifyList = parm.assignedUsers;
                // On a reused dialog, a blank or unknown opType plays a spoken error prompt and
                // returns without showing the dialog or replying.
                if (string.IsNullOrWhiteSpace(parm.opType))
                {
                    verifyUserPwdUI.playVoice("参数错误");
                    return;
                }
                // opType mapping: "0" is login verification, "1" is authorized with password, and
                // "2" is authorized without password.
                switch (parm.opType)
                {
                    case "0":
                        verifyUserPwdUI.verifyOpType = VerifyOpTypeEnum.loginVerifyOp;
                        break;
                    case "1":
                        verifyUserPwdUI.verifyOpType = VerifyOpTypeEnum.authorizedOpHasPwd;
                        break;
                    case "2":
                        verifyUserPwdUI.verifyOpType = VerifyOpTypeEnum.authorizedOpNoPwd;
                        break;
                    default:
                        verifyUserPwdUI.playVoice("参数错误");
                        return;
                }
            }
            // The dialog is shown only when an operation type is set. With None it stays hidden
            // and the caller gets no reply.
            if (verifyUserPwdUI.verifyOpType != VerifyOpTypeEnum.None)
            {
                verifyUserPwdUI.businessTypeInfo = parm.businessTypeInfo;
                verifyUserPwdUI.TopMost = true;
                verifyUserPwdUI.ShowDialog();
            }
        }
        /// <summary>
        /// Shows a verification dialog for the listed users. After it closes, the reply carries
        /// verifyUser as data, or a "verification failed" message when verifyUser is blank.
        /// </summary>
        public void verifyUserByPwdOrFinger(VerifyUserByPwdOrFingerParm parm)
        {
            if (parm.ret != null && parm.ret.CanExecute)
            {
                if (parm.userlist == null || parm.userlist.Count == 0)
                {
                    AjaxJson result = new AjaxJson();
                    result.success = false;
                    result.msg = "指定人员的ID不可为空";
                    parm.ret.ExecuteAsync(result);
                    return;
                }
                else
                {
                    VerifyFingerOrPwdByUser verifyUserPwdUI = VerifyFingerOrPwdByUser.Instance;
                    if (verifyUserPwdUI == null)
                    {
                        // A reused dialog keeps its earlier op type and is only given the new user
                        // list.
                        verifyUserPwdUI = new VerifyFingerOrPwdByUser(parm.userlist, Convert.ToInt32(parm.opType));
                    }
                    else
                    {
                        verifyUserPwdUI.verifyList = parm.userlist;
                    }
                    // The outcome is read from the dialog's verifyUser once ShowDialog returns.
                    verifyUserPwdUI.ShowDialog();

                    AjaxJson result = new AjaxJson();
                    if (string.IsNullOrWhiteSpace(verifyUserPwdUI.verifyUser))
                    {
                        result.success = false;
                        result.msg = "验证失败";
                    }
                    else
                    {
                        result.success = true ;
                        result.data = verifyUserPwdUI.verifyUser ;
                    }
                    parm.ret.ExecuteAsync(result);
                }
            }
        }
        
        /// <summary>
        /// Used by registerFinger. It sets the static fingerIndex (default 1), then reuses or
        /// creates the fingerprint dialog with the user and callback, and shows it modally.
        /// </summary>
        void handleFinger(string user,IJavascriptCallback ret, UInt16 fingerIndex = 1)
        {
            Logger.Info("注册指纹序号：" + fingerIndex);


            UI.FingerOperation fingerOperation = UI.FingerOperation.Instance;
            // fingerIndex is static, so it is set on the type before, and regardless of whether, a
            // new dialog is constructed.
            UI.FingerOperation.fingerIndex = fingerIndex ;
            if (fingerOperation == null)
            {
                fingerOperation = new UI.FingerOperation(user, ret);
            }
            else
            {
                fingerOperation.ret = ret;
                fingerOperation.addUser = user;
            }
            fingerOperation.ShowDialog();
        }
        /// <summary>
        /// 指纹注册
        /// </summary>
        /// <param name="parm"></param>
        public void registerFinger(RegisterParm parm)
        {
            if (parm.ret != null && parm.ret.CanExecute)
            {
                if (string.IsNullOrWhiteSpace(parm.user))
                {
                    AjaxJson result = new AjaxJson();
                    result.success = false;
                    result.msg = "注册人员的人员ID不可为空";
                    parm.ret.ExecuteAsync(result);
                    return;
                }
                else
                {
                    // Beyond the non-blank user check, registration and the reply are left to the
                    // dialog.
                    handleFinger(parm.user,parm.ret, parm.fingerIndex);
                }
            }
        }

        /// <summary>
        /// 删除指纹模板
        /// </summary>
        /// <param name="parm"></param>
        public void delTheTemplateByFingerID(ParmBase parm)
        {
            AjaxJson result = new AjaxJson();
            // Only indices 0 to 99 with a non-null callback proceed; for example, index 100 falls
            // to the "finger index error" branch.
            if (parm.ret!=null&&parm.fingerIndex >= 0 && parm.fingerIndex <= 99)
            {
                Logger.Info(DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss") + "删除指定指纹：" + parm.fingerIndex);


                // An open fingerprint dialog performs the deletion and supplies the whole result.
                // Only when none exists is the device module driven directly.
                if (UI.FingerOperation.Instance != null)
                {
                    result = UI.FingerOperation.Instance.delTheTemplateByFingerID(parm.fingerIndex);
                }
                else
                {
                    // Direct deletion runs only when FingerprintModule is 1. Any other value
                    // replies with the failure message set below.
                    if (BrowserConfig.Instance.FingerprintModule == 1)
                    {
                        if (DeviceCenter.Instance.syFinger==null)
                        {
                            // If the module has not been created yet and creation fails, a voice
                            // prompt reports the wiring problem and the method replies at once
                            // with failure.
                            if (!DeviceCenter.Instance.createSyFingerModule(null))
                            {
                                BCSpeaker.VoiceManagement.Instance.play("指纹设备连接失败,请检查接线", true);
                                result.msg = "指纹设备连接失败";
                                parm.ret.ExecuteAsync(result);
                                return ;
                            }
                        }
                        // deletChar is called with the index and a count of 1, then there is a 200
                        // ms pause before node() and Dispose() are called on the factory.
                        DeviceCenter.Instance.syFinger.syChipSerial.deletChar(parm.fingerIndex, 1);
                        System.Threading.Thread.Sleep(200);
                        DeviceCenter.Instance.syFinger.iFingerFactory.node();
                        DeviceCenter.Instance.syFinger.iFingerFactory.Dispose();

                        Logger.Info( DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss") + "删除指定指纹：" + parm.fingerIndex + " 成功！");
                        result.success = true;

                    }
                    else
                    {
                        result.success = false ;
                        result.msg = "非送检模块";
                    }
                }                
            }
            else
            {
                result.success = false;
                result.msg = "指纹序号错误！";
            }
            // Every path except the module-creation failure reaches this single reply, and only
            // when a callback exists.
            if (parm.ret != null)
            {
                parm.ret.ExecuteAsync(result);
            }
        }
    
        /// <summary>
        /// Opens the lock. openType 1 calls openCoupleBack and uses its return value; any other
        /// type calls open() and counts it as 1. A missing LkusBusiness.Instance leaves res at 0,
        /// which is reported as open failed. A non-zero value is sent as data text, for example
        /// "1".
        /// </summary>
        public void openYkus(LkusParm parm)
        {
            int res = 0;
            if (LkusBusiness.Instance != null)
            {
                if (parm.openType==1)
                {
                    //双人机构开锁
                    res = LkusBusiness.Instance.openCoupleBack() ;
                }
                else
                {
                    //普通开锁
                    LkusBusiness.Instance.open();
                    res = 1 ;
                }
            }

            AjaxJson result = new AjaxJson();

            if (res == 0)
            {
                result.success = false;
                result.msg = "打开失败";
            }
            else
            {
                result.success = true;
                result.data = res.ToString();
            }

            parm.ret.ExecuteAsync(result);
        }
        /// <summary>
        /// Like openYkus, except res starts at -1, so a missing LkusBusiness is reported as
        /// "operation not allowed", separate from 0.
        /// </summary>
        public void closeYkus(LkusParm parm)
        {
            int res = -1;
            if (LkusBusiness.Instance != null)
            {
                if ( LkusBusiness.Instance != null )
                {
                    if (parm.openType == 1)
                    {
                        //双人机构关锁
                        res = LkusBusiness.Instance.closeCoupleBack() ;
                    }
                    else
                    {
                        //普通关锁
                        LkusBusiness.Instance.close();
                        res = 1 ;
                    }
                }
            }
            AjaxJson result = new AjaxJson();

            // There are three outcomes: -1 means not allowed, 0 means close failed, and any other
            // value is success with the number as text.
            if (res == -1)
            {
                result.success = false;
                result.msg = "不允许操作";
            }
            else if(res == 0)
            {
                result.success = false;
                result.msg = "关闭失败";
            }
            else
            {
                result.success = true;
                result.data = res.ToString();
            }

            parm.ret.ExecuteAsync(result);
        }
    }
}
