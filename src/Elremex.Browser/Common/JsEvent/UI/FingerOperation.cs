/*
 * Collects a fingerprint for a named user (registration) or checks one against enrolled users
 * (verification) and reports the outcome to a JavaScript callback. A non-blank addUser selects
 * registration; otherwise verification runs, limited to verifyList when it is non-empty. When
 * BrowserConfig.Instance.FingerprintModule is 1, the Sy serial module is driven by commands whose
 * responses come back through CallBackOfRes and its pro* handlers. Otherwise a thread-pool loop
 * polls fingerDevice and compares samples itself. Outcomes go through callback, which sends the
 * JSON result to ret and closes the form; FormClosing then unregisters the response handler, stops
 * polling and closes the Sy module.
 */
using AlandCommon.Network;
using Aland.Device;
using BCSpeaker;
using Zallaro.Serial;
using Zallaro.Serial.FingerModule.Sy;
using CefSharp;
using EASkins.Controls;
using Newtonsoft.Json;
using System;
using System.Collections.Generic;
using System.Drawing;
using System.IO;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using System.Windows.Forms;
using Landevia.Model;
using Elremex.Browser.Common;
using Elremex.Browser.Common.JsEvent.Model;
using Elremex.Browser.Properties;
using AlandCommon;

namespace Elremex.Browser.Common.JsEvent.UI
{
    public partial class FingerOperation : ZForm
    {

        /// <summary>
        /// Static, so the value is shared by every form instance; it is the template slot passed to
        /// autoLogin and to loadChar on the Sy path.
        /// </summary>
        public static ushort fingerIndex = 1;//用于保存当前采集的指纹模板保存至的指纹ID位置
        /// <summary>
        /// Buffer number used for img2Tz after a GetImage response, and for loadChar and upChar.
        /// </summary>
        public byte bufferIndex = 1;
        /// <summary>
        /// Static value passed as the second argument of autoLogin by verifyOrRegister.
        /// </summary>
        public static byte num = 3;

        /// <summary>
        /// Set true by verifyOrRegister before a search starts and false by FormClosing.
        /// </summary>
        public bool validationControl = true;//验证的时间控制按钮

        //搜索指令相关
        public ushort param1 = 5;
        /// <summary>
        /// verifyOrRegister replaces this before each search and FormClosing cancels it; the token
        /// is given to Task.Run in comparison, not to autoSearch itself.
        /// </summary>
        public CancellationTokenSource cts = new CancellationTokenSource();//用来终止自动搜索
        /// <summary>
        /// Passed as the first autoSearch argument each time a search is started or restarted.
        /// </summary>
        public byte grades = 3;//搜索等级
        /// <summary>
        /// Passed unchanged as the second autoSearch argument.
        /// </summary>
        public ushort idNum = ushort.MaxValue;
        /// <summary>
        /// Static third argument for autoLogin; searches pass param1 instead.
        /// </summary>
        public static ushort ctl_params = 18;

        //指纹图片集合
        private List<byte> fingerImg { get; set; } = new List<byte>();

        //指纹特征集合
        private List<byte> fingerChar { get; set; } = new List<byte>();

        /// <summary>
        /// Written from the device response path and read there too, hence volatile; once set by a
        /// FingerprintAlreadyExists response, the later OK progress packet no longer triggers
        /// loadChar. Load resets it.
        /// </summary>
        public volatile bool fingerExist = false;//指纹已存在

        /// <summary>
        /// Load assigns this only while it is null, so the first form loaded on the Sy path keeps
        /// it; FormClosing does not reset it.
        /// </summary>
        public static FingerOperation Instance { get; set; } = null;

        /// <summary>
        /// 注册
        /// </summary>
        /// <param name="user">用户</param>
        public FingerOperation(string user, IJavascriptCallback ret)
        {
            // Controls must exist before refreshCountInfo writes to lbInfo. A blank user leaves
            // addUser blank, so Load and the poll loop fall into verification.
            InitializeComponent();
            addUser = user;
            this.ret = ret;
            if (!string.IsNullOrWhiteSpace(user))

            {
                playVoice("请按照提示录入指纹信息");
                refreshCountInfo(0);
            }
        }

