/*
 * Button command that hides its assigned overlay panel when clicked.
 */
using UnityEngine;

public class CloseOverlayCommand : ButtonCommand {

	public MenuPanel overlay;
	
	public override void Execute() {
		overlay.Hide();
	}
	
}
