/*
 * A WinForms dialog that confirms a person by face, fingerprint or password and passes the matched
 * user id to a JavaScript callback. The constructor maps the opType string to a verification mode.
 * Load starts one of two face pipelines: Arcface when arcConfig has an sdkKey, otherwise VTSFace
 * capture. It also starts either the serial fingerprint module, whose replies arrive in
 * CallBackOfRes, or a polled fingerprint device. Every accepting path ends in havePri and then
 * callback; failures go through validationErrorCountCheck, which closes the form once the
 * configured limit is reached. The static theMutex guards the Arcface state that engine callbacks
 * share, and FormClosed undoes the subscriptions and device setup made at load.
 */
using AlandCommon;
using AlandCommon.Network;
using Aland.Device;
using Aland.Media;
using Arcface;
using Arcface.VisitorPattern;
using Arcface.VisitorPattern.CompositeMode;
using BCSpeaker;
using Zallaro.Serial;
using Zallaro.Serial.FingerModule;
using Zallaro.Serial.FingerModule.Sy;
using CefSharp;
using EASkins.Controls;
using HZH_Controls;
using HZH_Controls.Controls;
using HZH_Controls.Forms;
using OpenCvSharp;
using System;
using System.Collections.Generic;
using System.Drawing;
using Point = System.Drawing.Point;
using System.IO;
using System.Linq;
using System.Runtime.InteropServices;
using System.Threading;
using System.Threading.Tasks;
using System.Windows.Forms;
using VTSFace;
using Landevia.Model;
using Elremex.Browser.Common.JsEvent;
using Elremex.Browser.Common.JsEvent.UI;
using Elremex.Browser.Model;
using Elremex.Browser.Properties;
using Elremex.Browser.Services;
using Elremex.UI;


namespace Elremex.Browser.Common.JsEvent.UI
{
	public class FacesAndFingerAndPwd : ZForm
	{
		/// <summary>
		/// Set true each time verifyOrRegister starts a search, and set false on close when the
		/// serial module exists.
		/// </summary>
		public bool validationControl = true;

		/// <summary>
		/// Cleared on load, just before the serial fingerprint search starts.
		/// </summary>
		private List<byte> fingerImg { get; set; } = new List<byte>();

		private List<byte> fingerChar { get; set; } = new List<byte>();

		/// <summary>
		/// Replaced by verifyOrRegister on every start and cancelled on close; its token is passed
		/// to the Task.Run that sends autoSearch.
		/// </summary>
		public CancellationTokenSource cts = new CancellationTokenSource();

		/// <summary>
		/// Buffer number passed to img2Tz and upChar when the serial module reports a generated
		/// image or a stored feature.
		/// </summary>
		public byte bufferIndex = 1;

		/// <summary>
		/// grades, idNum and param1 are sent as they stand on every autoSearch, including each
		/// restart after a failed or timed-out read.
		/// </summary>
		public byte grades = 3;

		public ushort idNum = ushort.MaxValue;

		public ushort param1 = 5;

		public static ushort fingerIndex = 1;

		public static byte num = 2;

		public static ushort ctl_params = 22;

		/// <summary>
		/// Static, so the alternation in proPSControlBLN carries on across dialog instances.
		/// </summary>
		public static bool currentLight = true;

		/// <summary>
		/// Face pipeline state: -1 means not started or closed, 0 means the camera is open but not
		/// matching, and 9 means matching is on. Other values come from a failed VTS capture start.
		/// </summary>
		public int iret = -1;

		public static FacesAndFingerAndPwd Instance = null;

		/// <summary>
		/// Allowed user ids. In the two authorized modes a null or empty list means no one may
		/// authorize, and the dialog closes without success.
		/// </summary>
		public List<string> verifyList;

		public string verifyUser { get; private set; }

		private bool verifying = false;

		private List<string> camerasInfo;

		public IJavascriptCallback ret { get; set; }

		/// <summary>
		/// Static, so a remembered password is put back into txtPwd the next time the dialog loads.
		/// </summary>
		public static string verifyPwd = string.Empty;

		/// <summary>
		/// Starts one day in the past so the first camera frame passes the 500 ms throttle in
		/// camera_imageArrived.
		/// </summary>
		private DateTime lastRefreshTime = DateTime.Now.AddDays(-1.0);

		public static bool rememberPwd = false;

		/// <summary>
		///  验证模式  
		/// </summary>
		public VerifyOpTypeEnum verifyOpType { get; set; } = VerifyOpTypeEnum.None;

		/// <summary>
		/// Failure count. It is reset on load and on close and compared with
		/// BrowserConfig.VerifyTheNumber.
		/// </summary>
		public int verifyTheNumber { get; set; }

		public string businessTypeInfo { get; set; }

		/// <summary>
		/// Set by each counted failure. The next throttled camera frame clears it and uploads one
		/// screenshot.
		/// </summary>
		private bool isValidationError { get; set; }

		private Task comparisonTask = null;

		private ICommissioned<Action<Mat, Mat>> jallavikCombine = null;

		private JallavikSysaniaFaceManagement jallavikArcInstance = null;

		/// <summary>
		/// Latest liveness verdict from the Arcface callback. facePairMatchingTaskCall accepts a
		/// match only while it is true.
		/// </summary>
		private bool isAlive;

		/// <summary>
		/// Static, so every instance locks the same object around Arcface setup, matching and
		/// release.
		/// </summary>
		private static object theMutex = new object();

		/// <summary>
		/// Keeps the first non-null extracted feature until a null result clears it.
		/// </summary>
		private byte[] currentRegFaceFeature = null;

		/// <summary>
		/// Score of the last accepted face match. The outer user loop stops once it reaches the
		/// threshold; it is reset to 0 when matching is switched off.
		/// </summary>
		private float currentIdentificationThreshold = 0f;

		private System.ComponentModel.IContainer components = null;

		private PictureBox pictureBoxShow;

		private MaterialRaisedButton btCheckPwd;

		private TextBox txtPwd;

		private Label label1;

		private PictureBox picFPImg;

		private MaterialRaisedButton btBeginProcess;

		private Label lb_wrong_number;

		private UCCheckBox remember_pwd_cbox;

		private Label label2;

		/// <summary>
		/// Maps opType "0", "1" and "2" to the login, authorized-with-password and
		/// authorized-without-password modes. A blank or unknown value only plays an error prompt
		/// and leaves the mode at None, and the form still opens.
		/// </summary>
		public FacesAndFingerAndPwd(List<string> user, List<string> cameras, string opType, IJavascriptCallback ret)
		{
			InitializeComponent();
			verifyList = user;
			camerasInfo = cameras;
			this.ret = ret;
			if (string.IsNullOrWhiteSpace(opType))
			{
				playVoice("参数错误");
				return;
			}
			switch (opType)
			{
				case "0":
					verifyOpType = VerifyOpTypeEnum.loginVerifyOp;
					break;
				case "1":
					verifyOpType = VerifyOpTypeEnum.authorizedOpHasPwd;
					break;
				case "2":
					verifyOpType = VerifyOpTypeEnum.authorizedOpNoPwd;
					break;
				default:
					playVoice("参数错误");
					break;
			}
		}