        /// <summary>
        /// 验证
        /// </summary>
        /// <param name="user">用户</param>
        public FingerOperation(List<string> user, IJavascriptCallback ret)
        {
            // addUser stays null here, so every later branch takes the verification path; a null
            // or empty list lets any recognised user pass.
            InitializeComponent();
            this.ret = ret;
            verifyList = user;
            VoiceManagement.Instance.play("请验证指定人员指纹信息", true);
        }

        /// <summary>
        /// Receives the result in callback; FormClosing sets it to null.
        /// </summary>
        public IJavascriptCallback ret { get; set; }
        /// <summary>
        /// 当前添加指纹的用户
        /// </summary>
        public string addUser { get; set; }
        /// <summary>
        /// 验证指定用户
        /// </summary>
        public List<string> verifyList;

        /// <summary>
        /// 当前是否正在进行验证
        /// </summary>
        private bool verifying = false;

        /// <summary>
        /// Chooses the device path from the configuration; on either path a connection failure
        /// reports through callback, which also closes the form.
        /// </summary>
        public void FingerOperation_Load(object sender, EventArgs e)
        {
            btClose.Visible = true;


            if (BrowserConfig.Instance.FingerprintModule == 1)
            {
                // Registered before any command is sent, so the module's first response already
                // reaches CallBackOfRes.
                DeviceCenter.addCallBackOfRes(CallBackOfRes);

                if (null == FingerOperation.Instance)
                {
                    FingerOperation.Instance = this;
                }
                // The module is created only once; later forms reuse it and skip initSerial.
                if (null == DeviceCenter.Instance.syFinger)
                {
                    if (!DeviceCenter.Instance.createSyFingerModule(null))
                    {
                        VoiceManagement.Instance.play("指纹设备连接失败,请检查接线", true);
                        callback(false, "", "指纹设备连接失败");
                        return;
                    }
                    else
                    {
                        // A short pause lets the new module settle before initSerial writes the
                        // chip parameters.
                        Thread.Sleep(100);
                        initSerial();
                    }
                }
                // Start with empty image and feature buffers and no duplicate flag before the
                // first command goes out.
                fingerImg.Clear();
                fingerChar.Clear();
                fingerExist = false;
                verifyOrRegister();
            }
            else
            {
                // Non-Sy path: the device must open before polling starts; otherwise the failure
                // is reported and no loop runs.
                if (DeviceCenter.Instance.fingerDevice.open())
                {
                    loadFingerDevice();
                }
                else
                {
                    VoiceManagement.Instance.play("指纹设备连接失败,请检查接线", true);
                    callback(false, "", "指纹设备连接失败");
                }
            }
        }

        /// <summary>
        /// 播放语音
        /// </summary>
        /// <param name="voiceName"></param>
        protected void playVoice(string voiceName)
        {
            VoiceManagement.Instance.play(voiceName, true);
        }

        /// <summary>
        /// 刷新用户提示
        /// </summary>
        /// <param name="count"></param>
        private void refreshCountInfo(int count)
        {
            // 0, 1 and 2 give the first, second and third sample prompts; any other count gets the
            // generic "again" prompt. handleReg passes 1 or 2, reScan passes 0.
            if (count == 0)
            {
                refreshMsg("请第一次输入指纹");
                playVoice("请第一次输入指纹");
            }
            else if (count == 1)
            {
                refreshMsg("请第二次输入指纹");
                playVoice("请第二次输入指纹");
            }
            else if (count == 2)
            {
                refreshMsg("请第三次输入指纹");
                playVoice("请第三次输入指纹");
            }
            else
            {
                refreshMsg("请再次输入指纹");
                playVoice("请再次输入指纹");
            }
        }

