/*
 * Exercises netChart through a Page on port 18095 and checks the callbacks' results and the
 * dialogs it opens. The shared call literal carries one info row and one button whose click closes
 * the window. answerCallWatingTime sets how long the answer prompt waits. Dispose resets it to 0
 * and closes any visible modal dialogs.
 */
using System;
using System.Linq;
using System.Windows.Forms;
using Elremex.Browser;
using Elremex.Browser.Common.JsEvent.UI;
using Newtonsoft.Json.Linq;
using Xunit;

namespace ElviNex.Tests
{
    /// <summary>
    /// netChart: the intercom call with the answer prompt, the call window and its buttons.
    /// </summary>
    [Collection("cameras")]
    public class NetChartTests : IDisposable
    {
        private readonly Page page = new Page(18095);
        /// <summary>
        /// The object literal is left open, without its closing brace; each test appends its own
        /// busyRet and ret callbacks and the brace.
        /// </summary>
        private const string call = "{ opType: 1, title: '门口来电', ip: '127.0.0.1', port: 5060, infos: [{ key: '来电', value: '大门' }], "
            + "camera: { name: 'door', IP: '127.0.0.1', Port: 8000, Tunnel: 1, Username: 'admin', Password: '12345', Brand: 1 }, "
            + "opList: [{ buttonName: '开门', callbackFlag: 'open', clickClose: true }]";

        public void Dispose()
        {
            foreach (Form open in Application.OpenForms.OfType<Form>().Where(f => f.Visible && f.Modal).ToList())
            {
                open.BeginInvoke(new Action(open.Close));
            }
            page.Dispose();
            BrowserConfig.Instance.answerCallWatingTime = 0;
        }

        private JObject result(string expression)
        {
            return JObject.Parse(page.waitFor("JSON.stringify(" + expression + ")"));
        }

        [Fact]
        public void AnsweredCallOpensTheCallWindowAndAButtonAnswersItsFlag()
        {
            // 30 s leaves the prompt open long enough for the test to click answer.
            BrowserConfig.Instance.answerCallWatingTime = 30;
            page.run("netChart.talking(" + call + ", busyRet: function (r) { window.busy = r; }, ret: function (r) { window.pressed = r; } })");
            AnswerCall prompt = Page.waitForm<AnswerCall>();
            Page.click(prompt, "btAnswer");
            Assert.True((bool)result("window.busy")["success"]);
            ChartTalkingNew talk = Page.waitForm<ChartTalkingNew>();
            Page.waitUntil(() => Aland.Media.NetChartManagement.Instance.talking);
            // The label joins the info key and value with a full-width colon, giving "来电：大门".
            Assert.Contains(talk.chartPanel.Controls.OfType<Label>(), l => l.Text == "来电：大门");
            Control video = Page.field<PictureBox>(talk.chartPanel, "pictureBox1");
            Page.waitUntil(() => video.BackgroundImage != null);

            // During the call, isDuringTheCall resolves true and a second call is refused through
            // its busyRet.
            page.run("netChart.isDuringTheCall().then(function (d) { window.during = d; }); "
                + "netChart.talking(" + call + ", busyRet: function (r) { window.second = r; } })");
            Assert.Equal("true", page.waitFor("window.during"));
            Assert.False((bool)result("window.second")["success"]);

            // The button has clickClose true, so pressing it reports its flag and ends the call.
            talk.Invoke(new Action(() => ((Button)talk.Controls.Find("open", true)[0]).PerformClick()));
            JObject pressed = result("window.pressed");
            Assert.Equal("open", (string)pressed["data"]["data"]);
            Page.waitUntil(() => !Aland.Media.NetChartManagement.Instance.talking);
            page.run("netChart.isDuringTheCall().then(function (d) { window.after = d; })");
            Assert.Equal("false", page.waitFor("window.after"));
        }

        [Fact]
        public void UnansweredCallsAndBadCallParametersAreRefused()
        {
            // A 1 s wait with nobody answering gives the unanswered message.
            BrowserConfig.Instance.answerCallWatingTime = 1;
            page.run("netChart.talking(" + call + ", busyRet: function (r) { window.unanswered = r; } })");
            Assert.Equal("无人接听！", (string)result("window.unanswered")["msg"]);

            // 0 here so the validation errors come back without any prompt.
            BrowserConfig.Instance.answerCallWatingTime = 0;
            page.run("netChart.talking({ opType: 0, ip: '127.0.0.1', port: 5060, busyRet: function (r) { window.noType = r; } })");
            Assert.Equal("操作类型不可为空", (string)result("window.noType")["msg"]);
            // Its only button has clickClose false, so nothing could close the window and the call
            // is refused.
            page.run("netChart.talking({ opType: 1, ip: '127.0.0.1', port: 5060, infos: [{ key: 'a', value: 'b' }], opList: [{ buttonName: 'x', callbackFlag: 'x', clickClose: false }], busyRet: function (r) { window.noClose = r; } })");
            Assert.Equal("没有操作按钮关闭窗体！", (string)result("window.noClose")["msg"]);
        }
    }
}
