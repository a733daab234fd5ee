/*
 * Raises the virtual Reset button on click; the same frame's LateUpdate lowers it, so it reads as
 * a short press.
 */
using UnityEngine;

public class ResetCarCommand : ButtonCommand {

	public override void Execute ()
	{
		base.Execute ();
		VirtualInput.SetButton(VirtualInput.Button.Reset, true);
	}
	
	void LateUpdate() {
		VirtualInput.SetButton(VirtualInput.Button.Reset, false);
	}
	
}