        /// <summary>
        /// 加载识别设备
        /// </summary>
        private void loadFingerDevice()
        {
            // Runs until FormClosing sets verifying to false. Readings in the first second after
            // start are dropped: a finger read 0.4 s after start gives TotalSeconds 0.4, below 1,
            // so the loop sleeps and retries.
            ThreadPool.QueueUserWorkItem((s) =>
            {
                DateTime start = DateTime.Now;
                verifying = true;
                while (verifying)
                {
                    // Null means no finger was read; the loop then just waits 200 ms and polls
                    // again.
                    byte[] buf = DeviceCenter.Instance.fingerDevice.getFingerData();
                    if (buf != null)
                    {
                        DateTime now = DateTime.Now;
                        if (new TimeSpan(now.Ticks - start.Ticks).TotalSeconds < 1)
                        {
                            Thread.Sleep(200);
                            continue;
                        }
                        // Invoke runs the handling on the UI thread and blocks this loop until it
                        // finishes, so only one sample is handled at a time; the handlers update
                        // controls and may close the form.
                        this.Invoke(new Action(() =>
                        {
                            this.picFPImg.BackgroundImage = DeviceCenter.Instance.fingerDevice.bytesToImage(buf);
                            // Registration is chosen whenever addUser holds text; FormClosing
                            // clears it.
                            if (string.IsNullOrWhiteSpace(addUser))
                            {
                                handleVerify(buf);
                            }
                            else
                            {
                                handleReg(buf);
                            }
                        }));
                    }
                    Thread.Sleep(200);
                }
            });
        }

        /// <summary>
        /// 刷新消息
        /// </summary>
        /// <param name="msg"></param>
        protected void refreshMsg(string msg)
        {

            // Device responses arrive off the UI thread, so the call re-enters itself through
            // Invoke before touching the label.
            if (this.InvokeRequired)
            {
                this.Invoke(new Action(() =>
                {
                    refreshMsg(msg);
                }));
                return;
            }
            this.lbInfo.Text = msg;
        }

        /// <summary>
        /// 展示要求重新扫描
        /// </summary>
        protected void showRedo()
        {
            // Same re-entry through Invoke as refreshMsg; the shown button lets the user restart
            // registration from the first sample.
            if (this.InvokeRequired)
            {
                this.Invoke(new Action(() =>
                {
                    showRedo();
                }));
                return;
            }
            VoiceManagement.Instance.play("采集失败，请重试", true);
            this.btReScan.Visible = true;
        }

        //记录采集指纹
        private byte[][] regTemp;

        /// <summary>
        /// Number of samples accepted so far, 0 to 3; resetRegisterInfo sets it back to 0.
        /// </summary>
        private int currentCount = 0;

        /// <summary>
        /// 处理注册指纹
        /// </summary>
        /// <param name="fingerData"></param>
        private void handleReg(byte[] fingerData)
        {
            // A new three-slot array is made for each registration attempt.
            if (currentCount == 0)
            {
                regTemp = new byte[3][];
            }
            // From the second sample on, each new sample is scored against the previously accepted
            // one. A score at or below the configured fingerPoint rejects it; currentCount stays
            // the same, so the sample is not stored.
            if (currentCount > 0)
            {
                int fingerPoint = DeviceCenter.Instance.fingerDevice.compare(regTemp[currentCount - 1], fingerData);
                Logger.Info("得分：" + fingerPoint);
                if (fingerPoint <= BrowserConfig.Instance.fingerPoint)
                {
                    refreshMsg("当前指纹与之前的指纹差距较大,采集失败");
                    showRedo();
                    return;
                }
            }
            // The sample is kept as its own copy of the device buffer.
            regTemp[currentCount] = new byte[fingerData.Length];
            Array.Copy(fingerData, regTemp[currentCount], fingerData.Length);

            currentCount++;
            // Samples 1, 2 and 3 raise currentCount to 3, which triggers the merge of all three.
            if (currentCount >= 3)
            {

                byte[] combinedFingerData = DeviceCenter.Instance.fingerDevice.comboFingerData(regTemp);
                // Reset before the result is checked, so after either failure the next attempt
                // starts again at sample one.
                resetRegisterInfo();
                if (combinedFingerData != null)
                {

                    // A blank result with threshold 80 means no enrolled user matches the merged
                    // template, so it is stored under addUser and returned uuencoded.
                    if (string.IsNullOrWhiteSpace(DeviceCenter.Instance.getUserByFinger(combinedFingerData, 80)))
                    {
                        playVoice("指纹采集成功");
                        DeviceCenter.Instance.addFinger(combinedFingerData, addUser);
                        OperationResult result = new OperationResult();
                        result.user = addUser;
                        result.data = EncodeAndDecode.uuencode(combinedFingerData);
                        callback(true, result, "指纹采集成功");

                    }
                    else
                    {

                        refreshMsg("该指纹已经存储于系统中,请更换手指");
                        showRedo();
                    }


                }
                else
                {
                    // Shows the device's own last error together with the retry request.
                    refreshMsg(string.Format("请重试！合并指纹数据失败：原因:{0}",
                    DeviceCenter.Instance.fingerDevice.getLastError()));

                    showRedo();
                }

            }
            else
            {
                // currentCount is 1 or 2 here, so the second or third sample prompt is shown.
                refreshCountInfo(currentCount);
            }
        }

