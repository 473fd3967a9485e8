/*
 * Wraps the platform HTTP API. Every request goes through call, which sends a GET when there is no
 * body or a POST with a JSON body, and then parses the JSON reply into the requested type. init
 * loads all people into sysUsers and pushes their decoded face features into VTSFaceCenter. The
 * password, permission and screenshot methods catch every exception, log it, and return null,
 * false or a failed result.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Net;
using System.Text;
using AlandCommon;
using AlandCommon.Network;
using Elremex.Browser.Model;
using Newtonsoft.Json;
using VTSFace;

namespace Elremex.Browser.Services
{
    /// <summary>
    /// 平台服务：人员（指纹模板、人脸特征）、密码验证、权限、截图上传；地址为 BrowserConfig.apiUrl 下的 api/
    /// </summary>
    public class ServiceCenter
    {
        public static ServiceCenter Instance { get; } = new ServiceCenter();

        /// <summary>
        /// 是否已查询过人员
        /// </summary>
        public static bool hasCallGetUserFun { get; private set; }

        /// <summary>
        /// 人员ID -> 人员的指纹模板与人脸特征
        /// </summary>
        public Dictionary<string, SysUserInfoResult> sysUsers { get; private set; }

        private ServiceCenter() { }

        /// <summary>
        /// The path is resolved against apiUrl by Uri rules, so a base without a trailing slash
        /// loses its last segment before api/ is added. The Content-Type header is set for GET
        /// requests too.
        /// </summary>
        private static T call<T>(string path, object body = null)
        {
            using (WebClient client = new WebClient { Encoding = Encoding.UTF8 })
            {
                string url = new Uri(new Uri(BrowserConfig.Instance.apiUrl), "api/" + path).ToString();
                client.Headers[HttpRequestHeader.ContentType] = "application/json;charset=utf-8";
                string text = body == null ? client.DownloadString(url) : client.UploadString(url, JsonConvert.SerializeObject(body));
                return JsonConvert.DeserializeObject<T>(text);
            }
        }

        /// <summary>
        /// 查询人员，人脸特征同时放入 VTSFaceCenter
        /// </summary>
        public void init()
        {
            try
            {
                AjaxData<List<SysUserInfoResult>> users = call<AjaxData<List<SysUserInfoResult>>>("users");
                // Keyed by userName. A duplicate name makes ToDictionary throw, which lands in the
                // catch before the assignment, so sysUsers keeps its previous value (null on the
                // first call).
                sysUsers = users.data.ToDictionary(u => u.userName);
                Dictionary<string, Dictionary<string, float[]>> faces = new Dictionary<string, Dictionary<string, float[]>>();
                foreach (SysUserInfoResult user in users.data.Where(u => u.faceInfoList != null && u.faceInfoList.Count > 0))
                {
                    // Each face entry is uudecoded and then read back as floats, the reverse of
                    // FaceRecognition's encoding; people with no face entries get no key.
                    faces[user.userName] = user.faceInfoList.ToDictionary(f => f.Key, f => toFloats(EncodeAndDecode.uudecode(f.Value)));
                }
                // Replaces the engine's whole face set, so people no longer returned by the
                // platform also drop out of face matching.
                VTSFaceCenter.Instance.FacesData = faces;
                Logger.Info("获取人员：" + sysUsers.Count);
            }
            catch (Exception ex)
            {
                Logger.Error("获取人员失败：" + ex.Message);
            }
            hasCallGetUserFun = true;
        }

        private static float[] toFloats(byte[] data)
        {
            // Bytes past a multiple of four are dropped; for example, 10 bytes give 2 floats taken
            // from the first 8.
            float[] result = new float[data.Length / 4];
            Buffer.BlockCopy(data, 0, result, 0, result.Length * 4);
            return result;
        }

        /// <summary>
        /// 重新获取人员的指纹
        /// </summary>
        public void refreshUserFinger()
        {
            init();
        }

        /// <summary>
        /// 指定人员中密码正确的人员ID（有 opType 的操作权限），没有时返回 null
        /// </summary>
        public string getUserByPwd(List<string> users, string pwd, int opType)
        {
            try
            {
                // The server's data field is returned as is, and any exception gives null.
                return call<AjaxJson>("checkPwd", new { users, pwd, opType }).data;
            }
            catch (Exception ex)
            {
                Logger.Error("密码验证失败：" + ex.Message);
                return null;
            }
        }

        /// <summary>
        /// 指定人员中密码正确的人员ID（不校验权限）；没有指定人员时在全部人员中查找
        /// </summary>
        public string getUserByPwdByCust(List<string> users, string pwd)
        {
            return getUserByPwd(users, pwd, 0);
        }

        /// <summary>
        /// 人员是否有 opType 的操作权限
        /// </summary>
        public bool userHavePri(string user, int opType)
        {
            try
            {
                // user is URL-escaped for the query string, and any exception counts as no
                // permission.
                return call<AjaxJson>("userHavePri?user=" + Uri.EscapeDataString(user) + "&opType=" + opType).success;
            }
            catch (Exception ex)
            {
                Logger.Error("权限查询失败：" + ex.Message);
                return false;
            }
        }

        /// <summary>
        /// 上传截图并保存
        /// </summary>
        public AjaxData<Dictionary<string, string>> upImageListAndSave(MediaScreenshotInfo info)
        {
            try
            {
                return call<AjaxData<Dictionary<string, string>>>("upImageListAndSave", info);
            }
            catch (Exception ex)
            {
                Logger.Error("截图上传失败：" + ex.Message);
                // Failures come back as a result object rather than null, with the exception
                // message in msg.
                return new AjaxData<Dictionary<string, string>> { success = false, msg = ex.Message };
            }
        }
    }
}
