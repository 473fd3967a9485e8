/*
 * Sends call open/close and alarm-off commands over a serial link and turns each asynchronous
 * reply into a synchronous int result. A call method takes the one-permit semaphore, arms
 * waitingAnswer and a 3-second timer, sends, then blocks on a second WaitOne. It wakes when the
 * receive callback or the timer calls answered(), which releases the permit. orderResult is shared
 * between the caller and the reply handlers. Instance is null when serial port configuration
 * failed.
 */
using AlandCommon;
using Zallaro.Serial;
using Zallaro.Serial.Lcus;
using Zallaro.Serial.Lcus.Ykus;
using System;
using System.Collections.Generic;
using System.Threading;
using System.Timers;

namespace Elremex.Browser.Common.JsEvent.Lkus
{
    public class LkusBusiness
    {
		/// <summary>
		/// 是否需要发送
		/// </summary>
		public static bool WhetherToSend { get; set; } = false;


		public static LkusBusiness Instance = createLkusBusiness();

		/// <summary>
		/// One permit serves both as a lock, so only one command waits at a time, and as the
		/// wake-up signal for its reply.
		/// </summary>
		Semaphore semaphore = new Semaphore(1, 1);

		IYkusSerial<IAbstractFactory<KeyValuePair<LkusOrderEnum, List<byte>>, LkusAddressEnum>> ykusSerial;

		YkusFactory<YkusSerial> ykusFactory;

		/// <summary>
		/// Result of the last command: 1 when the reply matched and 0 otherwise; closeCoupleBack
		/// also returns -1 on exception.
		/// </summary>
		int orderResult = 0;

		/// <summary>
		/// 等待应答中：应答与超时只有先到的一个释放信号量
		/// </summary>
		int waitingAnswer = 0;

		/// <summary>
		/// 超时定时器
		/// </summary>
		public System.Timers.Timer timer;

		private LkusBusiness() {

			ykusFactory = new YkusFactory<YkusSerial>();
			//绑定事件
			YkusSerial.receiveCompleteEvent += callBack;
			ykusSerial = ykusFactory.createIYkusSerial();
			initTimer();
		}

		/// <summary>
		/// 串口配置成功时创建实例,否则返回null
		/// </summary>
		public static LkusBusiness createLkusBusiness() {
			//初始化类银口参数
			if(YkusSerialPortConfig.instance.result) {
				return new LkusBusiness();
			}
			return null;
		}

		/// <summary>
		/// 开通话,设置好通话信道,让调用主机开始通话
		/// </summary>
		/// <returns></returns>
		public int openCoupleBack() {
			
			try
			{
				semaphore.WaitOne();
				WhetherToSend = true;
				waitingAnswer = 1;
				timer.Start();
				orderResult = 0;
				ykusSerial.send(new KeyValuePair<LkusOrderEnum, List<byte>>(LkusOrderEnum.OPEN_COUPLE_BACK, null), LkusAddressEnum.CALL_ZHUJI);
				// This blocks until answered() releases the permit taken above, then frees it at
				// once so the next command can start.
				semaphore.WaitOne();
				semaphore.Release();
			} catch(Exception ex) {
				Logger.Error(ex);
			}
			return orderResult;
		}

		/// <summary>
		/// 关闭通话,让调用主机挂断通话
		/// </summary>
		/// <returns></returns>
		public int closeCoupleBack() {
			
			try {
				// When no call was opened, nothing is sent and 0 is returned.
				if(WhetherToSend) {
					System.Threading.Thread.Sleep(1000);
					semaphore.WaitOne();
					WhetherToSend = false;
					waitingAnswer = 1;
					timer.Start();
					orderResult = 0;
					ykusSerial.send(new KeyValuePair<LkusOrderEnum, List<byte>>(LkusOrderEnum.CLOSE_COUPLE_BACK, null), LkusAddressEnum.CALL_ZHUJI);
					semaphore.WaitOne();
					semaphore.Release();
				} else {
					orderResult = 0;
				}
			} catch(Exception ex) {
				orderResult = -1;
				Logger.Error(ex);
			}
			return orderResult;
		}

		/// <summary>
		///  关闭报警
		/// </summary>
		public void turnOffAlerts() {
			ykusSerial.send(new KeyValuePair<LkusOrderEnum, List<byte>>(LkusOrderEnum.KILLER_ALERT, null), LkusAddressEnum.CALL_ZHUJI);
		}

		#region 开关
		public void open() {
			ykusSerial.open();
		}

		public void close() {
			ykusSerial.close();
		}
		#endregion

		public void callBack(LkusOrderEnum curntComd,List<byte> rs) {
			switch(curntComd) {
				case LkusOrderEnum.OPEN_COUPLE_BACK:
					this.timer.Stop();
					this.openCoupleBackHandler(rs);
					break;
				case LkusOrderEnum.CLOSE_COUPLE_BACK:
					this.timer.Stop();
					this.closeCoupleBackHandler(rs);
					break;
			}
			Logger.Info("后端业务处理接收： "+curntComd + "  receive："+string.Join( " ", rs.ConvertAll(t=> { return t.ToString("x2"); } )));
		}

		public void openCoupleBackHandler(List<byte> rs) {
			// Success needs at least four reply bytes with the third equal to 0x01; a shorter or
			// null reply gives 0.
			if(rs!=null && rs.Count >= 4 && rs[2] == 0x01) {
				orderResult = 1;
			} else {
				orderResult = 0;
			}
			answered();
		}

		public void closeCoupleBackHandler(List<byte> rs) {
			if(rs !=null && rs.Count >= 4 && rs[2] == 0x00) {
				orderResult = 1;
			} else {
				orderResult = 0;
			}
			answered();
		}

		public void initTimer () {
			timer = new System.Timers.Timer();
			timer.Interval = 3000;
			//是否触发Elapsed事件
			timer.Enabled = false;
			timer.Elapsed += Timer_Elapsed;
		}

		private void Timer_Elapsed(object sender, ElapsedEventArgs e) {
			Logger.Info("定时器事件释放信号量");
			answered();
			timer.Stop();
		}

		private void answered() {
			// Exchange lets only the first of reply or timeout release the semaphore; the later
			// one reads 0 and does nothing.
			if(Interlocked.Exchange(ref waitingAnswer, 0) == 1) {
				semaphore.Release();
			}
		}
	}
}