        /// <summary>
        /// 回调
        /// </summary>
        /// <param name="success"></param>
        /// <param name="data"></param>
        /// <param name="msg"></param>
        private void callback(bool success, object data, string msg = "")
        {
            // All reported outcomes end here: the JSON result goes to ret without waiting, then
            // Close raises FormClosing, which releases the device.
            AjaxJsonData json = new AjaxJsonData();
            json.success = success;
            json.data = data;
            json.msg = msg;
            this.ret.ExecuteAsync(json);
            this.Close();
        }

        /// <summary>
        /// 验证处理
        /// </summary>
        /// <param name="fingerData"></param>
        private void handleVerify(byte[] fingerData)
        {
            // A blank user means no match at threshold 80; the form stays open and the next polled
            // finger is tried.
            string user = DeviceCenter.Instance.getUserByFinger(fingerData, 80);
            if (string.IsNullOrWhiteSpace(user))
            {
                VoiceManagement.Instance.play("验证失败", true);
                return;
            }
            // A non-empty verifyList only accepts the listed users; anyone else is told to present
            // a listed person's finger and the form stays open.
            if (verifyList != null && verifyList.Count > 0 && !verifyList.Contains(user))
            {
                VoiceManagement.Instance.play("请验证指定人员指纹信息", true);
                return;
            }
            VoiceManagement.Instance.play("验证成功", true);
            callback(true, user, "识别成功");
        }
        /// <summary>
        /// 取消
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void btClose_Click(object sender, EventArgs e)
        {
            // Cancelling reports failure with an empty data string.
            callback(false, "", "取消");
        }

        /// <summary>
        /// 重置注册信息
        /// </summary>
        private void resetRegisterInfo()
        {
            // Dropping the array makes handleReg allocate a fresh one on the next sample.
            this.regTemp = null;
            this.currentCount = 0;
        }

        protected void reScan()
        {
            // Restores the placeholder image, resets the count to 0 and therefore shows the first
            // sample prompt.
            this.picFPImg.BackgroundImage = Resources.指纹识别;
            resetRegisterInfo();
            refreshCountInfo(currentCount);

        }

        private void btReScan_Click(object sender, EventArgs e)
        {
            // The button is hidden until showRedo shows it again.
            btReScan.Visible = false;
            reScan();
        }

        private void sy_test_btn_Click(object sender, EventArgs e)
        {
        }

        private void FingerOperation_FormClosing(object sender, FormClosingEventArgs e)
        {
            // Clearing addUser and verifying ends the poll loop, and removing the handler keeps
            // later module responses from reaching this closed form. The Sy module is closed and
            // cts cancelled only when that module exists.
            addUser = string.Empty;
            this.ret = null;
            verifying = false;
            DeviceCenter.delCallBackOfRes(CallBackOfRes);
            if (null != DeviceCenter.Instance.syFinger)
            {
                DeviceCenter.Instance.syFinger.close();

                validationControl = false;
                cts.Cancel();
            }
        }

        private void plMain_Click(object sender, EventArgs e)
        {


        }

