/*
 * Downloads a URL to a file on a BackgroundWorker and passes the worker's progress and completion
 * events on to its own subscribers. A static helper separately fetches a URL's body as text. The
 * constructor stores the URL and path and wires up the worker, DownFile starts it, and Down_DoWork
 * streams the response to disk while reporting percentages. The two private handlers re-raise each
 * worker event with this object as sender. Subscribers learn success or failure from the
 * completion event's Result, which is 0 or -1.
 */
using System;
using System.ComponentModel;
using System.IO;
using System.Text;

namespace ValvaNia.Utils
{
	/// <summary>
	///下载文档类
	/// </summary>
	public class HttpWebDownFile
	{
		/// <summary>
		/// 进度事件
		/// </summary>
		public event ProgressChangedEventHandler ProgressChanged;

		/// <summary>
		/// 完成事件
		/// </summary>
		public event RunWorkerCompletedEventHandler RunWorkerCompleted;

		/// <summary>
		/// 下载URL
		/// </summary>
		private string _downUrl;

		/// <summary>
		/// 下载保存路径
		/// </summary>
		private string _filePath;
		private BackgroundWorker _worker;

		public HttpWebDownFile(string url, string filePath)
		{
			_downUrl = url;
			_filePath = filePath;
			//初始化插件
			_worker = new BackgroundWorker();
			//允许提供进度通知
			_worker.WorkerReportsProgress = true;
			//下载
			_worker.DoWork += Down_DoWork;
			//进度
			_worker.ProgressChanged += Down_ProgressChanged;
			//完成
			_worker.RunWorkerCompleted += Down_RunWorkerCompleted;
		}


		/// <summary>
		/// 下载文件
		/// </summary>
		public void DownFile()
		{
			// A second call while a download is still running is ignored, because RunWorkerAsync
			// would throw on a busy worker.
			if (!_worker.IsBusy)
			{
				// 执行下载任务
				_worker.RunWorkerAsync();
			}
		}

		private void Down_DoWork(object sender, DoWorkEventArgs e)
		{
			try
			{
				System.Net.HttpWebRequest request = (System.Net.HttpWebRequest)System.Net.WebRequest.Create(_downUrl);
				request.Method = "GET";
				
				// 添加超时设置
				request.Timeout = 30000; // 30秒超时
				
				using (var response = (System.Net.HttpWebResponse)request.GetResponse())
				{
					// ContentLength is -1 when the server sends no length, and then no progress is
					// reported for the whole download.
					long totalBytes = response.ContentLength;
					byte[] buffer = new byte[8192];
					long totalRead = 0;

					using (var responseStream = response.GetResponseStream())
					using (var fileStream = new FileStream(_filePath, FileMode.Create, FileAccess.Write))
					{
						int len;
						while ((len = responseStream.Read(buffer, 0, buffer.Length)) > 0)
						{
							fileStream.Write(buffer, 0, len);
							totalRead += len;

							if (totalBytes > 0)
							{
								// Multiplying in long before dividing avoids int overflow on large
								// files and truncates toward zero. For example, 4096 of 10000
								// bytes gives 409600 / 10000 = 40.
								int progress = (int)((totalRead * 100) / totalBytes);
								_worker.ReportProgress(progress);
							}
						}
					}
				}

				e.Result = 0;
			}
			catch (Exception ex)
			{
				MtUpdateSystemLog.WriteLog($"文件下载失败: {ex.Message}");
				// Subscribers test for this -1 to detect failure, since the exception itself is
				// only logged and not passed on through e.Error.
				e.Result = -1;
				e.Cancel = false;
			}
		}
		/// <summary>
		/// 进度变化
		/// </summary>
		/// <param name="sender"></param>
		/// <param name="e"></param>
		private void Down_ProgressChanged(object sender, ProgressChangedEventArgs e)
		{
			// Subscribers see this downloader as sender instead of the internal BackgroundWorker.
			ProgressChanged?.Invoke(this, e);
		}

		private void Down_RunWorkerCompleted(object sender, RunWorkerCompletedEventArgs e)
		{
			RunWorkerCompleted?.Invoke(this, e);
		}

		/// <summary>
		/// 开始下载
		/// </summary>
		/// <param name="url">远程文件URL</param>
		public static string HttpDownFile(string url)
		{
			try
			{
				System.Net.HttpWebRequest request = (System.Net.HttpWebRequest)System.Net.WebRequest.Create(url);
				request.Method = "GET";
				request.Timeout = 10000; // 10秒超时

				using (var response = (System.Net.HttpWebResponse)request.GetResponse())
				using (var responseStream = response.GetResponseStream())
				using (var reader = new StreamReader(responseStream, Encoding.UTF8))
				{
					// Any failure, including an error status that makes GetResponse throw, yields
					// an empty string, and callers treat that as no data.
					string result = reader.ReadToEnd();
					return result;
				}
			}
			catch
			{
				// 静默处理所有异常，不影响主程序
				return string.Empty;
			}
		}
	}
}
