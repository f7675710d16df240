/*
 * Callback contract reporting a request's text or texture result, or failure, by tag.
 */
using UnityEngine;

public interface BGIRequestResult 
{
    void requestSuccessed(string responeStr, int requestTag);
    void requestSuccessedTexture(Texture texture, int requestTag);
	void requestFail(int requestTag);
	
}
