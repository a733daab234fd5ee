/*
 * Button command that shows the settings UI as an overlay on click.
 */
using UnityEngine;

public class OpenSettingsCommand : ButtonCommand {

	public override void Execute ()
	{
		GameRoot.UI.ShowOverlay(GameRoot.UI.settingsUI);
	}
}
