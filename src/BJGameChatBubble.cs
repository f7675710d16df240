/*
 * Picks the chat bubble style for a player. Assigning player shows the VIP background when vip or
 * seniorVip is above 0 and the normal one when both are 0. Null hides both and clears the message
 * text.
 */
using UnityEngine;
using UnityEngine.UI;
using Cyrador.Game;
using UnityEngine.SceneManagement;

public class BJGameChatBubble : MonoBehaviour
{

    public GameObject normImage;
    public GameObject vipImage;
    public Text msgTxt;

    private Player _player;
    public Player player
    {
        get
        {
            return _player;
        }
        set
        {
            _player = value;
            if (value != null)
            {
                this.normImage.SetActive(value.vip == 0 && value.seniorVip == 0);
                this.vipImage.SetActive(value.vip > 0 || value.seniorVip > 0);
            }
            else
            {
                this.normImage.SetActive(false);
                this.vipImage.SetActive(false);
                msgTxt.text = string.Empty;
            }
        }
    }

    // Use this for initialization
    void Start()
    {
    }

}