		/// <summary>
		/// Order matters: restore the password, adjust the layout for the mode, start face capture,
		/// then start the fingerprint source.
		/// </summary>
		private void FacesAndFingerAndPwd_Load(object sender, EventArgs e)
		{
			// A password is carried over only while the static rememberPwd flag is set.
			if (!rememberPwd)
			{
				verifyPwd = string.Empty;
			}
			remember_pwd_cbox.Checked = rememberPwd;
			txtPwd.Text = verifyPwd;
			verifyTheNumber = 0;
			// Login mode and the no-password mode hide the password row, then move the face view,
			// the toggle button, the fingerprint image and the error label up 20 pixels.
			if (verifyOpType == VerifyOpTypeEnum.loginVerifyOp)
			{
				label1.Visible = false;
				txtPwd.Visible = false;
				btCheckPwd.Visible = false;
				Point pt1 = pictureBoxShow.Location;
				pt1.Y -= 20;
				pictureBoxShow.Location = pt1;
				Point pt2 = btBeginProcess.Location;
				pt2.Y -= 20;
				btBeginProcess.Location = pt2;
				Point pt3 = picFPImg.Location;
				pt3.Y -= 20;
				picFPImg.Location = pt3;
				Point pt4 = lb_wrong_number.Location;
				pt4.Y -= 20;
				lb_wrong_number.Location = pt4;
			}
			else if (verifyOpType != VerifyOpTypeEnum.authorizedOpHasPwd && verifyOpType == VerifyOpTypeEnum.authorizedOpNoPwd)
			{
				label1.Visible = false;
				txtPwd.Visible = false;
				btCheckPwd.Visible = false;
				Point pt1 = pictureBoxShow.Location;
				pt1.Y -= 20;
				pictureBoxShow.Location = pt1;
				Point pt2 = btBeginProcess.Location;
				pt2.Y -= 20;
				btBeginProcess.Location = pt2;
				Point pt3 = picFPImg.Location;
				pt3.Y -= 20;
				picFPImg.Location = pt3;
				Point pt4 = lb_wrong_number.Location;
				pt4.Y -= 20;
				lb_wrong_number.Location = pt4;
			}
			// The Arcface path needs a non-blank sdkKey. Otherwise the VTSFace camera is used.
			if (JallavikSysaniaFaceManagement.arcConfig != null && !string.IsNullOrWhiteSpace(JallavikSysaniaFaceManagement.arcConfig.config.sdkKey))
			{
				capturePro(camerasInfo);
			}
			else
			{
				faceVerification(camerasInfo);
			}
			playVoice("请验证指定人员信息");
			txtPwd.Focus();
			txtPwd.SelectAll();
			// FingerprintModule 1 selects the serial module. CallBackOfRes is registered before
			// the module is created so no reply is missed. A new module gets 100 ms to settle
			// before its chip parameters are written, and then the automatic search begins.
			if (BrowserConfig.Instance.FingerprintModule == 1)
			{
				DeviceCenter.addCallBackOfRes(CallBackOfRes);
				if (DeviceCenter.Instance.syFinger == null)
				{
					if (DeviceCenter.Instance.createSyFingerModule(null))
					{
						Thread.Sleep(100);
						initSerial();
					}
					else
					{
						VoiceManagement.Instance.play("指纹设备连接失败,请检查接线", true);
						picFPImg.Visible = false;
					}
				}
				fingerImg.Clear();
				fingerChar.Clear();
				verifyOrRegister();
			}
			else if (DeviceCenter.Instance.fingerDevice.open())
			{
				loadFingerDeviceForFFAP();
			}
			else
			{
				picFPImg.Visible = false;
				VoiceManagement.Instance.play("指纹设备连接失败,请检查接线", true);
			}
		}

		public void playVoice(string voiceName)
		{
			VoiceManagement.Instance.play(voiceName, true);
		}

		/// <summary>
		/// Every accepted face, fingerprint or password result is reported through here.
		/// </summary>
		private void havePri(string id)
		{
			callback(success: true, id);
		}

		/// <summary>
		/// Blank input is ignored. The service matches the password only among verifyList users. A
		/// miss clears the box and counts as a failure. A hit saves the password only when
		/// remembering is on. Exceptions are logged and leave the dialog open.
		/// </summary>
		private void btCheckPwd_Click(object sender, EventArgs e)
		{
			if (!string.IsNullOrWhiteSpace(txtPwd.Text))
			{
				try
				{
					string user = ServiceCenter.Instance.getUserByPwdByCust(verifyList, txtPwd.Text);
					if (string.IsNullOrWhiteSpace(user))
					{
						playVoice("验证失败");
						txtPwd.Text = "";
						validationErrorCountCheck();
					}
					else
					{
						if (rememberPwd)
						{
							verifyPwd = txtPwd.Text;
						}
						havePri(user);
					}
				}
				catch (Exception ex)
				{
					Logger.Exception(ex);
				}
			}
		}

		/// <summary>
		/// Closes without invoking the JavaScript callback.
		/// </summary>
		private void btClose_Click(object sender, EventArgs e)
		{
			callback(success: false, "");
		}

		/// <summary>
		/// Marshals to the UI thread. On success it plays the prompt and blocks the UI thread for
		/// 800 ms, then sends an AjaxJsonData with the user id through ret. A failure only closes
		/// the form, so ret is never called. Closing runs FormClosed cleanup.
		/// </summary>
		private void callback(bool success, string id)
		{
			if (InvokeRequired)
			{
				BeginInvoke(new MethodInvoker(delegate
				{
					callback(success, id);
				}));
				return;
			}
			verifying = false;
			verifyUser = id;
			if (success)
			{
				VoiceManagement.Instance.play("验证成功", true);
				Thread.Sleep(800);
				AjaxJsonData item = new AjaxJsonData
				{
					success = success,
					data = verifyUser,
					msg = "操作成功"
				};
				ret.ExecuteAsync(item);
			}
			base.Close();
		}

		/// <summary>
		/// Can be called from any thread; the close is re-posted to the UI thread when needed.
		/// </summary>
		public void winClose()
		{
			if (InvokeRequired)
			{
				BeginInvoke(new MethodInvoker(delegate
				{
					winClose();
				}));
				return;
			}
			base.Close();
		}

