/// <summary>
/// Keeps one pressed flag per Button, indexed by the enum's number, so the array needs one slot per
/// enum value; a flag stays as set until SetButton changes it.
/// </summary>
public static class VirtualInput {

	public enum Button {
		Reset
	}

	private static bool[] buttons = new bool[1];

	public static void SetButton(Button button, bool pressed) {
		buttons[(int)button] = pressed;
	}

	public static bool GetButton(Button button) {
		return buttons[(int)button];
	}
}
