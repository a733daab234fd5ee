/*
 * Button that switches the scene's directional light between hard shadows and none, and keeps the
 * button label at ON or OFF to match.
 */
using UnityEngine;
using System;
using UnityEngine.UI;

public class ShadowsSwitchCommand : ButtonCommand {

	Light sunRef;
	
	Light sun {
		get {
			// The light is searched for once, on first use, as the first directional Light found;
			// later calls reuse that cached reference.
			if(sunRef == null) {
				sunRef = Array.Find(GameObject.FindObjectsOfType<Light>(), delegate(Light match) {
					return match.type == LightType.Directional;
				});
			}
			
			return sunRef;
		}
	}
	
	public override void Activate ()
	{
		base.Activate ();
		UpdateButton();
	}
	
	public override void Execute ()
	{
		base.Execute ();
		sun.shadows = sun.shadows == LightShadows.Hard? LightShadows.None : LightShadows.Hard;
		UpdateButton();
	}
	
	void UpdateButton() {
		this.button.GetComponentInChildren<Text>().text = "Shadows: " + (sun.shadows == LightShadows.Hard? "ON" : "OFF");
	}
}
