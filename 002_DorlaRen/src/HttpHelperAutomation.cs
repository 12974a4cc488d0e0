/*
 * Talks to an automation web server whose address and login come from an AutomationServerConfig,
 * and supplies the login that HttpHelperBase leaves abstract. AddToken posts the configured
 * credentials to the login endpoint and puts the returned ticket into an Authorization header on
 * each fresh client, so every request does its own login. HttpGet and HttpPost wrap the base
 * helpers and reduce every outcome to a response whose Code is 200 or -1. The two upload methods
 * build their own multipart requests: one sends several files in one post, the other splits one
 * file into 10485760-byte shards posted in sequence.
 */
using EvlaLio.Dtos.SystemDocking.AutoMationDocking;
using Ent.ElectrodeAutoSql;
using GalnoZo;
using GalnoZo.Config;
using DormeTia;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using System;
using System.Collections.Generic;
using System.Net;
using System.Net.Http;
using System.Net.Http.Headers;
using System.Text;

namespace DorlaRen
{
    public class HttpHelperAutomation : HttpHelperBase
    {
        /// <summary>
        /// Supplies the login name and password read by GetLoginTokenNew; assigned once in the
        /// constructor.
        /// </summary>
        AutomationServerConfig _server;
        /// <summary>
        /// Ticket from the most recent login, overwritten on every AddToken call.
        /// </summary>
        string _token = "";

        public HttpHelperAutomation(AutomationServerConfig server)
        {
            _server = server;
            WebApiIpAddress = string.Format("http://{0}:{1}", server.ServerIpAddress, server.ServerPort);
        }

        /// <summary>
        /// Reduces the base helper's result to a response whose Code is 200 or -1. A null result
        /// covers transport errors, a non-OK status and an unreadable body, and becomes a new
        /// response with a fixed message. Any other non-200 Code is logged and rewritten to -1,
        /// while Msg and Data are kept.
        /// </summary>
        public BaseResponseDto<T> HttpGet<T>(string url)
        {
            var Value = HttpGetBase<BaseResponseDto<T>>(url);
            if (Value == null)
            {
                Value = new BaseResponseDto<T>() { Code = -1, Msg = "请求失败,请查看日志！" };
                LogHelper.writeProgramLog(LogHelper.LogTypeEnum.Error, "HttpGet", url + "\r\n" + Value.Code.ToString() + Value.Msg);
                return Value;
            }
            // Example: a server Code of 401 is logged together with its Msg and then replaced by
            // -1, so callers only need to test for -1.
            if (Value.Code != 200)
            {
                LogHelper.writeProgramLog(LogHelper.LogTypeEnum.Error, "HttpGet", url + "\r\n" + Value.Code.ToString() + Value.Msg);
                Value.Code = -1;
            }
            return Value;
        }

        /// <summary>
        /// Applies the same normalisation as HttpGet to a JSON post of param, and logs failures
        /// under the HttpPost tag.
        /// </summary>
        public BaseResponseDto<T> HttpPost<T>(string url,object param)
        {
            var Value = HttpPostBase<BaseResponseDto<T>>(url, param);
            if (Value == null)
            {
                Value = new BaseResponseDto<T>() { Code = -1, Msg = "请求失败,请查看日志！" };
                LogHelper.writeProgramLog(LogHelper.LogTypeEnum.Error, "HttpPost", url + "\r\n" + Value.Code.ToString() + Value.Msg);
                return Value;
            }
            if (Value.Code != 200)
            {
                LogHelper.writeProgramLog(LogHelper.LogTypeEnum.Error, "HttpPost", url + "\r\n" + Value.Code.ToString() + Value.Msg);
                Value.Code = -1;
            }
            return Value;
        }

