/*
 * Shows a badge over a hand matching its result: index 0 of pokerflags marks a bust, 1 five cards,
 * 2 blackjack.
 */
using UnityEngine;
using UnityEngine.UI;

public class BJGamePokerFlag : MonoBehaviour
{
    public enum CardType
    {

        CT_NORMAL = 0, 		//一般牌
        CT_EXPLODE = 1,		//爆掉 牌
        CT_21POINT = 2,		//21点 牌
        CT_5DRAGON = 3,		//五小龙 牌
        CT_BLACKJACK = 4 	//黑杰克 牌
    };

    public Image[] pokerflags;

    public void showFlag(int flagType)
    {

        // Only these three types change anything; normal and 21-point values leave the current
        // flags as they were, and the array needs at least three entries.
        if (flagType == (int)CardType.CT_EXPLODE)
        {
            pokerflags[0].enabled = true;
            pokerflags[1].enabled = false;
            pokerflags[2].enabled = false;
        }
        else if (flagType == (int)CardType.CT_5DRAGON)
        {
            pokerflags[0].enabled = false;
            pokerflags[1].enabled = true;
            pokerflags[2].enabled = false;
        }
        else if (flagType == (int)CardType.CT_BLACKJACK)
        {
            pokerflags[0].enabled = false;
            pokerflags[1].enabled = false;
            pokerflags[2].enabled = true;
        }

    }
}
