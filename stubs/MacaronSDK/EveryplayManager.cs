// Stands in for MacaronSDK's EveryplayManager (gameplay video recording and sharing through Everyplay).
// Recording is a flag that Start/StopRecording really toggle; opening and uploading are recorded in Calls.
using System.Collections.Generic;

namespace MacaronSDK
{
	public class EveryplayManager
	{
		public static readonly EveryplayManager Instance = new EveryplayManager();
		public static List<string> Calls = new List<string>();

		private bool _isRecording;

		public bool IsRecording()
		{
			return _isRecording;
		}

		public void StartRecording()
		{
			Calls.Add("StartRecording");
			_isRecording = true;
		}

		public void StopRecording()
		{
			Calls.Add("StopRecording");
			_isRecording = false;
		}

		public void OpenEveryPlay()
		{
			Calls.Add("OpenEveryPlay");
		}

		public void UploadEveryplay(string key, int value)
		{
			Calls.Add($"UploadEveryplay({key}, {value})");
		}
	}
}