        /// <summary>
        /// Runs a full login on every call. If login throws, the exception reaches the caller's try
        /// block, or the caller itself where there is none.
        /// </summary>
        protected override void AddToken(HttpClient client, string url)
        {
            _token = GetLoginTokenNew();
            client.DefaultRequestHeaders.Add("Authorization", "Ba " + _token);
            client.DefaultRequestHeaders.Add("ReqDeviceType", "JvMas");
        }
        private bool JudgeTokenIsOverDueNew()//有效返回false
        {
            string url = WebApiIpAddress + "/api/config/GetServerDate";
            using (var client = new System.Net.Http.HttpClient())
            {
                client.DefaultRequestHeaders.Add("Authorization", "Ba " + _token);
                var response = client.GetAsync(url).Result;
                var Value = JsonHelper.FromJSON<BaseResponseDto<object>>(response.Content.ReadAsStringAsync().Result);
                switch (Value.Code)
                {
                    case 401://Token验证失败
                        return true;
                    case 200://Token依然有效
                        return false;
                    default:
                        return false;
                }
            }
        }
        /// <summary>
        /// Posts the configured credentials as JSON to /api/auth/login and returns the reply's
        /// Data.ticket value. If the reply lacks Data or ticket, the indexing throws, and the
        /// exception is rethrown with the raw reply text appended so the server's answer shows in
        /// the message.
        /// </summary>
        private string GetLoginTokenNew()
        {
            var dto = new MesDateDTO();
            dto.UserName = _server.LoginName;
            dto.PassWord = _server.Password;
            dto.Language = 1;
            HttpContent content = new StringContent(JsonConvert.SerializeObject(dto), Encoding.UTF8, "application/json");
            string url = WebApiIpAddress + "/api/auth/login";
            using (var client = new System.Net.Http.HttpClient())
            {
                var response = client.PostAsync(url, content).Result;
                var result = response.Content.ReadAsStringAsync().Result;
                try
                {
                    JToken dt = (JsonConvert.DeserializeObject<JObject>(result))["Data"]["ticket"];
                    return dt.ToString();
                }
                catch (Exception ex)
                {
                    throw new System.Exception("未获取到token信息" + result, ex);
                }

            }
        }

