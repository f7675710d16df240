/*
 * Counts a GIF's frames and steps through them on a timer. GifInit loads m_GifFileName from
 * Resources as a TextAsset, decodes it with GifDecoder and keeps only the frame count. Update adds
 * frame time scaled by rate, and advances frameIndex once per setDelay. After totalTimes full
 * passes, it clears _playGifing and calls _playEndBack with this GameObject. Start runs GifInit
 * only when code has not already called it.
 */
using System.IO;
using Gif.Components;
using UnityEngine;

/// <summary>
/// 播放 GIF 动画：每 setDelay 秒（按 rate 加速）换一帧，播完 totalTimes 遍后停下并回调 _playEndBack。
/// </summary>
public class GifTexture : MonoBehaviour
{
	public delegate void PlayEndBack(GameObject obj);
	public PlayEndBack _playEndBack;

	public string m_GifFileName;
	public bool _playGifing = true;
	public float setDelay = 0.1f;
	public int totalTimes = 1;
	public float rate = 1f;

	private int frameCount = 1;
	private int frameIndex = 0;
	private int playTimes = 0;
	private float time = 0f;
	private bool isInit = false;

	void Start()
	{
		// 预制件里设好的直接播放；代码里改了文件名的会自己调 GifInit
		if (!isInit)
			GifInit();
	}

	/// <summary>
	/// Resets every counter. If the name is empty, the asset is missing or decoding fails,
	/// frameCount stays 1, so each pass lasts a single delay.
	/// </summary>
	public void GifInit()
	{
		isInit = true;
		frameIndex = 0;
		playTimes = 0;
		time = 0f;
		frameCount = 1;
		if (string.IsNullOrEmpty(m_GifFileName))
			return;
		TextAsset gifAsset = Resources.Load(m_GifFileName, typeof(TextAsset)) as TextAsset;
		if (gifAsset == null)
			return;
		GifDecoder decoder = new GifDecoder();
		if (decoder.Read(new MemoryStream(gifAsset.bytes)) == GifDecoder.STATUS_OK && decoder.GetFrameCount() > 0)
			frameCount = decoder.GetFrameCount();
	}

	void Update()
	{
		if (!_playGifing)
			return;
		time += Time.deltaTime * rate;
		if (time < setDelay)
			return;
		// Subtracting rather than zeroing keeps the leftover time. With setDelay 0.1 and time
		// 0.13, the next frame starts with 0.03 already counted.
		time -= setDelay;
		frameIndex++;
		if (frameIndex < frameCount)
			return;
		frameIndex = 0;
		playTimes++;
		// With 10 frames, totalTimes 1 and rate 1, playback stops after 10 steps, about one
		// second.
		if (playTimes >= totalTimes)
		{
			_playGifing = false;
			if (_playEndBack != null)
				_playEndBack(gameObject);
		}
	}
}