        #region 指纹实现方法
        /// <summary>
        /// Sends three setSysPara calls, each a parameter id plus one value byte, 200 ms apart. The
        /// value is byte 0 of BitConverter output, the low byte on a little-endian machine:
        /// BaudRate 57600 gives 57600/9600 = 6, and DataPackageLength 128 gives 128/64 = 2.
        /// </summary>
        public void initSerial()//设置设备
        {

            List<byte> paramCache = new List<byte>();
            paramCache.Add((byte)ChipParamEnum.波特率);
            byte baudRate = BitConverter.GetBytes(SerialPortConfig.instance.BaudRate / 9600)[0];
            paramCache.Add(baudRate);
            DeviceCenter.Instance.syFinger.syChipSerial.setSysPara(paramCache);

            paramCache.Clear();
            Thread.Sleep(200);
            paramCache.Add((byte)ChipParamEnum.数据包大小);

            paramCache.Add(BitConverter.GetBytes(SerialPortConfig.instance.DataPackageLength / 64)[0]);

            DeviceCenter.Instance.syFinger.syChipSerial.setSysPara(paramCache);
            paramCache.Clear();
            Thread.Sleep(200);
            paramCache.Add((byte)ChipParamEnum.安全等级);
            paramCache.Add(BitConverter.GetBytes(SerialPortConfig.instance.SafetyLevel)[0]);
            DeviceCenter.Instance.syFinger.syChipSerial.setSysPara(paramCache);
            Thread.Sleep(200);
        }

        /// <summary>
        /// 加载指定指纹模板内容到缓冲区
        /// </summary>
        /// <param name="bufferIndex"></param>
        /// <param name="fingerIndex"></param>
        private void loadChar(byte bufferIndex, ushort fingerIndex)//装载已知模板
        {
            // The chip's answer arrives as a LoadChar response; on OK, CallBackOfRes continues
            // with upChar.
            DeviceCenter.Instance.syFinger.syChipSerial.loadChar(bufferIndex, fingerIndex);
        }

        /// <summary>
        /// 自动采集入库
        /// </summary>
        /// <param name="indexId">指纹将要保存在服务器的索引ID</param>
        private void autoLogin(ushort indexId, byte num, ushort ctl_params)
        {
            // Any running chip operation is cancelled before enrollment starts; progress then
            // arrives as AutoLog responses handled by proAutoLog.
            Thread.Sleep(200);
            VoiceManagement.Instance.play("开始采集指纹", true);
            DeviceCenter.Instance.syFinger.syChipSerial.cancel();
            Thread.Sleep(200);
            DeviceCenter.Instance.syFinger.syChipSerial.autoLogin(indexId, num, ctl_params);
        }

        //搜索验证对应的用户
        private async void comparison(byte grades, ushort idNum, ushort ctl_params)
        {
            // async void, so the caller does not wait; autoSearch runs on a pool thread and its
            // results come back as AutoSearch responses. The continuation only logs.
            VoiceManagement.Instance.play("请验证管理员信息", true);


            await Task.Run(() => { DeviceCenter.Instance.syFinger.syChipSerial.autoSearch(grades, idNum, ctl_params); }, this.cts.Token).ContinueWith(t =>
            {
                Console.WriteLine("任务执行完成并关闭");

            });
        }

        /// <summary>
        /// 指纹验证或注册
        /// </summary>
        private void verifyOrRegister()
        {
            // Verification gets a fresh token source and a search using param1; registration
            // starts chip enrollment into slot fingerIndex.
            if (string.IsNullOrWhiteSpace(addUser))
            {
                this.validationControl = true;
                this.cts = new CancellationTokenSource();
                comparison(grades, idNum, param1);
            }
            else
            {
                autoLogin(fingerIndex, num, ctl_params);
            }
        }
        #endregion



        #region 芯片回调与状态处理
        /// <summary>
        /// 上传指定缓冲区中的指纹特征
        /// </summary>
        /// <param name="bufferIndex">指定要上传的缓冲区ID</param>

        private void upChar(byte bufferIndex)
        {
            // The uploaded feature bytes arrive as UpChar responses that proUpChar collects.
            playVoice("操作中请稍等");//播放操作语音
            DeviceCenter.Instance.syFinger.syChipSerial.upChar(bufferIndex);
            beginInvoke();
        }

        public void beginInvoke()
        {
            // Acts only when called off the UI thread: from the device response path the close
            // button is hidden, while a call from the UI thread, as in proUpChar's retry, leaves
            // it as it is.
            if (this.InvokeRequired)
            {
                this.BeginInvoke(new Action(() =>
                {
                    this.btClose.Visible = false;
                }));
            }
        }

