/*
 * Plays a sprite-frame animation on a UISprite and throws its parent rigidbody. Begin counts the
 * atlas sprites whose names start with the prefix, applies a force and destroys the parent after 4
 * seconds. Update counts frames and shows prefix plus frame number every steptime frames, stopping
 * in once mode and wrapping in loop mode.
 */
using UnityEngine;

public class PlayAnimation : MonoBehaviour {

	public enum animStyle{
		none,
		once,
		loop
	}
	
	public UISprite goldAnimSprite;
    public string mSpriteName =string.Empty;
	public float steptime;
	public float totaltime;
	public float currettime;
	private int spriteNum;
	public int TspriteNum;
	public animStyle mAnimStyle;
	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
		if(mAnimStyle != animStyle.none){
			totaltime ++;
		}

		if(mAnimStyle == animStyle.once){
			if(totaltime >= steptime + currettime){
				currettime+= steptime;
				spriteNum++;
				goldAnimSprite.spriteName = mSpriteName + spriteNum;
				goldAnimSprite.MakePixelPerfect();
				if(spriteNum >= TspriteNum){
					totaltime = 0;
					spriteNum = 0;
					currettime = 0;
					mAnimStyle = animStyle.none;
				}
			}
		}else if(mAnimStyle == animStyle.loop){
			if(totaltime >= steptime + currettime){
				currettime += steptime;
				spriteNum ++;
				goldAnimSprite.spriteName = mSpriteName+spriteNum;
				goldAnimSprite .MakePixelPerfect();
				if(spriteNum >= TspriteNum){
					totaltime = 0;
					spriteNum = 0;
					currettime = 0;
				}
			}
		}
	}

	public void Begin(animStyle _mAnimStyle,float _steptime,string _spriteName, UIAtlas mUIAtlas,float posX,float posY){
		if(goldAnimSprite == null){
			return;
		}
        mSpriteName = _spriteName;
        goldAnimSprite.atlas = mUIAtlas;
        for (int i = 0; i < mUIAtlas.spriteList.Count; i++) {
            var sprite = mUIAtlas.spriteList[i];
            if (sprite.name.StartsWith(_spriteName)) {
                TspriteNum++;
            }
        }

		mAnimStyle = _mAnimStyle;
		// Integer Random.Range excludes the max, so steptime is 2, 3 or 4 frames. With 3 and six
		// matching sprites, frames 1 to 6 show every third frame.
		steptime = Random.Range(2,5);
		FlyGoldAnim(posX,posY);
	}

	void FlyGoldAnim(float posX,float posY){
		Rigidbody rigiddy = transform.parent.GetComponent<Rigidbody>();
		rigiddy.AddForce(new Vector3(posX, posY,0));
		Destroy(transform.parent.gameObject,4);
	}
}
