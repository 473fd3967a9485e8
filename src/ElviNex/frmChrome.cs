/*
 * Hosts the embedded Chromium browser in a skinned main window and wires its menus. When a serial
 * fingerprint module is configured, it also pushes users' fingerprint templates from the server
 * into that module. The constructor loads config.ini into the browser, serial, Ykus and face
 * configuration, builds the browser on the home URL and subscribes to FrameLoadEnd. When a login
 * page finishes loading, either a welcome tip plays or a 3-second timer polls until ServiceCenter
 * has users; then downloadingAFingerprintTemplate queues the templates and maskLayer runs
 * sendDownChar in the background. sendDownChar, the reply callback CallBackOfRes, downCharHandler
 * and sendFingerData share the queue and the static semaphore, so each template goes through
 * command, reply, data packets, store, dequeue and release before the next starts.
 */
using System.Collections;
using System.Collections.Generic;
using System;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Threading;
using System.Windows.Forms;
using Aland.Device;
using BCSpeaker;
using CefSharp.WinForms;
using Zallaro.Serial;
using EASkins.Controls;
using Elremex.Browser;
using EASkins;
using AlandCommon;
using Elremex.Browser.Services;
using CefSharp;
using Zallaro.Serial.FingerModule.Sy;
using System.Runtime.InteropServices;
using HZH_Controls;
using HZH_Controls.Forms;

using Aland.Device.Finger;


using System.Timers;
using System.Threading.Tasks;

namespace ElviNex
{
    public partial class frmChrome : ZForm
    {
        /// <summary>
        /// Start URL for the browser. A non-blank value set before the form is constructed wins
        /// over BrowserConfig.homeUrl, and this value is also the fallback for a blank apiUrl.
        /// </summary>
        public static string homeUrl = "";
        /// <summary>
        /// When false, the constructor hides the developer-tools menu item and the clear-template
        /// menu item.
        /// </summary>
        public static bool externDev = false;
        MaterialSkinManager materialSkinManager;
        private ZChrome chromeBrowser;

        /// <summary>
        /// 指纹信信号量
        /// </summary>
        private static Semaphore semaphore = new Semaphore(1, 1);
        /// <summary>
        /// Completion handshake for maskLayer: its first WaitOne takes the single slot, and its
        /// second WaitOne blocks until the background send's completion callback releases it.
        /// </summary>
        private static Semaphore useWaiting = new Semaphore(1, 1);

        /// <summary>
        /// Index used by materialFlatButton1_Click to cycle through three color schemes; it starts
        /// at 0 and is incremented before use.
        /// </summary>
        private int colorSchemeIndex;
        /// <summary>
        /// Pending (template id, encoded template) pairs. It stays null until the first download
        /// builds it, and a non-null value stops downloadingAFingerprintTemplate from building it
        /// again. The head is peeked while its data is sent and is dequeued only when it finishes
        /// or is rejected.
        /// </summary>
        private Queue<KeyValuePair<ushort, String>> sysQueue;
        /// <summary>
        /// Module buffer number used by every down-char and store command, so each template is
        /// loaded into buffer 1 and then stored from buffer 1.
        /// </summary>
        private byte bufferIndex = 0x01;
        /// <summary>
        /// Set from DeviceCenter before any send; sendDownChar, sendFingerData and
        /// storeFingerTemplate all talk to the module through this field.
        /// </summary>
        private SyFinger fingerModule = null;
        /// <summary>
        /// Created once by initTimers and left disabled until startTimer is called; its Elapsed
        /// handler polls for the user list.
        /// </summary>
        public System.Timers.Timer timer;

