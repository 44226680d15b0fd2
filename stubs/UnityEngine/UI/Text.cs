// Stand-in for UnityEngine.UI.Text: records the text it shows.
namespace UnityEngine.UI
{
	public class Text : Graphic
	{
		string _text = "";

		public virtual string text { get { return _text; } set { _text = value; } }
	}
}
