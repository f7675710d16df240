/*
 * Shows the player's large avatar as a UITexture placed next to this sprite. There are two
 * download paths: startDownloadHeadImage uses a BJRequestURL callback, and freshDownloadHeadImage
 * uses BGHttpRequest with the BGIRequestResult callbacks. Each path retries once after a failure,
 * using its own flag that is cleared on success. Both reuse the same ut widget, which is created
 * the first time it is needed.
 */
using UnityEngine;
using Cyrador.Game;

public class TopBarAvatar : MonoBehaviour, BGIRequestResult
{
	private UITexture ut;
	private bool headRetried;
	private bool freshRetried;
	
	void Start()
	{
		startDownloadHeadImage();
	}
	
	public void startDownloadHeadImage()
	{
		string url = Configs.HttpServerAvatarUrl + HallInfo.instance.player.username+"&type=large";

		BJRequestURL.RequestImageUrl (url, delegate (object data) {
			// A failed download is retried once.
			if (data == null)
			{
				if (!headRetried)
				{
					headRetried = true;
					startDownloadHeadImage();
				}
				return;
			}
			try
			{
				headRetried = false;
				Texture texure = data as Texture;
				
				// The texture is also stored on the player, where other code can read it.
				HallInfo.instance.player.MainTexture = texure;
				
				if (ut == null)
				{
					ut = NGUITools.AddWidget<UITexture>(gameObject);
				}
				
				
				// ut is moved under this object's parent so it sits beside the sprite, and it
				// draws one depth above it.
				ut.transform.parent = transform.parent;
				
				ut.material = new Material(Shader.Find("Unlit/Transparent Colored"));
				ut.material.mainTexture = texure;
				
				ut.transform.localScale = new Vector3(66, 66, 0);
				ut.gameObject.transform.localPosition = new Vector3(-431f, -280f, -1f);
				
				ut.alpha = 1;
				ut.depth = gameObject.GetComponent<UISprite>().depth + 1;
				
				TweenAlpha.Begin(ut.gameObject, 0.6f, 1);
			}catch{
				Debug.Log ("The object of type 'TopBarAvatar' has been destroyed but you are still trying to access it.");
			}
			
		});
		Debug.Log ("TopBarAvatar==>" + url);
	}
	
	
	public void freshDownloadHeadImage()
	{
		string url = Configs.HttpServerAvatarUrl + HallInfo.instance.player.username+"&type=large";
		BGHttpRequest.newRequest(this, BGHttpRequest.RequestType.IMAGE, url, 1, 20, true, true);
	}
	
	
	void BGIRequestResult.requestSuccessed(string responeStr, int requestTag)
	{
		
	}
	
	/// <summary>
	/// Retries the refresh once when a request fails.
	/// </summary>
	void BGIRequestResult.requestFail(int requestTag)
	{
		if (!freshRetried)
		{
			freshRetried = true;
			freshDownloadHeadImage();
		}
	}
	
	void BGIRequestResult.requestSuccessedTexture(Texture texure, int requestTag)
	{
		freshRetried = false;
		if (ut == null)
		{
			ut = NGUITools.AddWidget<UITexture>(gameObject);
		}
		
		
		ut.transform.parent = transform.parent;
		
		ut.material = new Material(Shader.Find("Unlit/Transparent Colored"));
		ut.material.mainTexture = texure;
		
		ut.transform.localScale = new Vector3(66, 66, 0);
		ut.gameObject.transform.localPosition = new Vector3(-431f, -280f, -1f);
		
		// This path starts the avatar fully transparent and fades it in over one second, whereas
		// the start path begins at full alpha.
		ut.alpha = 0;
		ut.depth = gameObject.GetComponent<UISprite>().depth + 1;
		
		TweenAlpha.Begin(ut.gameObject, 1.0f, 1);
	}
}