        public frmChrome()
        {
            // Designer controls must exist first, because later steps hide menu items and add the
            // browser to zPanel1.
            InitializeComponent();

            // Every configuration singleton below reads this same config.ini from the config
            // folder.
            string iniPath = Path.Combine(ApplicationFilePath.configPath, "config.ini");
            BrowserConfig.Instance.init(iniPath);

            SerialPortConfig.instance.iniPath = iniPath;
            // The fingerprint module counts as present only when a port name is set. In that case
            // the serial settings load and FingerprintModule is forced to 1, which later makes
            // FrameLoadEnd start the template download timer instead of only playing the welcome.
            if (!string.IsNullOrWhiteSpace(SerialPortConfig.instance.PortName))
            {
                SerialPortConfig.instance.init(iniPath);
                BrowserConfig.Instance.FingerprintModule = 1;
            }

            //INIT 智慧眼配置
            Zallaro.Serial.Lcus.YkusSerialPortConfig.instance.iniPath = iniPath;
            // The Ykus port settings load only when its port name is set, mirroring the
            // fingerprint port check above.
            if (!string.IsNullOrWhiteSpace(Zallaro.Serial.Lcus.YkusSerialPortConfig.instance.PortName))
            {
                Zallaro.Serial.Lcus.YkusSerialPortConfig.instance.init(iniPath);
            }

            VTSFace.VTSFaceCenter.Instance.init(iniPath);

            this.Text = string.Format("{0}_{1}", string.IsNullOrWhiteSpace(BrowserConfig.Instance.softName) ? this.Text : BrowserConfig.Instance.softName, System.Reflection.Assembly.GetExecutingAssembly().GetName().Version.ToString());

            if (string.IsNullOrWhiteSpace(ElviNex.frmChrome.homeUrl))
            {
               ElviNex.frmChrome.homeUrl = BrowserConfig.Instance.homeUrl;
            }
            // A blank API URL falls back to the home URL resolved just above, so these two steps
            // must stay in this order.
            if (string.IsNullOrWhiteSpace(BrowserConfig.Instance.apiUrl))
            {
                BrowserConfig.Instance.apiUrl = ElviNex.frmChrome.homeUrl;
            }

            if (!frmChrome.externDev)
            {
                toolDev.Visible = false;
                tool_Sy_Dev.Visible = false;
            }
            this.initSkin();
            // Global browser settings are applied before the first ZChrome is created. The control
            // is then placed in zPanel1, which is docked to Fill, before initChrome runs.
            ChromeInitSetting.initSetting();
            this.chromeBrowser = new ZChrome(ElviNex.frmChrome.homeUrl);
            this.zPanel1.Controls.Add(this.chromeBrowser);
            this.chromeBrowser.initChrome();


            //设置开机启动
            if (BrowserConfig.Instance.autoStart && !ApplicationInfo.isSeted)
            {
                // Auto-start is changed only when the config and the current registration
                // disagree; when they already match, nothing is written.
                ApplicationInfo.SetAutoStart(true);
            }
            else if (!BrowserConfig.Instance.autoStart && ApplicationInfo.isSeted)
            {
                ApplicationInfo.SetAutoStart(false);
            }
            // Subscribed last; all fingerprint and welcome behavior starts from this handler.
            this.chromeBrowser.FrameLoadEnd += ChromeBrowser_FrameLoadEnd;
        }

        /// <summary>
        /// Registers the form with the shared skin manager and sets the light theme. The color
        /// scheme uses the same value, cast to EASkins.Primary, for both primary shades.
        /// </summary>
        private void initSkin()
        {
            this.materialSkinManager = MaterialSkinManager.Instance;
            this.materialSkinManager.AddFormToManage(this);
            this.materialSkinManager.Theme = MaterialSkinManager.Themes.LIGHT;
            this.materialSkinManager.ColorScheme =
                new ColorScheme((EASkins.Primary)0x018574,
                                (EASkins.Primary)0x018574,
                                EASkins.Primary.BlueGrey500,
                                EASkins.Accent.LightBlue200,
                                EASkins.TextShade.WHITE);
        }



        /// <summary>
        /// 让浏览器获得聚集
        /// </summary>
        private void browserGetFocus()
        {
            // Focus must be set on the UI thread. From any other thread the call re-queues itself
            // with BeginInvoke and returns without waiting.
            if (this.chromeBrowser.InvokeRequired)
            {
                BeginInvoke(new MethodInvoker(() => { browserGetFocus(); }));
            }
            else
            {
                this.chromeBrowser.Focus();
            }
        }