		/// <summary>
		/// With no cameras listed, this shows an error and closes the dialog. A capture result of 0
		/// hooks frames for error screenshots; 1 and 2 report which camera failed; anything else
		/// plays a device failure prompt.
		/// </summary>
		private void faceVerification(List<string> cameras)
		{
			if (cameras == null || cameras.Count == 0)
			{
				UserMessageBox.Error("采集失败,本机未安装摄像头！");
				base.Close();
			}
			else
			{
				if (cameras.Count < 1)
				{
					return;
				}
				Logger.Info("开始打开识别设备");
				iret = VTSFaceCenter.Instance.startCaptureWithLiveness(pictureBoxShow, -1, -1, pictureBoxShow.Width, pictureBoxShow.Height);
				Logger.Info("打印识别设备返回值：" + iret);
				if (iret == 0)
				{
					// Resets the throttle so the first frame after start is not skipped.
					lastRefreshTime = DateTime.Now.AddDays(-1.0);
					FaceManagement.Instance.camera.imageArrived += camera_imageArrived;
				}
				else if (iret == 1)
				{
					FrmTips.ShowTipsWarning(this, $"红外摄像头打开失败！");
				}
				else if (iret == 2)
				{
					FrmTips.ShowTipsWarning(this, $"RGB摄像头打开失败！");
				}
				else
				{
					playVoice("设备打开失败");
				}
			}
		}

		/// <summary>
		/// Toggles matching between iret 0 and 9. On the Arcface path the switch happens under
		/// theMutex; turning it off assigns null, which drops every handler on
		/// facePairMatchingTaskCall. That path returns before the VTS branch and does nothing if
		/// iret is neither 0 nor 9. On the VTS path, addNew gates Instance_faceDataGeted.
		/// </summary>
		private void btBeginProcess_Click(object sender, EventArgs e)
		{
			if (JallavikSysaniaFaceManagement.arcConfig != null && !string.IsNullOrWhiteSpace(JallavikSysaniaFaceManagement.arcConfig.config.sdkKey))
			{
				lock (theMutex)
				{
					if (iret == 0)
					{
						iret = 9;
						jallavikArcInstance.facePairMatchingTaskCall += facePairMatchingTaskCall;
						btBeginProcess.Text = "关闭人脸验证";
					}
					else if (iret == 9)
					{
						iret = 0;
						jallavikArcInstance.facePairMatchingTaskCall = null;
						currentIdentificationThreshold = 0f;
						btBeginProcess.Text = "开始人脸验证";
					}
					return;
				}
			}
			if (iret == 0)
			{
				iret = 9;
				VTSFaceCenter.Instance.addNew = true;
				FaceManagement.Instance.faceDataGeted += Instance_faceDataGeted;
				FaceManagement.Instance.hongwaiImageGeted += Instance_hongwaiImageGeted;
				btBeginProcess.Text = "关闭人脸验证";
			}
			else if (iret == 9)
			{
				iret = 0;
				FaceManagement.Instance.faceDataGeted -= Instance_faceDataGeted;
				FaceManagement.Instance.hongwaiImageGeted -= Instance_hongwaiImageGeted;
				btBeginProcess.Text = "开始人脸验证";
			}
			else
			{
				playVoice("设备打开失败");
			}
		}

		/// <summary>
		/// Accepts a face only if the detection rectangle equals the liveness rectangle and
		/// compareFace returns exactly one candidate. More than one candidate is logged and treated
		/// as a failure. A match clears addNew so later frames are ignored while callback closes
		/// the dialog. The sleeps slow the rate of retries.
		/// </summary>
		public void Instance_faceDataGeted(Aland.Media.Face.FaceModel faceModel)
		{
			if (!VTSFaceCenter.Instance.addNew || ret == null)
			{
				return;
			}
			if (VTSFaceCenter.Instance.sameRectangle(faceModel.rectangle, faceModel.liveRect))
			{
				Dictionary<string, float> sim = VTSFaceCenter.Instance.compareFace(faceModel.data);
				if (sim != null && sim.Count == 1)
				{
					if (verifyOpType != VerifyOpTypeEnum.loginVerifyOp)
					{
						if (verifyList != null && verifyList.Count > 0)
						{
							if (!verifyList.Contains(sim.First().Key))
							{
								playVoice("请验证指定人员信息");
								Thread.Sleep(200);
								return;
							}
							VTSFaceCenter.Instance.addNew = false;
							havePri(sim.First().Key);
						}
						else
						{
							playVoice("暂无指定授权人员");
							VTSFaceCenter.Instance.addNew = false;
							callback(success: false, "");
						}
					}
					else
					{
						VTSFaceCenter.Instance.addNew = false;
						havePri(sim.First().Key);
					}
					return;
				}
				playVoice("验证失败");
				if (sim != null && sim.Count > 1)
				{
					Logger.Debug("人脸对比 符合人数：" + sim.Count);
				}
				Thread.Sleep(500);
			}
			else
			{
				playVoice("比对失败");
				Thread.Sleep(200);
				Logger.Debug("位置对比失败");
			}
		}

		public void Instance_hongwaiImageGeted(byte[] data)
		{
			Console.WriteLine("22");
		}

		/// <summary>
		/// Reverses what Load set up. It unhooks camera frames and the serial reply handler, and
		/// closes the serial module and cancels its search task. It then either releases the
		/// Arcface engines under theMutex or stops VTS capture and unhooks its handlers if matching
		/// was on. Finally it resets iret to -1.
		/// </summary>
		private void FacesAndFingerAndPwd_FormClosed(object sender, FormClosedEventArgs e)
		{
			remember_pwd_cbox.Checked = rememberPwd;
			verifyTheNumber = 0;
			verifying = false;
			if (FaceManagement.Instance.camera != null)
			{
				FaceManagement.Instance.camera.imageArrived -= camera_imageArrived;
			}
			DeviceCenter.delCallBackOfRes(CallBackOfRes);
			if (DeviceCenter.Instance.syFinger != null)
			{
				DeviceCenter.Instance.syFinger.close();
				validationControl = false;
				cts.Cancel();
			}
			if (JallavikSysaniaFaceManagement.arcConfig != null && JallavikSysaniaFaceManagement.arcConfig.config != null && !string.IsNullOrWhiteSpace(JallavikSysaniaFaceManagement.arcConfig.config.sdkKey))
			{
				lock (theMutex)
				{
					releaseUnmanagedRes();
				}
			}
			else
			{
				VTSFaceCenter.Instance.stopCapture();
				if (iret == 9)
				{
					FaceManagement.Instance.faceDataGeted -= Instance_faceDataGeted;
					FaceManagement.Instance.hongwaiImageGeted -= Instance_hongwaiImageGeted;
					btBeginProcess.Text = "开始人脸验证";
					FrmTips.ShowTipsWarning(this, $"执行结束！");
				}
			}
			verifying = false;
			iret = -1;
		}

