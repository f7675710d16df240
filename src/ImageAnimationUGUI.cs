/*
 * Cycles the Image through sprites, advancing one sprite each time at least m_sep seconds pass.
 */
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// 序列帧动画：每隔 m_sep 秒把 Image 换成下一张图，循环播放。
/// </summary>
public class ImageAnimationUGUI : MonoBehaviour
{
	public Sprite[] sprites;
	public float m_sep = 0.05f;

	private Image image;
	private int index = 0;
	private float time = 0f;

	void Start()
	{
		image = GetComponent<Image>();
	}

	void Update()
	{
		time += Time.deltaTime;
		// With no sprites, nothing changes and time simply keeps growing.
		if (time < m_sep || sprites.Length == 0)
			return;
		// Resetting to zero drops any leftover time. The index wraps, so 3 sprites go 1, 2, 0, 1;
		// the first swap shows sprite 1.
		time = 0f;
		index = (index + 1) % sprites.Length;
		image.sprite = sprites[index];
	}
}
