/*
 * Opens url, in a new tab through a JavaScript window.open in web player builds, and through
 * Application.OpenURL elsewhere.
 */
using UnityEngine;

public class Fx_Url : MonoBehaviour {

	public string url = "https://itunes.apple.com/us/app/zombies-dont-run/id672364765?l=pl&ls=1&mt=8";
	
	public void Hit(){
		if(Application.platform == RuntimePlatform.WindowsWebPlayer || Application.platform == RuntimePlatform.OSXWebPlayer){
			// Escaping backslashes and single quotes keeps the address inside the quoted script
			// literal; null becomes empty.
			string safeUrl = (url ?? "").Replace("\\", "\\\\").Replace("'", "\\'");
			Application.ExternalEval("window.open('"+safeUrl+"','_blank')");
		}else{
			Application.OpenURL(url);	
		}
    }

}
