// Stand-in for UnityEngine.UI's Text (holds its text; draws nothing); the real engine is not available here.
namespace UnityEngine.UI
{
	public class Text : Graphic
	{
		public virtual string text { get; set; } = "";
	}
}
