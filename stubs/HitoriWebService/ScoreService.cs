// The plain stand-in for the game's online score service, which is gone. It runs on this machine
// only: it keeps the submitted results in memory, lists them by period and level, and serves the
// PAD file that the About window's update check reads.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net;
using System.Runtime.Serialization.Formatters.Binary;
using System.Security.Cryptography;
using System.ServiceModel;
using System.Text;
using System.Threading;
using Hitori;
using Hitori.HitoriWebServiceProxy;

namespace HitoriWebService
{
	[ServiceBehavior(InstanceContextMode = InstanceContextMode.Single, ConcurrencyMode = ConcurrencyMode.Multiple)]
	public class ScoreService : HitoriWebServiceSoap
	{
		// The password and salt the game encrypts an upload with.
		private const string PASSWORD = "PASSWORD_PLACEHOLDER";
		private const string SALT = "SALT_PLACEHOLDER";

		private readonly List<TransferingResultData> _results = new List<TransferingResultData>();

		public SubmitResponse Submit(SubmitRequest request)
		{
			Hitori.Common.TransferingResultData data;
			using (var stream = new MemoryStream(Decrypt(request.Body.resultData)))
			{
				data = (Hitori.Common.TransferingResultData)new BinaryFormatter().Deserialize(stream);
			}

			lock (_results)
			{
				_results.Add(new TransferingResultData
				{
					PlayerName = data.PlayerName,
					PlayerCountry = data.PlayerCountry,
					GameLevel = data.GameLevel,
					GameTime = data.GameTime,
					Date = DateTime.Now
				});
			}
			return new SubmitResponse(new SubmitResponseBody());
		}

		/// <summary>
		/// The results of one level submitted in the current day (0), week (1) or month (2), fastest first.
		/// </summary>
		public GetResultsResponse GetResults(GetResultsRequest request)
		{
			DateTime today = DateTime.Today;
			DateTime from = today;
			if (request.Body.period == 1)
			{
				from = today.AddDays(-(int)today.DayOfWeek);
			}
			else if (request.Body.period == 2)
			{
				from = new DateTime(today.Year, today.Month, 1);
			}

			TransferingResultData[] found;
			lock (_results)
			{
				found = _results.Where(r => r.GameLevel == request.Body.level && r.Date >= from)
					.OrderBy(r => r.GameTime).ToArray();
			}
			return new GetResultsResponse(new GetResultsResponseBody(found));
		}

		private static byte[] Decrypt(byte[] data)
		{
			using (var derived = new Rfc2898DeriveBytes(PASSWORD, Encoding.UTF8.GetBytes(SALT)))
			using (Aes aes = Aes.Create())
			{
				aes.Key = derived.GetBytes(32);
				aes.IV = derived.GetBytes(16);
				using (ICryptoTransform decryptor = aes.CreateDecryptor())
				{
					return decryptor.TransformFinalBlock(data, 0, data.Length);
				}
			}
		}

		/// <summary>
		/// Hosts a new service at the address over BasicHttpBinding, as the game's client calls it.
		/// </summary>
		public static ServiceHost Open(string address)
		{
			var host = new ServiceHost(new ScoreService());
			host.AddServiceEndpoint(typeof(HitoriWebServiceSoap), new BasicHttpBinding(), address);
			host.Open();
			return host;
		}

		/// <summary>
		/// Serves the file at the URL's path until the process ends.
		/// </summary>
		public static void ServeFile(string url, string file)
		{
			var uri = new Uri(url);
			var listener = new HttpListener();
			// The host is a wildcard, as the service host's own listener on the same port has it.
			listener.Prefixes.Add(uri.Scheme + "://*:" + uri.Port + uri.AbsolutePath.Substring(0, uri.AbsolutePath.LastIndexOf('/') + 1));
			listener.Start();
			new Thread(() =>
			{
				while (true)
				{
					HttpListenerContext context = listener.GetContext();
					byte[] body = context.Request.Url.AbsolutePath == uri.AbsolutePath ? File.ReadAllBytes(file) : null;
					context.Response.StatusCode = body != null ? 200 : 404;
					if (body != null)
					{
						context.Response.ContentType = "text/xml";
						context.Response.OutputStream.Write(body, 0, body.Length);
					}
					context.Response.Close();
				}
			}) { IsBackground = true }.Start();
		}

		public static void Main()
		{
			Open(Constants.WEB_SERVICE_ADDRESS);
			ServeFile(Constants.PAD_URL, Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "hitori_pad.xml"));
			Console.WriteLine("Score service at {0}, PAD file at {1}", Constants.WEB_SERVICE_ADDRESS, Constants.PAD_URL);
			Thread.Sleep(Timeout.Infinite);
		}
	}
}
