// Stands in for the iOS force-touch plugin's NativeTouch (one touch and its pressure).
public class NativeTouch
{
	public float force;
}
