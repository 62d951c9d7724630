// Stands in for the Unity engine's WWW: no network. An http(s) URL is read from the folder that
// Player.WebRoot names (https://host/path from WebRoot/host/path), a file URL directly. The download
// is done one frame after it starts.
using System;
using System.IO;
using System.Text;
using StbImageSharp;

namespace UnityEngine
{
	public class WWW
	{
		readonly byte[] bytes;
		readonly int doneFrame;

		public WWW(string url)
		{
			string path;
			if (url.StartsWith("file://")) path = url.Substring(7);
			else
			{
				Uri uri = new Uri(url);
				path = Path.Combine(Player.WebRoot, uri.Host, uri.AbsolutePath.TrimStart('/'));
			}
			bytes = File.Exists(path) ? File.ReadAllBytes(path) : new byte[0];
			doneFrame = Time.frameCount + 1;
		}

		public bool isDone { get { return Time.frameCount >= doneFrame; } }
		public float progress { get { return isDone ? 1f : 0f; } }
		public int bytesDownloaded { get { return isDone ? bytes.Length : 0; } }
		public string text { get { return isDone ? Encoding.UTF8.GetString(bytes) : string.Empty; } }

		public Texture2D texture
		{
			get
			{
				if (!isDone || bytes.Length == 0) return null;
				Texture2D tex = new Texture2D(2, 2, TextureFormat.ARGB32, false);
				LoadImageIntoTexture(tex);
				return tex;
			}
		}

		public void LoadImageIntoTexture(Texture2D tex)
		{
			try
			{
				ImageResult image = ImageResult.FromMemory(bytes, ColorComponents.RedGreenBlueAlpha);
				tex.width = image.Width;
				tex.height = image.Height;
				tex.pixels = image.Data;
			}
			catch (Exception)
			{
				Debug.LogError("WWW: not an image");
			}
		}
	}
}
