// Part of the stand-in for the Unity engine: nothing is drawn, so a screenshot has nothing to hold;
// the request is logged.
namespace UnityEngine
{
	public static class ScreenCapture
	{
		public static void CaptureScreenshot(string filename)
		{
			Debug.Log("ScreenCapture: nothing is drawn in the stand-in, no screenshot written to " + filename);
		}
	}
}