        /// <summary>
        /// FrameLoadEnd is raised on a CEF thread rather than the WinForms UI thread, which is why
        /// the UI calls here and in the helpers are marshalled.
        /// </summary>
        private void ChromeBrowser_FrameLoadEnd(object sender, FrameLoadEndEventArgs e)
        {
            if (e.HttpStatusCode == 200)
            {
                // Only the three login pages are matched, by URL suffix; any other page that loads
                // with status 200 triggers nothing.
                if (e.Url.EndsWith("jallavikLogin.do?login")
                    || e.Url.EndsWith("loginController.do?login")
                    || e.Url.EndsWith("jallavikLogin.do?loginForNP"))
                {
                    //让程序获得焦点
                    browserGetFocus();
                    // ServiceCenter is initialised again on every login page load.
                    ServiceCenter.Instance.init();


                    // With the fingerprint module configured, a 3-second polling timer waits for
                    // the user list before downloading templates. On later login loads the
                    // existing timer is reused and simply restarted.
                    if (BrowserConfig.Instance.FingerprintModule == 1)
                    {
                        initTimers(3);
                        startTimer();
                    }
                    else
                    {
                        callsToPlay("欢迎使用", "欢迎使用");
                    }
                    // Hides the waiting panel that the error branch below may have shown.
                    ControlHelper.CloseProcessPanel(this);
                }
            }
            else if (e.HttpStatusCode >= 500 || e.HttpStatusCode == 0)
            {
                if (e.Url.StartsWith("http://"))
                {
                    Console.WriteLine($"{e.Url}:{e.HttpStatusCode}");
                    if (this.InvokeRequired)
                    {
                        BeginInvoke(new Action(() =>
                        {
                            ControlHelper.ShowProcessPanel(this, "等待连接服务器...请稍等！");
                        }));
                    }
                    else
                    {
                        ControlHelper.ShowProcessPanel(this, "等待连接服务器...请稍等！");
                    }
                }
            }
        }

        /// <summary>
        /// 启动语音提示
        /// </summary>
        /// <param name="showMsg">提示信息</param>
        /// <param name="playMsg">播放语音内容</param>
        private void callsToPlay(string showMsg, string playMsg)
        {
            // Shows the tip and plays the voice on the UI thread. Off that thread, the call
            // re-queues itself with the same arguments via BeginInvoke.
            if (this.InvokeRequired)
            {
                BeginInvoke(new MethodInvoker(() =>
                {
                    callsToPlay(showMsg, playMsg);
                }));
            }
            else
            {
                FrmTips.ShowTipsSuccess(null, showMsg);
                VoiceManagement.Instance.play(playMsg, true);
            }
        }

        private void contextMenuStrip1_Opening(object sender, System.ComponentModel.CancelEventArgs e)
        {
            // Opens the browser's developer tools whenever that context menu is about to open.
            this.chromeBrowser.ShowDevTools();
        }

        private void toolStripLabel1_Click(object sender, EventArgs e)
        {
            // Handler of the F12 developer menu item, which is hidden unless externDev is true.
            this.chromeBrowser.ShowDevTools();
        }

        private void materialFlatButton1_Click(object sender, EventArgs e)
        {
            // Advances 0→1→2→0. Since the field starts at 0, the first click selects scheme 1
            // (Indigo).
            colorSchemeIndex++;
            if (colorSchemeIndex > 2)
                colorSchemeIndex = 0;

            switch (colorSchemeIndex)
            {
                case 0:
                    this.materialSkinManager.ColorScheme =
                        new ColorScheme(EASkins.Primary.BlueGrey800,
                                        EASkins.Primary.BlueGrey900,
                                        EASkins.Primary.BlueGrey500,
                                         EASkins.Accent.LightBlue200,
                                        EASkins.TextShade.WHITE);
                    break;
                case 1:

                    this.materialSkinManager.ColorScheme =
                        new ColorScheme(EASkins.Primary.Indigo500,
                                        EASkins.Primary.Indigo700,
                                        EASkins.Primary.Indigo100,
                                       EASkins.Accent.Blue400,
                                        EASkins.TextShade.WHITE);
                    break;
                case 2:
                    this.materialSkinManager.ColorScheme =
                        new ColorScheme(EASkins.Primary.Green600,
                                        EASkins.Primary.Green700,
                                        EASkins.Primary.Green200,
                                        EASkins.Accent.Red100,
                                        EASkins.TextShade.WHITE);
                    break;
            }
        }


        private void skinPanel1_Paint(object sender, PaintEventArgs e)
        {

        }

        private void f5ToolStripMenuItem_Click(object sender, EventArgs e)
        {
            // Reloads the homeUrl configured in BrowserConfig, not the static homeUrl field, and
            // then asks ServiceCenter to refresh user fingerprints.
            this.chromeBrowser.Load(BrowserConfig.Instance.homeUrl);
            ServiceCenter.Instance.refreshUserFinger();
        }

