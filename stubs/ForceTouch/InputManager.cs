// Stands in for the iOS force-touch plugin's InputManager (native touches with pressure).
// There is no touch screen here: instance stays null unless a test sets one.
using System.Collections.Generic;

public class InputManager
{
	public static InputManager instance;

	public List<NativeTouch> touches = new List<NativeTouch>();
}
