// Stand-in for UnityEngine's TextAsset (a text file asset; the host sets its text); the real engine is not available here.
namespace UnityEngine
{
	public class TextAsset : Object
	{
		public string text { get; set; } = "";
	}
}