        private void frmChrome_FormClosing(object sender, FormClosingEventArgs e)
        {
            // On closing, every stored cookie is visited so that the session cookies matched below
            // are deleted before exit.
            var manager = Cef.GetGlobalCookieManager();
            if (manager != null)
            {
                manager.VisitAllCookies(new CookieVisitor());
            }
        }
        class CookieVisitor : ICookieVisitor
        {
            /// <summary>
            /// Marks only JSESSIONID and ZTOEKN for deletion, and returns true so the visit
            /// continues through all cookies.
            /// </summary>
            public bool Visit(CefSharp.Cookie cookie, int count, int total, ref bool deleteCookie)
            {
                var name = cookie.Name;
                if(name.Equals("JSESSIONID") || name.Equals("ZTOEKN"))
                {
                    deleteCookie = true;
                }
                return true;
            }
            public void Dispose()
            {

            }
        }

        private void basicSetting_Click(object sender, EventArgs e)
        {
            // Both settings windows are modal, so the main window waits until each one is closed.
            Setting.BasicSetting basicSetting = new Setting.BasicSetting();
            basicSetting.ShowDialog();
        }

        private void chartSetting_Click(object sender, EventArgs e)
        {
            Setting.ChartSetting chartSetting = new Setting.ChartSetting();
            chartSetting.ShowDialog();
        }

        private void 清除浏览器缓存ToolStripMenuItem_Click(object sender, EventArgs e)
        {
            // Recursively deletes the Code Cache folder under the executable's Chrome\Cache
            // directory.
            string cachePath = Path.Combine(ApplicationFilePath.executePath, @"Chrome\Cache\Code Cache");
            try
            {
                // DirectoryNotFoundException derives from IOException, so a missing folder is only
                // logged. Exception types outside IOException are not caught here.
                Directory.Delete(cachePath, true);
            }
            catch (IOException ex)
            {
                Logger.Error(ex);
            }
        }



        /// <summary>
        /// 下发指纹模板
        /// </summary>
        public void downloadingAFingerprintTemplate()
        {
            // The module is created and configured only when none exists yet. A failed creation
            // plays a wiring warning and ends the download. The reply callback is registered only
            // on this path.
            if (DeviceCenter.Instance.syFinger == null)
            {
                DeviceCenter.addCallBackOfRes(CallBackOfRes);
                if (DeviceCenter.Instance.createSyFingerModule(null))
                {
                    // Gives the newly opened module 100 ms before initSerial sends its parameter
                    // commands.
                    System.Threading.Thread.Sleep(100);
                    initSerial();
                }
                else
                {
                    VoiceManagement.Instance.play("指纹设备连接失败,请检查接线", true);
                    return;
                }
            }
            Logger.Debug("指纹模块准备完成！" + ServiceCenter.Instance.sysUsers?.Count + this.sysQueue?.Count);
            // Runs at most once per form: the queue is built only while it is still null, and only
            // after the user list exists.
            if (ServiceCenter.Instance.sysUsers != null && this.sysQueue == null)//人脸库的指纹库
            {
                Logger.Debug("开始处理指纹1");
                this.sysQueue = new Queue<KeyValuePair<ushort, string>>();
                try
                {
                    // Each user's fingerInfoList contributes all of its (template id, encoded
                    // template) pairs in order. Users without fingers are logged and skipped; for
                    // example, users with 2, 0 and 1 fingers queue 3 templates.
                    foreach (var kv in ServiceCenter.Instance.sysUsers)
                    {
                        Logger.Debug("开始处理用户：" + kv.Key + " 指纹");
                        if (kv.Value != null && kv.Value.fingerInfoList != null && kv.Value.fingerInfoList.Count > 0)
                        {
                            foreach (KeyValuePair<ushort, string> kvf in kv.Value.fingerInfoList)
                            {
                                this.sysQueue.Enqueue(kvf);
                            }
                        }
                        else
                        {
                            Logger.Debug("人员：" + kv.Key + " 指纹是空的！");
                        }
                    }
                }
                catch (Exception ex)
                {
                    // A failure while iterating is logged, and whatever was queued before it is
                    // still sent.
                    Logger.Debug(ex);
                }

                if (this.sysQueue != null && this.sysQueue.Count > 0)
                {
                    Logger.Debug("等待下发的指纹个数：" + this.sysQueue.Count);
                    this.fingerModule = DeviceCenter.Instance.syFinger;
                    ///这两个指令很重要，发送之前执行目的就是要指纹模块处于空闲状态
                    System.Threading.Thread.Sleep(200);
                    // The module's templates are emptied between two 200 ms pauses before the
                    // first download command is sent.
                    this.fingerModule.syChipSerial.empty();
                    System.Threading.Thread.Sleep(200);
                    Logger.Debug("开始上传指纹数据到模版！");
                    // Blocks the calling thread until every queued template has been sent and the
                    // completion callback has run. When called from the timer, that is the timer's
                    // pool thread.
                    maskLayer();
                    // After sending, the reply callback is removed, the module's factory gets one
                    // last node() call, and the factory is disposed.
                    DeviceCenter.delCallBackOfRes(CallBackOfRes);
                    DeviceCenter.Instance.syFinger.iFingerFactory.node();
                    DeviceCenter.Instance.syFinger.iFingerFactory.Dispose();
                }
                else
                {
                    Logger.Debug("等待下发的指纹个数是空的");
                }
            }
        }



