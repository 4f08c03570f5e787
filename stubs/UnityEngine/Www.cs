// Stand-in for the Unity engine: WWW, a download that a coroutine can wait on (file:// read, http(s):// requested in the background).
using System;
using System.IO;
using System.Net.Http;
using System.Text;
using System.Threading.Tasks;

namespace UnityEngine
{
	public sealed class WWW : YieldInstruction, IDisposable
	{
		static readonly HttpClient client = new HttpClient();
		readonly Task<(byte[] data, string error)> request;

		public WWW(string url)
		{
			this.url = url;
			request = url.StartsWith("file://", StringComparison.OrdinalIgnoreCase) ? Task.FromResult(ReadFile(url.Substring(7))) : Fetch(url);
		}

		static (byte[], string) ReadFile(string path)
		{
			try
			{
				return (File.ReadAllBytes(Uri.UnescapeDataString(path)), null);
			}
			catch (Exception ex)
			{
				return (new byte[0], ex.Message);
			}
		}

		static async Task<(byte[], string)> Fetch(string url)
		{
			try
			{
				using (HttpResponseMessage response = await client.GetAsync(url).ConfigureAwait(false))
				{
					byte[] body = await response.Content.ReadAsByteArrayAsync().ConfigureAwait(false);
					return (body, response.IsSuccessStatusCode ? null : (int)response.StatusCode + " " + response.ReasonPhrase);
				}
			}
			catch (Exception ex)
			{
				return (new byte[0], ex.Message);
			}
		}

		public string url { get; }
		public bool isDone { get { return request.IsCompleted; } }
		public byte[] bytes { get { return isDone ? request.Result.data : new byte[0]; } }
		public string error { get { return isDone ? request.Result.error : null; } }
		public string text { get { return Encoding.UTF8.GetString(bytes); } }

		// A new texture from the bytes; a blank 2x2 one when they are not an image.
		public Texture2D texture
		{
			get
			{
				var tex = new Texture2D(2, 2);
				tex.LoadImage(bytes);
				return tex;
			}
		}

		public void Dispose() { }

		// A coroutine waiting on a download gives it up to a frame of real time, so the host's frames keep
		// pace with a server.
		internal override bool KeepWaiting() { return !request.Wait(17); }
	}
}