		/// <summary>
		/// Runs on a pool thread until verifying is cleared by callback, by the error limit or by
		/// close. readTime is taken once, so reads within the first second are discarded. After
		/// that each read is drawn and verified synchronously on the UI thread through Invoke.
		/// </summary>
		private void loadFingerDeviceForFFAP()
		{
			ThreadPool.QueueUserWorkItem(delegate
			{
				DateTime readTime = DateTime.Now;
				verifying = true;
				while (verifying)
				{
					byte[] fingerData = DeviceCenter.Instance.fingerDevice.getFingerData();
					if (fingerData != null)
					{
						TimeSpan timeModel = new TimeSpan(DateTime.Now.Ticks - readTime.Ticks);
						if (timeModel.TotalSeconds < 1.0)
						{
							Thread.Sleep(200);
						}
						else
						{
							Invoke(new Action(delegate
							{
								picFPImg.BackgroundImage = DeviceCenter.Instance.fingerDevice.bytesToImage(fingerData);
								handleVerify(fingerData);
							}));
						}
					}
				}
			});
		}

		/// <summary>
		/// Matches against stored fingerprints with the value 80. In the authorized modes an empty
		/// list closes without success. A user outside a non-empty list is only re-prompted and is
		/// not counted. This also applies in login mode whenever verifyList has entries.
		/// </summary>
		private void handleVerify(byte[] fingerData)
		{
			string user = DeviceCenter.Instance.getUserByFinger(fingerData, 80);
			if (string.IsNullOrWhiteSpace(user))
			{
				Thread.Sleep(200);
				VoiceManagement.Instance.play("验证失败", true);
				validationErrorCountCheck();
			}
			else if (verifyOpType != VerifyOpTypeEnum.loginVerifyOp && (verifyList == null || verifyList.Count == 0))
			{
				playVoice("暂无指定授权人员");
				callback(success: false, "");
			}
			else if (verifyList != null && verifyList.Count > 0 && !verifyList.Contains(user))
			{
				playVoice("请验证指定人员信息");
				Thread.Sleep(200);
			}
			else
			{
				havePri(user);
			}
		}

		/// <summary>
		/// Runs on the UI thread. Each call adds one to the count, shows it, and flags a
		/// screenshot. On either config branch the dialog closes when the count reaches
		/// BrowserConfig.VerifyTheNumber. For example, with a limit of 3 the third failure closes
		/// it, and a limit of 0 or less closes on the first failure.
		/// </summary>
		private void validationErrorCountCheck()
		{
			if (InvokeRequired)
			{
				BeginInvoke(new MethodInvoker(delegate
				{
					validationErrorCountCheck();
				}));
				return;
			}
			verifyTheNumber++;
			isValidationError = true;
			lb_wrong_number.Text = "验证错误次数：" + verifyTheNumber;
			if (JallavikSysaniaFaceManagement.arcConfig != null && JallavikSysaniaFaceManagement.arcConfig.config != null && string.IsNullOrWhiteSpace(JallavikSysaniaFaceManagement.arcConfig.config.sdkKey))
			{
				if (verifyTheNumber >= BrowserConfig.Instance.VerifyTheNumber)
				{
					verifying = false;
					Thread.Sleep(500);
					base.Close();
				}
			}
			else if (verifyTheNumber >= BrowserConfig.Instance.VerifyTheNumber)
			{
				verifying = false;
				Thread.Sleep(500);
				base.Close();
			}
		}

		/// <summary>
		/// Handles at most one frame per 500 ms and uploads only when a failure has flagged it. The
		/// flag is cleared before the upload, so each failure sends one screenshot, and the image
		/// is uuencoded into the request. lastRefreshTime advances on every handled frame, even
		/// when nothing is uploaded.
		/// </summary>
		private void camera_imageArrived(Bitmap obj)
		{
			if (new TimeSpan(DateTime.Now.Ticks - lastRefreshTime.Ticks).TotalMilliseconds < 500.0)
			{
				return;
			}
			if (obj != null && isValidationError)
			{
				byte[] data = Aland.Media.Utils.ImageUtils.getBitMapData(obj);
				isValidationError = false;
				MediaScreenshotInfo info = new MediaScreenshotInfo
				{
					busType = 20,
					title = "云值守客户端验证截图"
				};
				info.mediaData.Add(new MediaDataEntity
				{
					subTitle = businessTypeInfo + " 错误！",
					photoData = EncodeAndDecode.uuencode(data)
				});
				var uploadImageResult = ServiceCenter.Instance.upImageListAndSave(info);
				if (uploadImageResult == null || !uploadImageResult.success)
				{
					Console.WriteLine("上传截图失败！");
				}
				else
				{
					Console.WriteLine("设备截图完成！");
				}
			}
			lastRefreshTime = DateTime.Now;
		}

		/// <summary>
		/// Performs the same three parameter writes, with the same pauses, as initSerial.
		/// </summary>
		public void initSerial8()
		{
			List<byte> data = new List<byte>();
			data.Add((byte)ChipParamEnum.波特率);
			byte val = BitConverter.GetBytes(SerialPortConfig.instance.BaudRate / 9600)[0];
			data.Add(val);
			DeviceCenter.Instance.syFinger.syChipSerial.setSysPara(data);
			data.Clear();
			Thread.Sleep(200);
			data.Add((byte)ChipParamEnum.数据包大小);
			data.Add(BitConverter.GetBytes(SerialPortConfig.instance.DataPackageLength / 64)[0]);
			DeviceCenter.Instance.syFinger.syChipSerial.setSysPara(data);
			data.Clear();
			Thread.Sleep(200);
			data.Add((byte)ChipParamEnum.安全等级);
			data.Add(BitConverter.GetBytes(SerialPortConfig.instance.SafetyLevel)[0]);
			DeviceCenter.Instance.syFinger.syChipSerial.setSysPara(data);
			Thread.Sleep(200);
		}

		/// <summary>
		/// Writes three chip parameters, each as a [parameter id, value] pair, pausing 200 ms after
		/// each. Only the low byte of each value is sent. For example, BaudRate 57600 / 9600 = 6
		/// and DataPackageLength 128 / 64 = 2; a quotient above 255 would be truncated.
		/// </summary>
		public void initSerial()
		{
			List<byte> data = new List<byte>();
			data.Add((byte)ChipParamEnum.波特率);
			byte val = BitConverter.GetBytes(SerialPortConfig.instance.BaudRate / 9600)[0];
			data.Add(val);
			DeviceCenter.Instance.syFinger.syChipSerial.setSysPara(data);
			data.Clear();
			Thread.Sleep(200);
			data.Add((byte)ChipParamEnum.数据包大小);
			data.Add(BitConverter.GetBytes(SerialPortConfig.instance.DataPackageLength / 64)[0]);
			DeviceCenter.Instance.syFinger.syChipSerial.setSysPara(data);
			data.Clear();
			Thread.Sleep(200);
			data.Add((byte)ChipParamEnum.安全等级);
			data.Add(BitConverter.GetBytes(SerialPortConfig.instance.SafetyLevel)[0]);
			DeviceCenter.Instance.syFinger.syChipSerial.setSysPara(data);
			Thread.Sleep(200);
		}