        public void sendDownChar(SyFinger fingerModule, Queue<KeyValuePair<ushort, String>> sysQueue)
        {
            Logger.Debug("begin up 4！");
            // Waits until the previous template has finished. The slot is released by
            // sendFingerData's continuation or by downCharHandler on an error reply; the first
            // call finds it free.
            semaphore.WaitOne();
            Logger.Debug("begin up 5！");



            // Sends only the down-char command header, with no data; the module's reply reaches
            // downCharHandler, which starts the data transfer. The recursive call then blocks on
            // the semaphore until that template is done. So three templates nest four calls, and
            // the last call sees an empty queue and returns.
            if (sysQueue.Count > 0)
            {
                Logger.Debug("begin up 6！");
                // Before each template's command, the code waits one second and plays the voice
                // prompt again.
                System.Threading.Thread.Sleep(1000);
                VoiceManagement.Instance.play("操作中请稍等", true);
                fingerModule.syChipSerial.downChr(bufferIndex, null, SySignCode.CLENT_CMD_DOWN_CHAR);
                sendDownChar(fingerModule, sysQueue);
            }
        }


        public void maskLayer()
        {
            Logger.Debug("begin up 1！");
            // Takes the single slot, so the second WaitOne at the end blocks until the completion
            // callback releases it.
            useWaiting.WaitOne();

            Logger.Debug("begin up 2！");
            // The send is started from the UI thread. ThreadRunExt runs sendDownChar in the
            // background, and the second delegate runs when it ends, showing the welcome tip and
            // releasing useWaiting.
            if (this.InvokeRequired)
            {
                BeginInvoke(new Action(() =>
                {
                    ControlHelper.ThreadRunExt(this,
                        () =>
                        {
                            Logger.Debug("begin up 3！");
                            sendDownChar(fingerModule, sysQueue);
                            Console.WriteLine("方法执行完成");
                        }, (obj) =>
                        {
                            ControlHelper.ThreadInvokerControl(this, () =>
                            {
                                FrmTips.ShowTipsSuccess(this, "欢迎使用");
                                VoiceManagement.Instance.play("欢迎使用", true);
                                useWaiting.Release();
                                browserGetFocus();
                            });

                        }, this, true, null, 200);

                }));
            }
            // Second acquire: returns only after the completion delegate above has released
            // useWaiting.
            useWaiting.WaitOne();
        }


