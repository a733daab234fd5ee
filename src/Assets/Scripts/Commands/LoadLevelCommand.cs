/*
 * Button command that loads the scene at build index levelIdx on click.
 */
using UnityEngine;

public class LoadLevelCommand : ButtonCommand {

	public int levelIdx;
	
	public override void Execute () {
		base.Execute ();
		Application.LoadLevel(levelIdx);
	}
	
}
