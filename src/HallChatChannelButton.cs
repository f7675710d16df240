using UnityEngine;

public class HallChatChannelButton : MonoBehaviour
{

    public enum ChannelType
    {
        PERSON = 0,
        PUBLIC = 1,
        WORLD = 2
    }

    public GameObject background;
    /// <summary>
    /// Matches a ChannelType value; the button whose index is PUBLIC (1) starts out selected.
    /// </summary>
    public int channelIndex;

    public delegate void Clicked(int index);
    /// <summary>
    /// Invoked with channelIndex on release, so it must be assigned before the first click.
    /// </summary>
    public Clicked clicked;

    public bool isEnabled = true;

    // Use this for initialization
    void Start()
    {
        // With no ChatBGameObject in the scene, no button is preselected.
        if (GameObject.Find("ChatBGameObject") == null)
        {
            return;
        }

        if (channelIndex == (int)HallChatChannelButton.ChannelType.PUBLIC)
        {
            toSelected();
        }
    }

    private void OnPress(bool pressed)
    {
        // Acts only on release (pressed false), so one click fires the callback once.
        if (pressed)
        {
            return;
        }

        clicked(channelIndex);        
    }

    /// <summary>
    /// Swaps to the normal sprite at width 47 and sets isEnabled back to true.
    /// </summary>
    public void toNormal()
    {
        background.GetComponent<UISlicedSprite>().spriteName = "gameScene_ChatChannel_N";
        background.transform.localScale = new Vector3(47, 24, 0);
        background.GetComponent<UISlicedSprite>().MakePixelPerfect();
        isEnabled = true;
    }

    /// <summary>
    /// Uses the selected sprite at width 59 and clears isEnabled.
    /// </summary>
    public void toSelected()
    {
        background.GetComponent<UISlicedSprite>().spriteName = "gameScene_ChatChannel_S";
        background.transform.localScale = new Vector3(59, 24, 0);
        background.GetComponent<UISlicedSprite>().MakePixelPerfect();
        isEnabled = false;
    }
}