		private void autoLogin(ushort indexId, byte num, ushort ctl_params)
		{
			Thread.Sleep(200);
			VoiceManagement.Instance.play("开始采集指纹", true);
			DeviceCenter.Instance.syFinger.syChipSerial.autoLogin(indexId, num, ctl_params);
		}

		/// <summary>
		/// async void, so callers don't wait. autoSearch is sent on a pool thread, and the module's
		/// answers arrive later through CallBackOfRes. The continuation only logs a faulted send.
		/// </summary>
		private async void comparison(byte grades, ushort idNum, ushort ctl_params)
		{
			comparisonTask = Task.Run(delegate
			{
				DeviceCenter.Instance.syFinger.syChipSerial.autoSearch(grades, idNum, ctl_params);
			}, cts.Token);
			await comparisonTask.ContinueWith(delegate(Task t)
			{
				if (t.IsFaulted)
				{
					Logger.Exception(t.Exception);
				}
				Console.WriteLine("指纹密码验证界面结束任务执行完成并关闭");
			});
		}

		/// <summary>
		/// A fresh token source is needed because the previous one may already be cancelled.
		/// </summary>
		private void verifyOrRegister()
		{
			validationControl = true;
			cts = new CancellationTokenSource();
			comparison(grades, idNum, param1);
		}

		private void loadChar(byte bufferIndex, ushort fingerIndex)
		{
			DeviceCenter.Instance.syFinger.syChipSerial.loadChar(bufferIndex, fingerIndex);
		}

		private void upChar(byte bufferIndex)
		{
			DeviceCenter.Instance.syFinger.syChipSerial.upChar(bufferIndex);
		}

		/// <summary>
		/// Dispatches module replies. Each handled command first advances the device factory with
		/// node(). A generated image with OK status is turned into features in bufferIndex, and a
		/// stored feature with OK status is uploaded. Auto-login replies go to
		/// proAutoSearchWithEcho and connection replies to proPSControlBLN. The indexer throws if
		/// the status key is absent.
		/// </summary>
		public void CallBackOfRes(SyOrderEnum curntComd, Dictionary<SySignCode, List<byte>> rs)
		{
			switch (curntComd)
			{
				case SyOrderEnum.生成图像:
					DeviceCenter.Instance.syFinger.iFingerFactory.node();
					if (rs[SySignCode.响应状态].First() == (byte)SyConfirmationCode.OK)
					{
						DeviceCenter.Instance.syFinger.syChipSerial.img2Tz(bufferIndex);
					}
					break;
				case SyOrderEnum.刷指纹:
				case SyOrderEnum.生成图像带回显:
				case SyOrderEnum.设备进入低功耗模式:
				case SyOrderEnum.口令验证:
				case SyOrderEnum.指纹登记:
				case SyOrderEnum.指纹登记带回显:
					break;
				case SyOrderEnum.生成特征:
					DeviceCenter.Instance.syFinger.iFingerFactory.node();
					rs[SySignCode.响应状态].First();
					break;
				case SyOrderEnum.储存特征:
					DeviceCenter.Instance.syFinger.iFingerFactory.node();
					if (rs[SySignCode.响应状态].First() == (byte)SyConfirmationCode.OK)
					{
						upChar(bufferIndex);
					}
					break;
				case SyOrderEnum.增加用户:
					DeviceCenter.Instance.syFinger.iFingerFactory.node();
					break;
				case SyOrderEnum.读有效模板个数:
					DeviceCenter.Instance.syFinger.iFingerFactory.node();
					break;
				case SyOrderEnum.三合一注册:
					DeviceCenter.Instance.syFinger.iFingerFactory.node();
					break;
				case SyOrderEnum.三合一登录:
					DeviceCenter.Instance.syFinger.iFingerFactory.node();
					break;
				case SyOrderEnum.自动注册指令:
					DeviceCenter.Instance.syFinger.iFingerFactory.node();
					break;
				case SyOrderEnum.读取模块信息:
					DeviceCenter.Instance.syFinger.iFingerFactory.node();
					break;
				case SyOrderEnum.自动登录指令:
					DeviceCenter.Instance.syFinger.iFingerFactory.node();
					proAutoSearchWithEcho(curntComd, rs);
					break;
				case SyOrderEnum.指纹模块连接:
					DeviceCenter.Instance.syFinger.iFingerFactory.node();
					proPSControlBLN(curntComd, rs);
					break;
				case SyOrderEnum.指纹自动登录带回显:
					DeviceCenter.Instance.syFinger.iFingerFactory.node();
					proAutoSearchWithEcho(curntComd, rs);
					break;
			}
		}

		/// <summary>
		/// On an OK status it blocks the calling thread 3.5 s, then sends one of two light-control
		/// commands, alternating on each call through the static currentLight.
		/// </summary>
		public void proPSControlBLN(SyOrderEnum curntComd, Dictionary<SySignCode, List<byte>> rs)
		{
			foreach (KeyValuePair<SySignCode, List<byte>> kp in rs)
			{
				if (kp.Key == SySignCode.响应状态 && kp.Value[0] == (byte)SyConfirmationCode.OK)
				{
					Thread.Sleep(3500);
					if (currentLight)
					{
						DeviceCenter.Instance.syFinger.syChipSerial.pSControlBLN(1, 0, 0x7, 1);
						currentLight = false;
					}
					else
					{
						DeviceCenter.Instance.syFinger.syChipSerial.pSControlBLN(1, 7, 1, 1);
						currentLight = true;
					}
				}
			}
		}