        /// <summary>
        ///   文件上传
        /// </summary>
        /// <param name="url"></param>
        /// <param name="filePaths">文件地址</param>
        /// <returns></returns>
        public RunResult UploadMultipleFiles(string url, List<UploadFileDataDTO> filePaths)
        {
            string requestUrl = WebApiIpAddress + url;
            using (var client = new HttpClient())
            {
                using (var form = new MultipartFormDataContent())
                {
                    // The token is fetched outside the try below, so a login failure propagates as
                    // an exception instead of becoming a -1 RunResult.
                    this.AddToken(client, url);
                    foreach (UploadFileDataDTO file in filePaths)
                    {
                        byte[] fileBytes;
                        // Each item's bytes come from its in-memory Bytes when LocalFilePath is
                        // null or empty; otherwise the whole file is read from disk.
                        if (string.IsNullOrEmpty(file.LocalFilePath))
                            fileBytes = file.Bytes;
                        else
                            fileBytes = System.IO.File.ReadAllBytes(file.LocalFilePath);
                        var content = new ByteArrayContent(fileBytes);
                        content.Headers.ContentType = MediaTypeHeaderValue.Parse("application/octet-stream");
                        // The name is sent as Base64 of its UTF-8 bytes so non-ASCII names become
                        // an ASCII header value. RelatedID and FileInformationType travel as
                        // per-part headers.
                        content.Headers.Add("FileName", Convert.ToBase64String(Encoding.UTF8.GetBytes(file.FileName)));
                        content.Headers.Add("RelatedID", file.RelatedID);
                        content.Headers.Add("FileInformationType", file.FileInformationType);
                        // Every part uses the same form field name, File.
                        form.Add(content, "File", file.FileName);
                    }
                    client.DefaultRequestHeaders.Add("X-Requested-With", "XMLHttpRequest");
                    HttpResponseMessage response;
                    try
                    {
                        // A transport error becomes a -1 RunResult carrying the exception message.
                        // A status other than 200 is logged and also returns -1.
                        response = client.PostAsync(requestUrl, form).Result;
                    }
                    catch (Exception ex)
                    {
                        return new RunResult(-1, ex.Message);
                    }
                    if (response.StatusCode != HttpStatusCode.OK)
                    {
                        LogHelper.writeProgramLog(LogHelper.LogTypeEnum.Error, "HttpPostBase", requestUrl + "\r\n" + response.StatusCode.ToString() + response.RequestMessage.ToString());
                        return new RunResult(-1,response.StatusCode.ToString() + "上传失败!" + response.RequestMessage.ToString());
                    }
                    var result = response.Content.ReadAsStringAsync().Result;
                    // The body is parsed as a BaseResponseDto wrapping a RunResult, and its Data
                    // is returned only when Code is 200.
                    var value = JsonHelper.FromJSON<BaseResponseDto<RunResult>>(result);
                    if (value == null)
                        return new RunResult(-1,"请求失败!");
                    if (value.Code != 200)
                        return new RunResult(-1,value.Msg);
                    return value.Data;
                }
            }
        }
        /// <summary>
        ///   文件上传
        /// </summary>
        /// <param name="url"></param>
        /// <param name="filePath">文件地址</param>
        /// <returns></returns>
        public RunResult UploadFile(string url, UploadFileDataDTO filePath)
        {
            string requestUrl = WebApiIpAddress + url;
            // One 10485760-byte (10 MiB) buffer is reused for every shard. Reuse works because
            // each post completes via Result before the next Read refills the buffer.
            var readBytes = new byte[10485760];
            var result = new RunResult();
            // The source is a MemoryStream over Bytes when LocalFilePath is null or empty;
            // otherwise it is the file opened read-only.
            using (var fileStream = string.IsNullOrEmpty(filePath.LocalFilePath) ? (System.IO.Stream)new System.IO.MemoryStream(filePath.Bytes) : new System.IO.FileStream(filePath.LocalFilePath, System.IO.FileMode.Open, System.IO.FileAccess.Read))
            {
                var length = fileStream.Length;
                // The shard count rounds up. A 25000000-byte file gives 25000000 / 10485760 ≈
                // 2.38, so total is 3, with shards of 10485760, 10485760 and 4028480 bytes. An
                // empty source gives 0 shards, and the default RunResult is returned.
                var total = (int)Math.Ceiling(length / 10485760.0);
                for (var i = 0; i < total; i++)
                {
                    var currentSize = fileStream.Read(readBytes, 0, 10485760);

                    // Stops early if the stream ends before the computed count is reached.
                    if (currentSize == 0)
                    {
                        break;
                    }
                    using (var client = new HttpClient())
                    {
                        using (var form = new MultipartFormDataContent())
                        {
                            // Each shard gets a new client and therefore a new login.
                            this.AddToken(client, url);
                            var content = new ByteArrayContent(readBytes, 0, currentSize);
                            form.Add(content, "data", "shard.dat");
                            // index counts from 0 and total is the same in every shard, letting
                            // the server place and count the pieces. The name, RelatedID and
                            // FileInformationType repeat in every shard.
                            form.Add(new StringContent(i.ToString()), "index");
                            form.Add(new StringContent(total.ToString()), "total");
                            form.Add(new StringContent(Convert.ToBase64String(Encoding.UTF8.GetBytes(filePath.FileName))), "FileName");
                            form.Add(new StringContent(filePath.RelatedID), "RelatedID");
                            form.Add(new StringContent(filePath.FileInformationType), "FileInformationType");
                            var response = client.PostAsync(requestUrl, form).Result;
                            
                            if (response.StatusCode != HttpStatusCode.OK)
                            {
                                LogHelper.writeProgramLog(LogHelper.LogTypeEnum.Error, "HttpPostBase", requestUrl + "\r\n" + response.StatusCode.ToString() + response.RequestMessage.ToString());
                                return new RunResult(-1,response.StatusCode.ToString() + "上传失败!" + response.RequestMessage.ToString());
                            }
                            var responseText = response.Content.ReadAsStringAsync().Result;
                            var value = JsonHelper.FromJSON<BaseResponseDto<RunResult>>(responseText);
                            if (value == null)
                                return new RunResult(-1,"请求失败!");
                            if (value.Code != 200)
                                return new RunResult(-1,value.Msg);
                            // A shard answered with a negative Result ends the upload with that
                            // result. Otherwise the Data of the last shard is what the method
                            // returns.
                            if (value.Data != null && value.Data.Result < 0)
                                return value.Data;
                            result = value.Data;
                        }
                    }
                }
            }
            return result;
        }
    }
}