        /// <summary>
        /// 通过指纹模板Id删除数据库中存储的指纹模板
        /// </summary>
        /// <param name="fingerId"></param>
        /// <returns></returns>
        public AjaxJson delTheTemplateByFingerID(ushort fingerId)
        {
            // Deletes one template starting at fingerId, then calls node and Dispose on
            // iFingerFactory with pauses between steps. success reflects only that the module
            // exists, not the chip's answer.
            AjaxJson ajaxJson = new AjaxJson();
            if (null != DeviceCenter.Instance.syFinger)
            {
                //执行删除 
                DeviceCenter.Instance.syFinger.syChipSerial.deletChar(fingerId, 1);
                Thread.Sleep(200);
                DeviceCenter.Instance.syFinger.iFingerFactory.node();
                Thread.Sleep(200);
                DeviceCenter.Instance.syFinger.iFingerFactory.Dispose();
                ajaxJson.success = true;
            }
            else
            {
                ajaxJson.success = false;
                ajaxJson.msg = "指纹Sy模块未初始化！";
            }
            return ajaxJson;
        }


        /// <summary>
        /// 指纹处理回调
        /// </summary>
        /// <param name="curntComd">回调得到的指令</param>
        /// <param name="rs">响应内容</param> 
        public void CallBackOfRes(SyOrderEnum curntComd, Dictionary<SySignCode, List<byte>> rs)
        {
            // Dispatches each chip response by the command it answers. GetImage OK continues with
            // img2Tz into bufferIndex, LoadChar OK continues with upChar, UpChar runs proUpChar
            // before node, and unlisted commands are ignored.
            switch (curntComd)
            {
                case SyOrderEnum.DelChar:
                    DeviceCenter.Instance.syFinger.iFingerFactory.node();
                    break;
                case SyOrderEnum.Down:
                    DeviceCenter.Instance.syFinger.iFingerFactory.node();
                    break;
                case SyOrderEnum.GetImage:
                    DeviceCenter.Instance.syFinger.iFingerFactory.node();
                    if (rs[SySignCode.PkgConfirm].First() == (byte)SyConfirmationCode.OK)
                    {
                        DeviceCenter.Instance.syFinger.syChipSerial.img2Tz(bufferIndex);
                    }
                    break;
                case SyOrderEnum.Img2Tz:
                    DeviceCenter.Instance.syFinger.iFingerFactory.node();
                    rs[SySignCode.PkgConfirm].First();
                    break;
                case SyOrderEnum.Up:
                    DeviceCenter.Instance.syFinger.iFingerFactory.node();
                    break;
                case SyOrderEnum.UpChar:
                    proUpChar(curntComd, rs);
                    DeviceCenter.Instance.syFinger.iFingerFactory.node();
                    break;
                case SyOrderEnum.LoadChar:
                    DeviceCenter.Instance.syFinger.iFingerFactory.node();
                    if (rs[SySignCode.PkgConfirm].First() == (byte)SyConfirmationCode.OK)
                    {
                        upChar(bufferIndex);
                    }
                    break;
                case SyOrderEnum.AutoLog:
                    DeviceCenter.Instance.syFinger.iFingerFactory.node();
                    proAutoLog(curntComd, rs);
                    break;

                case SyOrderEnum.AutoSearch:
                    DeviceCenter.Instance.syFinger.iFingerFactory.node();
                    proAutoSearchWithEcho(curntComd, rs);//带回显
                    break;

                case SyOrderEnum.Cancel:
                    DeviceCenter.Instance.syFinger.iFingerFactory.node();
                    break;

                case SyOrderEnum.GenBinImage:
                    DeviceCenter.Instance.syFinger.iFingerFactory.node();
                    break;
                default:
                    break;
            }
        }


        #region Log



        //1.处理注册AutoLog

