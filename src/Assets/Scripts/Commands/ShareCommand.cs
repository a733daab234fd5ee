/*
 * On click, opens a web page. Only the first time, while the ShareReward flag is still true, it
 * clears the flag and adds 1 money.
 */
using UnityEngine;

public class ShareCommand : ButtonCommand {

	public override void Execute()
	{
		Application.OpenURL("https://www.facebook.com/examplestudio");
        if(PlayerPrefsExt.GetBool(PlayerPrefsExt.PrefKeys.ShareReward, true))
        {
            PlayerPrefsExt.SetBool(PlayerPrefsExt.PrefKeys.ShareReward, false);
            GameRoot.Game.Gameplay.AddMoney(1, true, true);
        }
	}
}