		/// <summary>
		/// Only the first dictionary entry is examined: every branch ends in return or break, and
		/// an entry whose key isn't the status key falls to the final else. In the status bytes,
		/// byte 0 is the confirmation code and byte 1 the stage. Except for stages 0 and 1, which
		/// just wait for the next reply, every non-accepting outcome restarts autoSearch so the
		/// module keeps listening.
		/// </summary>
		public void proAutoSearchWithEcho(SyOrderEnum curntComd, Dictionary<SySignCode, List<byte>> rs)
		{
			foreach (KeyValuePair<SySignCode, List<byte>> kp in rs)
			{
				if (kp.Key == SySignCode.响应状态 && kp.Value[0] == (byte)SyConfirmationCode.OK && kp.Value[1] == 5)
				{
					// Bytes 2 and 3 hold the template index with the high byte first. For example,
					// [0x00, 0x0C] is reversed to [0x0C, 0x00], and ToUInt16 gives 12 on a
					// little-endian machine.
					string user = DeviceCenter.Instance.getUserNameByFingerIndex(BitConverter.ToUInt16(kp.Value.GetRange(2, 2).ToArray().Reverse().ToArray(), 0));
					if (string.IsNullOrWhiteSpace(user))
					{
						VoiceManagement.Instance.play("该人员没有对应的权限", true);
						DeviceCenter.Instance.syFinger.syChipSerial.autoSearch(grades, idNum, param1);
						validationErrorCountCheck();
						return;
					}
					// Login mode has no case here, so any known user is accepted. An empty list in
					// the authorized modes re-prompts without counting a failure, but a user
					// outside the list is counted.
					switch (verifyOpType)
					{
						case VerifyOpTypeEnum.authorizedOpHasPwd:
						case VerifyOpTypeEnum.authorizedOpNoPwd:
							if (verifyList == null || verifyList.Count <= 0)
							{
								VoiceManagement.Instance.play("请验证指定人员指纹信息", true);
								DeviceCenter.Instance.syFinger.syChipSerial.autoSearch(grades, idNum, param1);
								return;
							}
							if (!verifyList.Contains(user))
							{
								VoiceManagement.Instance.play("请验证指定人员指纹信息", true);
								DeviceCenter.Instance.syFinger.syChipSerial.autoSearch(grades, idNum, param1);
								validationErrorCountCheck();
								return;
							}
							break;
					}
					VoiceManagement.Instance.play("验证成功", true);
					// havePri is posted to the UI thread only while the form is visible, which
					// drops late replies after closing.
					if (base.Visible)
					{
						BeginInvoke(new Action(delegate
						{
							try
							{
								havePri(user);
							} catch (Exception e) {
								Console.WriteLine(e.Message);
							}
						}));
					}
					return;
				}
				else if (kp.Key == SySignCode.响应状态 && kp.Value[0] == (byte)SyConfirmationCode.OK && kp.Value[1] == 0)
				{
					break;
				}
				if (kp.Key == SySignCode.响应状态 && kp.Value[0] == (byte)SyConfirmationCode.OK && kp.Value[1] == 1)
				{
					break;
				}
				// A timeout re-prompts without counting. A missing print or a finger that isn't
				// moving, at stage 5, is counted, and any other status fails without counting.
				if (kp.Key == SySignCode.响应状态 && kp.Value[0] == (byte)SyConfirmationCode.Overtime)
				{
					VoiceManagement.Instance.play("请验证指定人员指纹信息", true);
					DeviceCenter.Instance.syFinger.syChipSerial.autoSearch(grades, idNum, param1);
					Logger.Debug("指纹输入超时...");
				}
				else if (kp.Key == SySignCode.响应状态 && kp.Value[0] == (byte)SyConfirmationCode.NoPrints && kp.Value[1] == 5)
				{
					VoiceManagement.Instance.play("验证失败", true);
					DeviceCenter.Instance.syFinger.syChipSerial.autoSearch(grades, idNum, param1);
					validationErrorCountCheck();
				}
				else if (kp.Key == SySignCode.响应状态 && kp.Value[0] == (byte)SyConfirmationCode.FingersAreNotMoving && kp.Value[1] == 5)
				{
					VoiceManagement.Instance.play("验证失败", true);
					DeviceCenter.Instance.syFinger.syChipSerial.autoSearch(grades, idNum, param1);
					validationErrorCountCheck();
				}
				else
				{
					VoiceManagement.Instance.play("验证失败", true);
					DeviceCenter.Instance.syFinger.syChipSerial.autoSearch(grades, idNum, param1);
				}
				break;
			}
		}

		/// <summary>
		/// Logs every entry as lowercase two-digit hex bytes separated by spaces.
		/// </summary>
		public void logPrint(SyOrderEnum curntComd, Dictionary<SySignCode, List<byte>> rs)
		{
			foreach (KeyValuePair<SySignCode, List<byte>> kp in rs)
			{
				Logger.Debug("业务处理 发送指令:" + curntComd + " 响应指令：" + kp.Key + "  响应内容：" + string.Join(" ", kp.Value.ConvertAll((byte t) => t.ToString("x2"))));
			}
		}

		/// <summary>
		/// Needs at least two cameras. Otherwise it returns with iret still -1 and no engine, which
		/// makes the toggle button do nothing. Camera indexes are read from config.ini, and both
		/// streams are sized to the preview box. Setting iret to 0 after accept() enables the
		/// toggle.
		/// </summary>
		private void capturePro(List<string> cameras)
		{
			if (cameras == null || cameras.Count == 0)
			{
				Logger.Debug($"无法创建人脸识别，暂无摄像头 {DateTime.Now.ToString("dd HH:mm:ss")}");
				return;
			}
			if (cameras.Count <= 1)
			{
				return;
			}
			SysaniaFaceConfiguration<Arcface.Config.ArcConfig> arcConfiguration = new SysaniaFaceConfiguration<Arcface.Config.ArcConfig>();
			arcConfiguration.init(Path.Combine(ApplicationFilePath.configPath, "config.ini"));
			CvCameraModel cameraRGB = new CvCameraModel
			{
				index = arcConfiguration.showNumerical,
				width = pictureBoxShow.Width,
				height = pictureBoxShow.Height
			};
			CvCameraModel cameraIR = new CvCameraModel
			{
				index = arcConfiguration.hongWaiNumerical,
				width = pictureBoxShow.Width,
				height = pictureBoxShow.Height
			};
			jallavikArcInstance = new JallavikSysaniaFaceManagement();
			jallavikCombine = jallavikArcInstance.createCommissionedForArc(cameraRGB, cameraIR, ASFDetectMode.ASF_DETECT_MODE_VIDEO, captureTheCallback, livingBodyDetectionResultTaskCall, preExtractFeatureResultTaskCall, null);
			jallavikCombine.accept();
			iret = 0;
		}

		/// <summary>
		/// Frames arriving after releaseUnmanagedRes are dropped. The old bitmap is disposed only
		/// after the new one is assigned, so the box never paints a disposed image.
		/// </summary>
		private void captureTheCallback(Mat matRGB, Mat matIR)
		{
			if (InvokeRequired)
			{
				BeginInvoke(new Action(delegate
				{
					captureTheCallback(matRGB, matIR);
				}));
				return;
			}
			if (jallavikCombine == null)
			{
				return;
			}
			Bitmap frame = Arcface.ImageUtils.matToBitmap(matRGB);
			Image old = pictureBoxShow.BackgroundImage;
			pictureBoxShow.BackgroundImageLayout = ImageLayout.Zoom;
			pictureBoxShow.BackgroundImage = frame;
			old?.Dispose();
		}