        public void proAutoLog(SyOrderEnum curntComd, Dictionary<SySignCode, List<byte>> rs)
        {
            // Byte 0 of the confirmation payload selects the outcome. Timeout, non-empty template
            // and already-registered each report failure through callback on the UI thread, but
            // only while the form is visible; exceptions raised there are written to the console.
            if (rs[SySignCode.PkgConfirm].First() == (byte)SyConfirmationCode.Overtime)
            {
                //超时
                playVoice("输入超时");
                // Without this check a timeout after the form was hidden would still try to report
                // and close it.
                if (this.Visible)
                {
                    this.BeginInvoke(new Action(() =>
                   {
                       try
                       {
                           OperationResult or = new OperationResult();
                           callback(false, or, "输入超时");
                       }
                       catch (Exception ce)
                       {
                           Console.WriteLine(ce.Message);
                       }
                   }));
                }

            }
            else if (rs[SySignCode.PkgConfirm].First() == (byte)SyConfirmationCode.fingerprintTemplate)
            {
                //指纹模板非空
                if (this.Visible)
                {
                    playVoice("指纹模板已存在");
                    this.BeginInvoke(new Action(() =>
                     {
                         try
                         {
                             callback(false, "", "指纹模板非空");
                         }
                         catch (Exception ce)
                         {
                             Console.WriteLine(ce.Message);
                         }
                     }));
                }
            }
            else if (rs[SySignCode.PkgConfirm].First() == (byte)SyConfirmationCode.FingerprintAlreadyExists)
            {
                if (this.Visible)
                {
                    playVoice("该指纹已注册");
                    // Set before the callback is queued, so an OK progress packet arriving
                    // afterwards does not start loadChar.
                    fingerExist = true;
                    this.BeginInvoke(new Action(() =>
                    {
                        try
                        {

                            callback(false, "", "该指纹已注册");
                        }
                        catch (Exception ce)
                        {
                            Console.WriteLine(ce.Message);
                        }
                    }));
                }
            }
            else if (rs[SySignCode.PkgConfirm].First() == (byte)SyConfirmationCode.OK)
            {
                #region 非回调模式


                // Progress packets are exactly three bytes; with second byte 3, a third byte of 1
                // or 2 moves the user to the second or third sample prompt.
                if (rs[SySignCode.PkgConfirm].Count == 3 && rs[SySignCode.PkgConfirm][1] == 3 && rs[SySignCode.PkgConfirm][2] == 1)
                {
                    refreshCountInfo(1);
                }
                else if (rs[SySignCode.PkgConfirm].Count == 3 && rs[SySignCode.PkgConfirm][1] == 3 && rs[SySignCode.PkgConfirm][2] == 2)
                {
                    refreshCountInfo(2);
                }

                // The 6 / 0xF2 packet starts the chain loadChar, then upChar, then proUpChar,
                // which stores the template and reports success.
                if (rs[SySignCode.PkgConfirm].Count == 3 && rs[SySignCode.PkgConfirm][1] == 6 && rs[SySignCode.PkgConfirm][2] == 0xf2 && !fingerExist)
                {
                    loadChar(bufferIndex, fingerIndex);
                }
                #endregion
            }
        }

        //2.处理自动采集 AutoSearch 

        //proAutoSearchWithEcho  带此最主要的功能是获取采集成功后图像转换存储的identifier

        public void proAutoSearchWithEcho(SyOrderEnum curntComd, Dictionary<SySignCode, List<byte>> rs)
        {
            // Every branch returns, so only the first entry enumerated from rs decides the
            // outcome.
            foreach (var item in rs)
            {
                if (item.Key == SySignCode.PkgConfirm && item.Value.First() == (byte)SyConfirmationCode.OK)
                {
                    // Bytes 2 and 3 are reversed before ToUInt16, so the index is read high byte
                    // first: 0x00 0x05 becomes 5 on a little-endian machine.
                    string user = DeviceCenter.Instance.getUserNameByFingerIndex(BitConverter.ToUInt16(item.Value.GetRange(2, 2).ToArray().Reverse().ToArray(), 0));

                    // An index with no user restarts the search and keeps the form open for
                    // another finger.
                    if (string.IsNullOrWhiteSpace(user))
                    {
                        VoiceManagement.Instance.play("该人员没有对应的权限", true);

                        DeviceCenter.Instance.syFinger.syChipSerial.autoSearch(grades, idNum, param1);
                        return;
                    }
                    // Same restriction as handleVerify: the search restarts until a listed user is
                    // found.
                    if (verifyList != null && verifyList.Count > 0 && !verifyList.Contains(user))
                    {
                        VoiceManagement.Instance.play("请验证指定人员指纹信息", true);
                        DeviceCenter.Instance.syFinger.syChipSerial.autoSearch(grades, idNum, param1);
                        return;
                    }
                    VoiceManagement.Instance.play("验证成功", true);

                    // The result is reported on the UI thread only while the form is visible.
                    if (this.Visible)
                    {
                        this.BeginInvoke(new Action(() =>
                        {
                            try
                            {
                                callback(true, user, "识别成功");
                            }
                            catch (Exception ce)
                            {
                                Console.WriteLine(ce.Message);
                            }
                        }));
                    }
                    return;

                }
                else
                {
                    // Any other code, or a first entry that is not the confirmation, counts as a
                    // failed match and the search restarts.
                    VoiceManagement.Instance.play("验证失败", true);
                    DeviceCenter.Instance.syFinger.syChipSerial.autoSearch(grades, idNum, param1);
                    return;
                }
            }
        }

