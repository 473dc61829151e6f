using UnityEngine;
using UnityEngine.UI;
using System.Collections;
using UnityEngine.Networking;

public class GetWWWTexture {

	public static IEnumerator Do(
		string url, Image target, Graphic failGraphic = null) 
	{


		// Returns without a request when the target Image is missing or destroyed.
		if (!target)
			yield break;

		// Stays hidden on failure; failGraphic is not used.
		target.enabled = false;

		var www = UnityWebRequest.GetTexture(url);


		yield return www.Send();

		if(www.isError) {
			Debug.Log(www.error);
		}
		// The target may have been destroyed while the download ran, e.g. by a scene change.
		else if (target) {
			
			UnityEngine.Texture2D texture = ((DownloadHandlerTexture) www.downloadHandler).texture;

			// Download and assign the image
			target.sprite = Sprite.Create(texture,    new Rect(0.0f, 0.0f, texture.width, texture.height), new Vector2(0.5f, 0.5f));
			target.enabled = true;
		}

		www.Dispose();
				
								
	}

}
