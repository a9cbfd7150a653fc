// Part of the stand-in for the Unity engine: the video player. No video is decoded: a clip that
// can be read is prepared at the next frame and, once played, reaches its end at the frame after.
using System;
using System.IO;

namespace UnityEngine.Video
{
	public sealed class VideoPlayer : Behaviour
	{
		public delegate void EventHandler(VideoPlayer source);
		public delegate void ErrorEventHandler(VideoPlayer source, string message);

		public event EventHandler prepareCompleted;
		public event EventHandler loopPointReached;
		public event ErrorEventHandler errorReceived;

		public string url { get; set; }
		public bool isPrepared { get; private set; }
		public bool isPlaying { get; private set; }

		public void Prepare()
		{
			Engine.NextFrame(() =>
			{
				string error = Readable(url);
				if (error != null)
					errorReceived?.Invoke(this, error);
				else
				{
					isPrepared = true;
					prepareCompleted?.Invoke(this);
				}
			});
		}

		public void Play()
		{
			if (!isPrepared)
			{
				Prepare();
				Engine.NextFrame(() => { if (isPrepared) Play(); });
				return;
			}
			isPlaying = true;
			Engine.NextFrame(() =>
			{
				if (!isPlaying)
					return;
				isPlaying = false;
				loopPointReached?.Invoke(this);
			});
		}

		public void Stop() => isPlaying = false;
		public void Pause() => isPlaying = false;

		static string Readable(string url)
		{
			if (string.IsNullOrEmpty(url))
				return "No video url";
			if (Uri.TryCreate(url, UriKind.Absolute, out Uri uri) && !uri.IsFile)
				return null;
			string path = uri != null && uri.IsFile ? uri.LocalPath : url;
			return File.Exists(path) ? null : "Can't read file " + path;
		}
	}
}