		/// <summary>
		/// Reads a native int through the result pointer; only the value 1 counts as live. A null
		/// result or pointer resets isAlive to false.
		/// </summary>
		private void livingBodyDetectionResultTaskCall(ASFLivenessInfo result)
		{
			lock (theMutex)
			{
				if (result != null && result.isLive != IntPtr.Zero)
				{
					int isLive = Marshal.PtrToStructure<int>(result.isLive);
					isAlive = isLive == 1;
					Logger.Debug($"活体检测线程：{Thread.CurrentThread.ManagedThreadId} ret (callback): 检测结果：{isLive} 是否为活人：{isAlive}");
				}
				else
				{
					isAlive = false;
					Logger.Debug($"活体检测线程：{Thread.CurrentThread.ManagedThreadId} ret (callback): 检测结果：null 是否为活人：null");
				}
			}
		}

		/// <summary>
		/// A null result clears the kept feature, so the next non-null feature is kept.
		/// </summary>
		private void preExtractFeatureResultTaskCall(byte[] faceFeature)
		{
			lock (theMutex)
			{
				if (faceFeature != null)
				{
					if (currentRegFaceFeature == null)
					{
						currentRegFaceFeature = faceFeature;
					}
					Logger.Debug($"人脸特征提取线程：{Thread.CurrentThread.ManagedThreadId} ret (callback): 人脸特征大小：{faceFeature.Length}");
				}
				else
				{
					currentRegFaceFeature = null;
					Logger.Debug($"人脸特征提取线程：{Thread.CurrentThread.ManagedThreadId} ret (callback): 人脸特征大小：0");
				}
			}
		}

		/// <summary>
		/// The threshold is hongwaifazhi / 100, so 85 gives 0.85; when hongwaifazhi is below 80
		/// nothing is matched. Every stored feature of every user is compared, and the first live
		/// score at or above the threshold decides. A listed-user mismatch returns and waits for
		/// later frames. Success or an empty list releases the engines under the held lock, and
		/// havePri closes the dialog later through BeginInvoke.
		/// </summary>
		private void facePairMatchingTaskCall(ASFFaceFeature faceFeature)
		{
			lock (theMutex)
			{
				double identificationThreshold = JallavikSysaniaFaceManagement.arcConfig.hongwaifazhi / 100.0;
				if (JallavikSysaniaFaceManagement.arcConfig.hongwaifazhi >= 80)
				{
					float res = 0f;
					foreach (KeyValuePair<string, Dictionary<string, ASFFaceFeature>> userFeatures in DeviceCenter.Instance.userMapASFFaceFeatureInfo)
					{
						foreach (KeyValuePair<string, ASFFaceFeature> currentASFFaceFeature in userFeatures.Value)
						{
							if (currentASFFaceFeature.Value != null)
							{
								res = jallavikArcInstance.facePairMatching(currentASFFaceFeature.Value, faceFeature);
								if (isAlive && res >= identificationThreshold)
								{
									Logger.Debug($"对比结果：{res} 当前设置阈值2：{identificationThreshold}");
									currentIdentificationThreshold = res;
									if (verifyOpType != VerifyOpTypeEnum.loginVerifyOp)
									{
										if (verifyList != null && verifyList.Count > 0)
										{
											if (!verifyList.Contains(userFeatures.Key))
											{
												playVoice("请验证指定人员信息");
												Thread.Sleep(200);
												return;
											}
											havePri(userFeatures.Key);
										}
										else
										{
											playVoice("暂无指定授权人员");
											callback(success: false, "");
										}
									}
									else
									{
										havePri(userFeatures.Key);
									}
									Logger.Debug("人脸特征比对 完开始释放引擎");
									releaseUnmanagedRes();
									Logger.Debug("人脸特征比对 完成释放引擎");
									break;
								}
							}
						}
						if (currentIdentificationThreshold >= identificationThreshold)
						{
							break;
						}
					}
				}
			}
		}

		/// <summary>
		/// The combine object is disposed before the engine that created it. Nulling both makes
		/// repeated calls harmless and stops captureTheCallback. Callers hold theMutex.
		/// </summary>
		private void releaseUnmanagedRes()
		{
			if (jallavikCombine != null)
			{
				jallavikCombine.Dispose();
				jallavikCombine = null;
			}
			if (jallavikArcInstance != null)
			{
				jallavikArcInstance.Dispose();
				jallavikArcInstance = null;
			}
		}

		/// <summary>
		/// Updates the static flag at once, so it decides whether the next successful password is
		/// stored and whether it is restored on the next load.
		/// </summary>
		private void remember_pwd_cbox_CheckedChangeEvent(object sender, EventArgs e)
		{
			rememberPwd = remember_pwd_cbox.Checked;
		}

		protected override void Dispose(bool disposing)
		{
			if (disposing && components != null)
			{
				components.Dispose();
			}
			base.Dispose(disposing);
		}

