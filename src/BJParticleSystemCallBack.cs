/*
 * Plays two particle systems for one seat and, once the second has stopped, passes that seat index
 * to the player's animationDone handler and then destroys its own object. initListener must run
 * before the second system stops, because Update invokes the delegate directly.
 */
using UnityEngine;
using UnityEngine.EventSystems;

public class BJParticleSystemCallBack : MonoBehaviour
{

    public delegate void AnimationDone(int index);
    public AnimationDone animationDone;
    private bool isDone = false;
    public ParticleSystem pSystem1;
    public ParticleSystem pSystem2;

    public int seatPos = -1;

    // Use this for initialization
    void Start()
    {
        isDone = false;
    }

    // Update is called once per frame
    void Update()
    {
        if (pSystem2.isPlaying == false && isDone == false)
        {
            animationDone(seatPos);
            isDone = true;
            DestroyImmediate(this.gameObject);
        }
    }

    public void initListener(BJGamePlayer gamePlayer, int posIndex)
    {
        seatPos = posIndex;
        pSystem1.Play();
        pSystem2.Play();
        animationDone = new AnimationDone(gamePlayer.animationDone);
    }
}