        //3.处理上传特征

        public void proUpChar(SyOrderEnum curntComd, Dictionary<SySignCode, List<byte>> rs)
        {
            // Payloads from DataPackage and FinalPkg entries are appended to fingerChar, which
            // keeps growing across calls until a FinalPkg arrives.
            foreach (var item in rs)
            {
                if (item.Key == SySignCode.DataPackage || item.Key == SySignCode.FinalPkg)
                {
                    fingerChar.AddRange(item.Value);
                    if (item.Key == SySignCode.FinalPkg)
                    {
                        Console.WriteLine("上传指纹完成：" + fingerChar.Count);

                        if (this.Visible)
                        {
                            this.BeginInvoke(new Action(() =>
                            {
                                try
                                {
                                    // When getTempStatus is false, the collected bytes are
                                    // discarded and the upload is requested again, pausing the UI
                                    // thread for 200 ms.
                                    if (!DeviceCenter.Instance.getTempStatus())
                                    {
                                        fingerChar.Clear();

                                        upChar(bufferIndex);
                                        Thread.Sleep(200);
                                    }
                                    else
                                    {
                                        playVoice("指纹采集成功");


                                        // The full feature byte array is stored under addUser and
                                        // also returned uuencoded.
                                        DeviceCenter.Instance.addFinger(fingerChar.ToArray(), addUser);
                                        OperationResult result = new OperationResult();
                                        result.user = addUser;
                                        result.data = EncodeAndDecode.uuencode(fingerChar.ToArray());
                                        callback(true, result, "指纹采集成功");
                                    }


                                }
                                catch (Exception ce)
                                {
                                    Console.WriteLine(ce.Message);
                                }


                            }));
                        }
                        else
                        {
                            Console.WriteLine("窗体不可见");
                        }
                        return;
                    }
                }
            }

        }


        //4.处理图像数据

        public void proImgData(SyOrderEnum curntComd, Dictionary<SySignCode, List<byte>> rs)
        {
            // Collects image payloads across calls the same way proUpChar collects features; on
            // FinalPkg the bytes become a bitmap saved to fingerPath.
            foreach (var item in rs)
            {
                if (item.Key == SySignCode.DataPackage || item.Key == SySignCode.FinalPkg)
                {
                    fingerImg.AddRange(item.Value);
                    if (item.Key == SySignCode.FinalPkg)
                    {
                        DeviceCenter.Instance.syFinger.iFingerFactory.node();

                        // The local variable hides the property, so this.fingerImg is needed to
                        // reach the byte list.
                        Bitmap fingerImg = ImageHelper.CreateBitmap(this.fingerImg.ToArray());
                        // The name format uses spaces instead of colons because colons are not
                        // allowed in Windows file names.
                        fingerImg.Save(Path.Combine(ApplicationFilePath.fingerPath, DateTime.Now.ToString("yyyy-MM-dd HH mm ss") + ".bmp"));
                        fingerImg.Dispose();
                        return;
                    }
                }
            }
        }


        /// <summary>
        /// Writes each confirmation payload as hex, e.g. bytes 0, 3, 1 are printed as "00 03 01".
        /// </summary>
        public void logPrint(SyOrderEnum curntComd, Dictionary<SySignCode, List<byte>> rs)
        {
            foreach (var item in rs)
            {

                if (item.Key == SySignCode.PkgConfirm)
                {
                    Console.WriteLine("业务处理 发送指令:" + curntComd + " 响应指令：" + item.Key + "  响应内容：" + string.Join(" ", item.Value.ConvertAll<string>(t => t.ToString("x2"))));
                }
            }
        }
        #endregion

        #endregion
    }
}
