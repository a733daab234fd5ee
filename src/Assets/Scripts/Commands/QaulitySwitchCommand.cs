/*
 * Button that cycles through the quality levels. On enable it applies startingQualityIndex, each
 * click moves to the next level, and the button's child Text shows the current level's name.
 */
using UnityEngine;
using UnityEngine.UI;

public class QaulitySwitchCommand : ButtonCommand {

	public int startingQualityIndex = 1;
	
	int currentQualityIndex;
	
	public override void Activate() {
		QualitySettings.SetQualityLevel(startingQualityIndex, true);
		currentQualityIndex = startingQualityIndex;
		UpdateLabel();
	}
	
	public override void Execute ()
	{
		base.Execute ();
		currentQualityIndex++;
		// Wraps past the last level back to 0; with three levels, index 2 becomes 3 and then 0.
		currentQualityIndex = currentQualityIndex >= QualitySettings.names.Length ? 0 : currentQualityIndex;
		QualitySettings.SetQualityLevel(currentQualityIndex, true);
		UpdateLabel();
	}
	
	void UpdateLabel() {
		this.button.GetComponentInChildren<Text>().text = QualitySettings.names[currentQualityIndex];
	}
}