        /// <summary>
        /// 发送指纹数据
        /// </summary>
        public async void sendFingerData()
        {
            // The queue head is only peeked here and is dequeued in the continuation once its data
            // and store command have been sent, so the data and the store use the same id.
            Task runTask = new Task(() =>
            {
                Logger.Debug(DateTime.Now.ToString("yyyy-MM-dd hh:mm:ss") + " 开始下发指纹模板");
                KeyValuePair<ushort, String> kv = this.sysQueue.Peek();
                // Decodes the queued text with EncodeAndDecode.uudecode into the raw template
                // bytes.
                List<byte> fingerBytes = new List<byte>(EncodeAndDecode.uudecode(kv.Value));
                //读取缓冲区大小设置为和usb口一样大
                List<byte> sendBuff = new List<byte>();
                // Splits the template into packets of DataPackageLength bytes; every packet but
                // the last is marked continue and the last is marked end. For example, 500 bytes
                // at length 128 go 500→372→244→116, giving three continue packets and one end
                // packet of 116 bytes. Exactly 128 bytes would go as a single end packet.
                while (fingerBytes.Count > 0)
                {
                    if (fingerBytes.Count > SerialPortConfig.instance.DataPackageLength)
                    {
                        sendBuff.AddRange(fingerBytes.GetRange(0, SerialPortConfig.instance.DataPackageLength));
                        fingerBytes.RemoveRange(0, SerialPortConfig.instance.DataPackageLength);
                        fingerModule.syChipSerial.downChr(bufferIndex, sendBuff, SySignCode.SLAVE_ACK_CONT_PACK);
                    }
                    else
                    {
                        sendBuff.AddRange(fingerBytes.GetRange(0, fingerBytes.Count));
                        fingerBytes.Clear();
                        fingerModule.syChipSerial.downChr(bufferIndex, sendBuff, SySignCode.SLAVE_ACK_END_PACK);
                    }
                    //阻塞直到模板数据发送完成
                    DeviceCenter.Instance.syFinger.iFingerFactory.node();
                    // sendBuff is reused, so it must be cleared before the next packet is added.
                    sendBuff.Clear();
                    System.Threading.Thread.Sleep(50);
                }
                System.Threading.Thread.Sleep(200);
                // After a 200 ms pause the buffer is stored under the queued id. The store reply
                // is only logged by CallBackOfRes and does not hold back the next template.
                storeFingerTemplate(kv.Key);
            });
            runTask.Start();
            // The continuation runs whether or not the task faulted. The head is therefore always
            // dequeued and the semaphore released, which lets sendDownChar move on.
            await runTask.ContinueWith((t) =>
            {
                if (t.IsFaulted)
                {
                    Logger.Exception(t.Exception);
                }
                this.sysQueue.Dequeue();
                //发送完指纹之后释放信号量
                semaphore.Release();
                Logger.Debug(DateTime.Now.ToString("yyyy-MM-dd hh:mm:ss") + " 发送完指纹模板数据 队列弹出队顶元素 并 释放信号量");
            });
        }

        /// <summary>
        /// Handles the module's reply to the down-char command. OK starts sendFingerData.
        /// ReceiveError or any other confirmation code drops the head template with an error log
        /// and releases the semaphore so the next template is tried. Entries with other sign codes
        /// are ignored.
        /// </summary>
        public void downCharHandler(SyOrderEnum curntComd, Dictionary<SySignCode, List<byte>> rs)
        {
            foreach (KeyValuePair<SySignCode, List<byte>> kv in rs)
            {
                if (kv.Key == SySignCode.SLAVE_ACK_CMD && kv.Value.First() == (byte)SyConfirmationCode.OK)
                {
                    //发送待存储的指纹模板数据
                    this.sendFingerData();
                }
                else if (kv.Key == SySignCode.SLAVE_ACK_CMD && kv.Value.First() == (byte)SyConfirmationCode.ReceiveError)
                {
                    Logger.Error("下发指纹模板失败：" + this.sysQueue.Dequeue().Key);
                    semaphore.Release();
                }
                else if (kv.Key == SySignCode.SLAVE_ACK_CMD)
                {
                    byte cmdRes = kv.Value.First();
                    Logger.Error("下发指纹模板失败：" + this.sysQueue.Dequeue().Key + " " + cmdRes);
                    semaphore.Release();
                }

            }
        }