		/// <summary>
		/// Builds the layout inside the plMain panel from ZForm. It wires both button clicks, the
		/// remember checkbox, Load and FormClosed. The password box masks input and the form stays
		/// on top.
		/// </summary>
		private void InitializeComponent()
		{
			this.pictureBoxShow = new System.Windows.Forms.PictureBox();
			this.btCheckPwd = new EASkins.Controls.MaterialRaisedButton();
			this.txtPwd = new System.Windows.Forms.TextBox();
			this.label1 = new System.Windows.Forms.Label();
			this.picFPImg = new System.Windows.Forms.PictureBox();
			this.btBeginProcess = new EASkins.Controls.MaterialRaisedButton();
			this.lb_wrong_number = new System.Windows.Forms.Label();
			this.remember_pwd_cbox = new HZH_Controls.Controls.UCCheckBox();
			this.label2 = new System.Windows.Forms.Label();
			this.plMain.SuspendLayout();
			((System.ComponentModel.ISupportInitialize)(this.pictureBoxShow)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.picFPImg)).BeginInit();
			this.SuspendLayout();
			// 
			// plMain
			// 
			this.plMain.Controls.Add(this.remember_pwd_cbox);
			this.plMain.Controls.Add(this.label2);
			this.plMain.Controls.Add(this.btBeginProcess);
			this.plMain.Controls.Add(this.picFPImg);
			this.plMain.Controls.Add(this.btCheckPwd);
			this.plMain.Controls.Add(this.txtPwd);
			this.plMain.Controls.Add(this.lb_wrong_number);
			this.plMain.Controls.Add(this.label1);
			this.plMain.Controls.Add(this.pictureBoxShow);
			this.plMain.Size = new System.Drawing.Size(700, 470);
			// 
			// pictureBoxShow
			// 
			this.pictureBoxShow.Location = new System.Drawing.Point(85, 145);
			this.pictureBoxShow.Name = "pictureBoxShow";
			this.pictureBoxShow.Size = new System.Drawing.Size(320, 240);
			this.pictureBoxShow.SizeMode = System.Windows.Forms.PictureBoxSizeMode.StretchImage;
			this.pictureBoxShow.TabIndex = 8;
			this.pictureBoxShow.TabStop = false;
			// 
			// btCheckPwd
			// 
			this.btCheckPwd.AutoSizeMode = System.Windows.Forms.AutoSizeMode.GrowAndShrink;
			this.btCheckPwd.Depth = 0;
			this.btCheckPwd.Font = new System.Drawing.Font("微软雅黑", 14F);
			this.btCheckPwd.Icon = null;
			this.btCheckPwd.Location = new System.Drawing.Point(481, 34);
			this.btCheckPwd.MouseState = EASkins.MouseState.HOVER;
			this.btCheckPwd.Name = "btCheckPwd";
			this.btCheckPwd.Primary = true;
			this.btCheckPwd.Size = new System.Drawing.Size(156, 39);
			this.btCheckPwd.TabIndex = 26;
			this.btCheckPwd.Text = "密码验证";
			this.btCheckPwd.UseVisualStyleBackColor = true;
			this.btCheckPwd.Click += new System.EventHandler(this.btCheckPwd_Click);
			// 
			// txtPwd
			// 
			this.txtPwd.Font = new System.Drawing.Font("微软雅黑", 14F);
			this.txtPwd.Location = new System.Drawing.Point(188, 38);
			this.txtPwd.Name = "txtPwd";
			this.txtPwd.Size = new System.Drawing.Size(217, 32);
			this.txtPwd.TabIndex = 25;
			this.txtPwd.UseSystemPasswordChar = true;
			// 
			// label1
			// 
			this.label1.AutoSize = true;
			this.label1.Font = new System.Drawing.Font("微软雅黑", 14F);
			this.label1.Location = new System.Drawing.Point(18, 41);
			this.label1.Name = "label1";
			this.label1.Size = new System.Drawing.Size(164, 25);
			this.label1.TabIndex = 24;
			this.label1.Text = "请输入登录密码：";
			// 
			// picFPImg
			// 
			this.picFPImg.BackColor = System.Drawing.Color.Transparent;
			this.picFPImg.BackgroundImage = global::Elremex.Browser.Properties.Resources.指纹识别;
			this.picFPImg.BackgroundImageLayout = System.Windows.Forms.ImageLayout.Zoom;
			this.picFPImg.Location = new System.Drawing.Point(481, 201);
			this.picFPImg.Name = "picFPImg";
			this.picFPImg.Size = new System.Drawing.Size(156, 184);
			this.picFPImg.SizeMode = System.Windows.Forms.PictureBoxSizeMode.Zoom;
			this.picFPImg.TabIndex = 27;
			this.picFPImg.TabStop = false;
			// 
			// btBeginProcess
			// 
			this.btBeginProcess.AutoSizeMode = System.Windows.Forms.AutoSizeMode.GrowAndShrink;
			this.btBeginProcess.Depth = 0;
			this.btBeginProcess.Font = new System.Drawing.Font("微软雅黑", 12F);
			this.btBeginProcess.Icon = null;
			this.btBeginProcess.Location = new System.Drawing.Point(481, 145);
			this.btBeginProcess.MouseState = EASkins.MouseState.HOVER;
			this.btBeginProcess.Name = "btBeginProcess";
			this.btBeginProcess.Primary = true;
			this.btBeginProcess.Size = new System.Drawing.Size(156, 40);
			this.btBeginProcess.TabIndex = 28;
			this.btBeginProcess.Text = "开始人脸验证";
			this.btBeginProcess.UseVisualStyleBackColor = true;
			this.btBeginProcess.Click += new System.EventHandler(this.btBeginProcess_Click);
			// 
			// lb_wrong_number
			// 
			this.lb_wrong_number.AutoSize = true;
			this.lb_wrong_number.Font = new System.Drawing.Font("微软雅黑", 14F);
			this.lb_wrong_number.Location = new System.Drawing.Point(253, 93);
			this.lb_wrong_number.Name = "lb_wrong_number";
			this.lb_wrong_number.Size = new System.Drawing.Size(145, 25);
			this.lb_wrong_number.TabIndex = 24;
			this.lb_wrong_number.Text = "验证错误次数：";
			// 
			// remember_pwd_cbox
			// 
			this.remember_pwd_cbox.BackColor = System.Drawing.Color.Transparent;
			this.remember_pwd_cbox.Checked = false;
			this.remember_pwd_cbox.Location = new System.Drawing.Point(188, 88);
			this.remember_pwd_cbox.Name = "remember_pwd_cbox";
			this.remember_pwd_cbox.Padding = new System.Windows.Forms.Padding(1);
			this.remember_pwd_cbox.Size = new System.Drawing.Size(59, 30);
			this.remember_pwd_cbox.TabIndex = 30;
			this.remember_pwd_cbox.TextValue = "";
			this.remember_pwd_cbox.CheckedChangeEvent += new System.EventHandler(this.remember_pwd_cbox_CheckedChangeEvent);
			// 
			// label2
			// 
			this.label2.AutoSize = true;
			this.label2.Font = new System.Drawing.Font("微软雅黑", 14F);
			this.label2.Location = new System.Drawing.Point(75, 88);
			this.label2.Name = "label2";
			this.label2.Size = new System.Drawing.Size(107, 25);
			this.label2.TabIndex = 29;
			this.label2.Text = "记住密码：";
			// 
			// FacesAndFingerAndPwd
			// 
			this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 12F);
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
			this.ClientSize = new System.Drawing.Size(700, 500);
			this.MaximizeBox = false;
			this.MinimizeBox = false;
			this.Name = "FacesAndFingerAndPwd";
			this.Text = "人脸指纹验证";
			this.TopMost = true;
			this.FormClosed += new System.Windows.Forms.FormClosedEventHandler(this.FacesAndFingerAndPwd_FormClosed);
			this.Load += new System.EventHandler(this.FacesAndFingerAndPwd_Load);
			this.plMain.ResumeLayout(false);
			this.plMain.PerformLayout();
			((System.ComponentModel.ISupportInitialize)(this.pictureBoxShow)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.picFPImg)).EndInit();
			this.ResumeLayout(false);
		}

	}
}
