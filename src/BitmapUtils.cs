/*
 * Loads a remote image over HTTP and shows it in a UITexture placed beside this sprite. Setting
 * imageUrl or calling reloadImage hides the sprite (alpha 0) and starts the request, and the
 * texture callback puts the result on screen. A click opens user info for username.
 */
using UnityEngine;

public class BitmapUtils : MonoBehaviour , BGIRequestResult
{
	#region BGIRequestResult impliment

	void BGIRequestResult.requestSuccessed (string responeStr, int requestTag)
	{
	}

	
	void BGIRequestResult.requestFail (int requestTag)
	{
	}

	
	void BGIRequestResult.requestSuccessedTexture (Texture texure, int requestTag)
	{
		// Drops the result if this component was disabled or its object deactivated while the
		// request was pending.
		if (this.gameObject == null || !enabled || !this.gameObject.active) {
			return;
		}
		
		// The texture widget is built once, as a sibling on the same layer, and reused by later
		// loads; the material is copied or newly created so setting its texture leaves any shared
		// material untouched.
		if (ut == null) {
			ut = NGUITools.AddWidget<UITexture>((base.gameObject));
			ut.transform.parent = base.gameObject.transform.parent;
			if (ut.material == null) {
				ut.material = new Material(Shader.Find("Unlit/Transparent Colored"));
			} else {
				ut.material = new Material(ut.material);
			}
			ut.gameObject.layer = base.gameObject.layer;
		}
		ut.material.mainTexture = texure;
		ut.transform.localScale = MyScale;
		ut.gameObject.transform.localPosition = base.transform.localPosition;
		ut.alpha = 0;
		TweenAlpha.Begin(ut.gameObject, 1, 1, 0);
		
		TweenAlpha.Begin(this.gameObject, 1, 1, 0);
	}
	#endregion
	
	public Vector3 MyScale;
	private string _imageUrl;

	public string imageUrl
	{
		get
		{
			return _imageUrl;
		}
		set
		{
			_imageUrl = value;
			// Every assignment, even of an unchanged URL, sends a new image request.
			replaceImage();
		}
	}

	public bool isReplace = false;

	public string username;

	public void reloadImage()
	{
		if (!enabled) {
			return;
		}
		isReplace = true;
		gameObject.GetComponent<UISprite>().alpha = 0;
		BGHttpRequest.newRequest(this, BGHttpRequest.RequestType.IMAGE, _imageUrl, 1, 20f,false, false);
	}
	
	public void replaceImage()
	{
		if (!enabled) {
			return;
		}
		
		gameObject.GetComponent<UISprite>().alpha = 0;
		BGHttpRequest.newRequest(this, BGHttpRequest.RequestType.IMAGE, _imageUrl ,1 ,20f,false,false);
	}
	
	void OnClick()
	{
		UserInfoPanel.newUserInfo(this.username,0);
	}

	
	public UITexture ut ;
	
}