        public void storeFingerTemplate(UInt16 fingerId)
        {
            //存储指纹模板
            Console.WriteLine(DateTime.Now.ToString("yyyy-MM-dd hh:mm:ss") + " 开始存指定缓：" + this.bufferIndex + "  指纹模板：" + fingerId);
            // Stores buffer bufferIndex as template fingerId in the module's library.
            this.fingerModule.syChipSerial.store(this.bufferIndex, fingerId);

        }
        /// <summary>
        ///sy 模块回调方法
        /// </summary>
        /// <param name="curntComd">回调指令类型</param>
        /// <param name="rs"> 回调数据</param>
        public void CallBackOfRes(SyOrderEnum curntComd, Dictionary<SySignCode, List<byte>> rs)
        {
            // Every listed command first calls node() on the module's factory. Only down-char
            // replies go on to downCharHandler, and store and delete replies log success when the
            // first SLAVE_ACK_CMD byte is OK. Commands not listed are ignored.
            switch (curntComd)
            {
                case SyOrderEnum.CLENT_CMD_DOWN_IMG:
                    DeviceCenter.Instance.syFinger.iFingerFactory.node();
                    break;

                case SyOrderEnum.CLENT_CMD_UP_IMG:
                    DeviceCenter.Instance.syFinger.iFingerFactory.node();
                    break;
                case SyOrderEnum.CLENT_CMD_STORE_CHAR:
                    DeviceCenter.Instance.syFinger.iFingerFactory.node();
                    // The indexer throws KeyNotFoundException when the reply has no SLAVE_ACK_CMD
                    // entry.
                    if (rs[SySignCode.SLAVE_ACK_CMD].First() == (byte)SyConfirmationCode.OK)
                    {
                        Logger.Info("指纹存储成功");

                    }
                    break;
                case SyOrderEnum.CLENT_CMD_LOAD_CHAR:
                    DeviceCenter.Instance.syFinger.iFingerFactory.node();
                    break;
                case SyOrderEnum.CLENT_CMD_UP_CHAR:
                    DeviceCenter.Instance.syFinger.iFingerFactory.node();
                    break;
                case SyOrderEnum.CLENT_CMD_DOWN_CHAR:
                    DeviceCenter.Instance.syFinger.iFingerFactory.node();
                    this.downCharHandler(curntComd, rs);
                    break;
                case SyOrderEnum.CLENT_CMD_SEARCH:
                    DeviceCenter.Instance.syFinger.iFingerFactory.node();
                    break;
                case SyOrderEnum.CLENT_CMD_DELET_CHAR:
                    DeviceCenter.Instance.syFinger.iFingerFactory.node();
                    if (rs[SySignCode.SLAVE_ACK_CMD].First() == (byte)SyConfirmationCode.OK)
                    {
                        Logger.Info("已清除指纹模板");
                    }
                    break;
                case SyOrderEnum.CLENT_CMD_EMPTY_CHAR:
                    DeviceCenter.Instance.syFinger.iFingerFactory.node();
                    break;
                case SyOrderEnum.QUERY_CHAR_NUM:
                    DeviceCenter.Instance.syFinger.iFingerFactory.node();
                    break;
                case SyOrderEnum.SCAN:
                    DeviceCenter.Instance.syFinger.iFingerFactory.node();
                    break;
                case SyOrderEnum.FIRST_ACK:
                    Logger.Debug("指纹模块第一次应答");
                    DeviceCenter.Instance.syFinger.iFingerFactory.node();
                    break;
                case SyOrderEnum.CLENT_CMD_RESET:
                    DeviceCenter.Instance.syFinger.iFingerFactory.node();
                    break;
            }
        }

        /// <summary>
        /// Sends three parameter commands, each made of a parameter code and one value byte, with
        /// 200–300 ms pauses between them, then empties the module's templates.
        /// </summary>
        public void initSerial()
        {
            Logger.Debug("开始设置指纹模块参数");
            System.Threading.Thread.Sleep(200);
            List<byte> msg = new List<byte>();
            msg.Add((byte)ChipParamEnum.波特率);
            // The baud rate is sent as a multiple of 9600; for example, 57600 gives 6 and 115200
            // gives 12. BitConverter keeps the lowest byte first on little-endian systems, so only
            // results up to 255 pass unchanged.
            byte baudRate = BitConverter.GetBytes(SerialPortConfig.instance.BaudRate / 9600)[0];
            msg.Add(baudRate);
            DeviceCenter.Instance.syFinger.syChipSerial.setSysPara(msg);
            msg.Clear();
            System.Threading.Thread.Sleep(300);
            Logger.Debug("开始设置指纹模块参数2");
            msg.Add((byte)ChipParamEnum.数据包大小);
            // The packet size is sent in units of 64 bytes; for example, 128 gives 2 and 256 gives
            // 4. The same DataPackageLength also sets the chunk size in sendFingerData.
            msg.Add(BitConverter.GetBytes(SerialPortConfig.instance.DataPackageLength / 64)[0]);

            DeviceCenter.Instance.syFinger.syChipSerial.setSysPara(msg);
            msg.Clear();
            System.Threading.Thread.Sleep(300);
            Logger.Debug("开始设置指纹模块参数3");
            msg.Add((byte)ChipParamEnum.安全等级);
            // The safety level is sent as its lowest byte.
            msg.Add(BitConverter.GetBytes(SerialPortConfig.instance.SafetyLevel)[0]);

            DeviceCenter.Instance.syFinger.syChipSerial.setSysPara(msg);

            System.Threading.Thread.Sleep(300);
            DeviceCenter.Instance.syFinger.syChipSerial.empty();
            System.Threading.Thread.Sleep(200);
        }

