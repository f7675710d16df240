/*
 * Drives one day cell of the daily sign-in strip; setting dayType switches which child visuals are
 * shown. had marks a claimed day: award and received mark on, reward visuals and particles off,
 * cover off. now and again show the award with particles, gold text, light and prize info. none
 * covers the cell and hides the award.
 */
using UnityEngine;
using UnityEngine.UI;

public class FPDayDr : MonoBehaviour
{
    public enum DayType
    {
        had,
        now,
        none,
        again
    }

    public GameObject Award;

    public GameObject showPrizeInfo;

    private int _dayNum;

    public Image cover;

    public Text goldtext;

    public Image light;

    public GameObject myParticle;

    public Image received;

    public Text daytxt;

    public Text stoneValue;

    private DayType _dayType = DayType.none;

    public int dayNum
    {
        set
        {
            _dayNum = value;
        }
    }

    public DayType dayType
    {
        get
        {
            return _dayType;
        }
        set
        {
            _dayType = value;
            switch (_dayType)
            {
                case DayType.had:
                    Award.SetActive(true);
                    changeState(false);
                    myParticle.SetActive(false);
                    cover.enabled = false;
                    break;
                // now and again differ only in that again also turns the cover off; now leaves the
                // cover as it was.
                case DayType.now:
                    Award.SetActive(true);
                    myParticle.SetActive(true);
                    changeState(true);
                    break;
                case DayType.none:
                    cover.enabled = true;
                    Award.SetActive(false);
                    break;
                case DayType.again:
                    cover.enabled = false;
                    Award.SetActive(true);
                    myParticle.SetActive(true);
                    changeState(true);
                    break;
            }
        }
    }

    /// <summary>
    /// The award starts hidden until a dayType is assigned; the field's initial none value never
    /// runs through the setter, so cover keeps its prefab state until then.
    /// </summary>
    private void Awake()
    {
        received.enabled = true;
        Award.SetActive(false);
    }

    /// <summary>
    /// show=true reveals the reward visuals and hides the received mark, and false does the
    /// reverse, so the two are never shown together.
    /// </summary>
    private void changeState(bool show)
    {
        received.gameObject.SetActive(!show);
        goldtext.enabled = show;
        light.enabled = show;
        showPrizeInfo.SetActive(show);
    }

    /// <summary>
    /// Points the sprite at the given atlas and sprite name, then resizes it to that sprite's pixel
    /// size.
    /// </summary>
    public static void changeSprite(UISprite spr, UIAtlas atlas, string spriteName)
    {
        spr.atlas = atlas;
        spr.spriteName = spriteName;
        spr.MakePixelPerfect();
    }
}
