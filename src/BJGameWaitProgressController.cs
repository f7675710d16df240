/*
 * Drains an Image fill from 1 down to 0.5 over the time left between a current and a maximum time,
 * then hides the image. startCount arms the drain and Update advances it each frame.
 */
using UnityEngine;
using UnityEngine.UI;

public class BJGameWaitProgressController : MonoBehaviour
{
    private float currentTime;
    private bool isStartCount;
    private float maxTime = 15f;
    public const float max = 1f;
    public const float min = 0.5f;
    public float step;
    public float timeDetal;
    public Image timeSlider;

    private void Start()
    {
        timeSlider.enabled = false;
        timeSlider.fillAmount = 0.5f;
    }

    public void startCount(int inMaxTime, int inCurrentTime)
    {
        timeSlider.enabled = true;
        timeSlider.fillAmount = 1f;
        maxTime = inMaxTime;
        currentTime = inCurrentTime;
        // Fill lost per second, sized so exactly half the fill goes in the remaining time. For
        // example, max 15 and current 5 give 0.05 per second, reaching 0.5 after 10 seconds.
        timeDetal = 0.5f / (maxTime - currentTime);
        isStartCount = true;
    }

    public void Update()
    {
        if (isStartCount)
        {
            step = Time.deltaTime * timeDetal;
            timeSlider.fillAmount -= step;
            // Once the fill drops to 0.5, counting stops and doneAnimation hides the image.
            if (timeSlider.fillAmount <= 0.5f)
            {
                isStartCount = false;
                doneAnimation();
            }
        }
    }

    public void doneAnimation()
    {
        timeSlider.enabled = false;
    }
}
