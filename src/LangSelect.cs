/*
 * Picks this sprite's atlas from Resources by LangPack.defaultLang for four languages; any other
 * language keeps the atlas already set on the sprite.
 */
using UnityEngine;

public class LangSelect : MonoBehaviour
{
	private UISlicedSprite tempSlicedSprite;

	// Use this for initialization
	void Start ()
	{
		tempSlicedSprite = transform.GetComponent<UISlicedSprite> ();

		if (LangPack.defaultLang == LangPack.Lang_en_UK) {
			// If the asset is missing, Resources.Load returns null and the sprite is left with no
			// atlas.
			tempSlicedSprite.atlas = Resources.Load ("LanguageAltas/hallSceneAtlas_UK", typeof(UIAtlas)) as UIAtlas;
		} else if (LangPack.defaultLang == LangPack.Lang_en_US) {
			tempSlicedSprite.atlas = Resources.Load ("LanguageAltas/hallSceneAtlas_US", typeof(UIAtlas)) as UIAtlas;
		} else if (LangPack.defaultLang == LangPack.Lang_fr_FR) {
			tempSlicedSprite.atlas = Resources.Load ("LanguageAltas/hallSceneAtlas_FR", typeof(UIAtlas)) as UIAtlas;
		} else if (LangPack.defaultLang == LangPack.Lang_ja_JP) {
			tempSlicedSprite.atlas = Resources.Load ("LanguageAltas/hallSceneAtlas_JP", typeof(UIAtlas)) as UIAtlas;	
		}
	}
	
	// Update is called once per frame
	void Update ()
	{
	}
}
