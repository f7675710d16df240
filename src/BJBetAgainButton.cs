/*
 * Wires a click handler that repeats the previous round's total bet, refusing with a message when
 * there was no last bet or the player's chips fall short.
 */
using UnityEngine;

public class BJBetAgainButton : MonoBehaviour
{
    void Start()
    {
        FPanelHelper.ButtEnlargeAnim(gameObject, new Vector3(0.93f, 0.93f, 0.93f), 0.07f);
		UUIEventListener.Get(gameObject).onClick += (go) =>{
			OnClick();
		};
    }

    private void OnClick()
    {
		if ( BJGameSelfManager.lastBetTotal != 0 ) {
			// Equal chips are enough; only a strictly larger last bet is refused.
			if ( BJGameSelfManager.lastBetTotal > BJPlayerManager.selfPlayer.chip )
            {
                GameIPHONEMessageShowBoard.showBoard(LangPack.getLang ("moneyless", string.Empty));
                return;
			}
			BJGameSelfManager.instance.betButtonClicked(BJGameSelfManager.lastBetTotal);
		} else {
            GameIPHONEMessageShowBoard.showBoard(LangPack.getLang ("dontBetLast", string.Empty));
        }
        
    }

}
