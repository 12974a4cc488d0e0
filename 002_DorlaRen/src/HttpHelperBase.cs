/*
 * Provides the shared GET and JSON POST plumbing for web API clients. Each call prefixes
 * WebApiIpAddress to a relative url, opens a new HttpClient and lets the subclass add credentials
 * through AddToken. It then blocks for the reply and deserializes the body with
 * JsonHelper.FromJSON. Every failure path (exception, non-OK status, missing content, unparsable
 * body) is logged and yields default(T) instead of throwing.
 */
using DormeTia;
using Newtonsoft.Json;
using System;
using System.Net;
using System.Net.Http;
using System.Net.Http.Headers;
using System.Text;

namespace DorlaRen
{
    public abstract class HttpHelperBase
    {
        /// <summary>
        /// When true, the request URL, posted JSON and raw response bodies are also logged; errors
        /// are logged regardless.
        /// </summary>
        public bool IsWriteLog { get; set; } = false;
        /// <summary>
        /// Must be set before any request, since it is concatenated in front of each url.
        /// </summary>
        public string WebApiIpAddress { get; set; }

        /// <summary>
        /// Blocks on Result, so a transport failure surfaces as an exception and lands in the catch
        /// below.
        /// </summary>
        protected T HttpGetBase<T>(string url)
        {
            string requestUrl = WebApiIpAddress + url;
            if (IsWriteLog) LogHelper.writeProgramLog(LogHelper.LogTypeEnum.Other, "HttpGetBase", requestUrl);
            try
            {
                using (var client = new HttpClient())
                {
                    // Runs inside the try, so an exception from the subclass's login is logged and
                    // also returns default.
                    this.AddToken(client, url);
                    var response = client.GetAsync(requestUrl).Result;
                    if (response == null)
                    {
                        LogHelper.writeProgramLog(LogHelper.LogTypeEnum.Error, "HttpGetBase", requestUrl + "\r\n请求失败！response");
                        return default;
                    }
                    // A non-OK status is logged without reading the body, then falls through to
                    // the default return after the else.
                    if (response.StatusCode != HttpStatusCode.OK)
                    {
                        if (response.RequestMessage == null)
                        {
                            LogHelper.writeProgramLog(LogHelper.LogTypeEnum.Error, "HttpGetBase", requestUrl + "\r\n" + response.StatusCode.ToString() + "请求失败！RequestMessage");
                            return default;
                        }
                        LogHelper.writeProgramLog(LogHelper.LogTypeEnum.Error, "HttpGetBase", requestUrl + "\r\n" + response.StatusCode.ToString() + response.RequestMessage.ToString());
                    }
                    else
                    {
                        if (response.Content == null)
                        {
                            LogHelper.writeProgramLog(LogHelper.LogTypeEnum.Error, "HttpGetBase", requestUrl + "\r\n" + response.StatusCode.ToString() + "请求失败！Content");
                            return default;
                        }
                        var result = response.Content.ReadAsStringAsync().Result;
                        if (IsWriteLog)
                            LogHelper.writeProgramLog(LogHelper.LogTypeEnum.Other, "HttpGetBase Result", result);
                        // If deserialization yields null, the error log entry repeats the raw
                        // body.
                        var value = JsonHelper.FromJSON<T>(result);
                        if (value == null)
                        {
                            LogHelper.writeProgramLog(LogHelper.LogTypeEnum.Error, "HttpGetBase", requestUrl + "\r\n请求失败！Result" + response.StatusCode.ToString() + response.Content.ReadAsStringAsync().Result);
                            return default;
                        }
                        return value;
                    }
                    return default;
                }
            }
            catch (Exception ex)
            {
                LogHelper.writeProgramLog(LogHelper.LogTypeEnum.Error, "HttpGetBase", requestUrl + "\r\n" + ex.Message);
                return default;
            }
        }
        /// <summary>
        /// Serializes param with Json.NET as UTF-8 and posts it as application/json; a null param
        /// is sent as the text null.
        /// </summary>
        protected T HttpPostBase<T>(string url, object param)
        {
            string requestUrl = WebApiIpAddress + url;
            if (IsWriteLog) LogHelper.writeProgramLog(LogHelper.LogTypeEnum.Other, "HttpPostBase", requestUrl);
            try
            {
                using (var client = new HttpClient())
                {
                    this.AddToken(client, url);
                   
                    string sendString = Newtonsoft.Json.JsonConvert.SerializeObject(param);
                    byte[] buffer = Encoding.UTF8.GetBytes(sendString);
                    var content = new ByteArrayContent(buffer);
                    content.Headers.ContentType = new MediaTypeHeaderValue("application/json");

                    if (IsWriteLog) LogHelper.writeProgramLog(LogHelper.LogTypeEnum.Other, "HttpPostBase Param", sendString);
                    var response = client.PostAsync(requestUrl, content).Result;
                    if (response.StatusCode != HttpStatusCode.OK)
                    {
                        LogHelper.writeProgramLog(LogHelper.LogTypeEnum.Error, "HttpPostBase", requestUrl + "\r\n" + response.StatusCode.ToString() + response.RequestMessage.ToString());
                    }
                    else
                    {
                        var result = response.Content.ReadAsStringAsync().Result;
                        if (IsWriteLog) LogHelper.writeProgramLog(LogHelper.LogTypeEnum.Other, "HttpPostBase Result", result);
                        // Any OK reply is returned as parsed, without the extra null-result log
                        // entry that HttpGetBase writes.
                        return JsonHelper.FromJSON<T>(result);
                    }
                    return default;
                }
            }
            catch (Exception ex)
            {
                LogHelper.writeProgramLog(LogHelper.LogTypeEnum.Error, "HttpPostBase", requestUrl + "\r\n" + ex.Message);
                return default;
            }
        }
        /// <summary>
        /// Implemented by subclasses to attach credentials to the fresh client; it receives the
        /// relative url, before the base address is prefixed.
        /// </summary>
        protected abstract void AddToken(HttpClient client, string url);
    }

}