        #region 定时器方法
        public void initTimers(int sleepSeconds = 3)
        {
            // Only one timer is ever created, so later calls keep the first interval.
            if (timer != null) return;
            Logger.Debug("初始化定时器！");
            timer = new System.Timers.Timer();
            // Values outside 1–15 seconds fall back to 3; for example, 0 or 20 give a 3000 ms
            // interval.
            sleepSeconds = (sleepSeconds > 15 || sleepSeconds <= 0) ? 3 : sleepSeconds;
            //指定引发Elapsed事件的间隔。  
            timer.Interval = (sleepSeconds * 1000);
            //指示Timer是否应引发Elapsed事件。   
            timer.Enabled = false;
            //发生Timer.Interval时发生。  
            timer.Elapsed += requestForElapsedHandlerEvent;
        }
        /// <summary>
        /// Raised on a thread-pool thread because no SynchronizingObject is set, so the download
        /// and its waits run off the UI thread. Once users are loaded, the timer stops before the
        /// download so the handler does not run it again. If the user query already ran without
        /// producing a list, the timer just stops; otherwise it keeps polling.
        /// </summary>
        public void requestForElapsedHandlerEvent(object obj, ElapsedEventArgs e)
        {
            if (ServiceCenter.Instance.sysUsers != null)
            {
                Logger.Info("定时器事件" + ServiceCenter.Instance.sysUsers?.Count);
                this.stopTimer();
                this.downloadingAFingerprintTemplate();
            }
            else if (ServiceCenter.hasCallGetUserFun)
            {
                Logger.Info("已进行过查询用户指纹方法，关闭定时器");
                this.stopTimer();
            }
        }

        /// <summary>
        /// Both stopTimer and startTimer require initTimers to have run first, since timer is null
        /// until then.
        /// </summary>
        public void stopTimer()
        {
            timer.Stop();
        }
        public void startTimer()
        {
            timer.Start();
        }
        #endregion

        /// <summary>
        /// 清除指纹模板
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void tool_Sy_Dev_Click(object sender, EventArgs e)
        {
            // Runs entirely on the UI thread, including about 1.5 seconds of sleeps, so the window
            // does not respond until the clear finishes.
            if (BrowserConfig.Instance.FingerprintModule == 1)//指纹模块指令统一使用（SY芯片）
            {
                // Registers the reply callback for this clear and removes it again after the empty
                // command.
                Aland.Device.DeviceCenter.addCallBackOfRes(CallBackOfRes);
                if (Aland.Device.DeviceCenter.Instance.syFinger == null)
                {
                    if (Aland.Device.DeviceCenter.Instance.createSyFingerModule(null))
                    {
                        System.Threading.Thread.Sleep(100);
                        initSerial();
                    }
                    else
                    {
                        VoiceManagement.Instance.play("指纹设备连接失败,请检查接线", true);
                        return;
                    }
                }
                this.fingerModule = Aland.Device.DeviceCenter.Instance.syFinger;
                VoiceManagement.Instance.play("操作中请稍等", true);
                //清空指纹模板
                this.fingerModule.syChipSerial.empty();
              
                System.Threading.Thread.Sleep(1000);
                Aland.Device.DeviceCenter.delCallBackOfRes(CallBackOfRes);
                // Ends the same way as the download: one last node() call, then the factory is
                // disposed. The success voice plays after another 500 ms.
                DeviceCenter.Instance.syFinger.iFingerFactory.node();
                DeviceCenter.Instance.syFinger.iFingerFactory.Dispose();
                System.Threading.Thread.Sleep(500);
                VoiceManagement.Instance.play("操作成功", true);
            }
        }

        private void 关闭联动报警ToolStripMenuItem_Click(object sender, EventArgs e)
        {
            // Passes the request straight to LkusBusiness to turn off the linked alarms.
            Elremex.Browser.Common.JsEvent.Lkus.LkusBusiness.Instance.turnOffAlerts();
        }
    }
}
