/*
 * Plays one-shot sound effects through a fixed-size, round-robin pool of AudioSources and
 * background music through one dedicated AudioSource, both added to whatever object holds the
 * scene's AudioListener. Awake must run first: it allocates the pool, loads volume and on/off
 * settings from PlayerPrefs and empties the name-to-source map. Named sounds started through play
 * are recorded in that map so stop can halt them later. Most public helpers call PlaySound
 * directly and are not recorded. The volume setters write PlayerPrefs and update live sources.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class SoundsManager : MonoBehaviour
{
	/// <summary>
	/// Size of the effect pool, read in Awake and by PlaySound's wrap-around; with the default 10,
	/// the eleventh effect reuses the first source and cuts off whatever it was playing.
	/// </summary>
	public  int maxSoundCount = 10;
	public enum SoundsName
	{
		MUTE,
		HALL_BACK,
		GAME_BACK,
		WIN_CHIP,
		LEVEL_UP,
		COLLECT_ALL,
		KILL_ALL,
		FLY_CHIP,
		TIME_NOTICE
	}

	/// <summary>
	/// Effect pool indexed by soundsStep; it is static but allocated in Awake, so setSoundVolume
	/// and PlaySound need Awake to have run.
	/// </summary>
	private static AudioSource[] sounds;
    private static SoundsManager _instance;


	
	/// <summary>
	/// Maps a named sound to the source started for it by play, so stop can find it and play can
	/// restart it instead of creating another.
	/// </summary>
	private static readonly Dictionary<SoundsName,AudioSource> audios = new Dictionary<SoundsName, AudioSource>();
	public static SoundsManager instance
	{
		get
		{
			if(_instance == null)
			{
                _instance = new SoundsManager();
            }
            return _instance;
		}
	}

	void Awake()
	{
        // A previous instance has its component destroyed before this one takes its place.
        if (_instance != null)
        {
            Destroy(_instance);
        }

        sounds = null;
        sounds = new  AudioSource [maxSoundCount];
        _instance = this;
		// Each setting defaults to 1 (full volume, switched on) when no saved value exists.
		_soundvol = PlayerPrefs.GetFloat("soundvol", 1);
		_soundOpen = PlayerPrefs.GetInt("soundOpen", 1) == 1;
		_vibrateOpen = PlayerPrefs.GetInt("vibrateOpen", 1) == 1;
		_musicvol = PlayerPrefs.GetFloat("musicvol", 1);
		// Entries in the static map may belong to sources from an earlier instance, so they are
		// dropped here.
		audios.Clear();
	}

   
	private static AudioSource hallbg;
	private static AudioSource soundsource;
	private static AudioSource musicsource;
    //音效
	public AudioClip   BetDown;
	public AudioClip   BlackJack;
	public AudioClip   Burst;
	public AudioClip   CollectPokers;
	public AudioClip   FiveDragon;
	public AudioClip   FlyPokers;
	public AudioClip   Insurance;
	public AudioClip   PlayerBet;
	public AudioClip   PlayerIn;
	public AudioClip   StartGame;
	public AudioClip   bonus;
	public AudioClip   collectAll;
	public AudioClip   fanYe;
	public AudioClip[] fllyMoreChip;
	public AudioClip[] flyCards;
	public AudioClip   flyMoreChip;
	public AudioClip[] flyOneChip;
	public AudioClip   flychip;
	public AudioClip   gamebgs;
	public AudioClip[] hallbacks;
	public AudioClip   hallbgs;
	public AudioClip   kilall;
	public AudioClip   levelup;
	public AudioClip   newMessage;
	public AudioClip   newRound;
	public AudioClip   smallNotice;
	public AudioClip   timeNotice;
	public AudioClip   win;
	public AudioClip   tap;
	public AudioClip   dismiss;
	public AudioClip   UpGrade;
	public AudioClip   Shiled;
	public AudioClip   RewradLottoy;
	public AudioClip[] Interactive_Props = new AudioClip [ 6 ];
	public AudioClip[] VIPSound          = new AudioClip [ 6 ];

	public AudioClip DiamondDropSound;
	public AudioClip RewardDiamondCardSound;
	public AudioClip PolishingCardSound;
	public AudioClip ChipsSounds;
	public AudioClip TurnTableSound;
	public AudioClip DownCoins;
	private static bool _soundOpen;
	private static bool _vibrateOpen;
	public static bool soundOpen
	{
		get
		{
			return _soundOpen;
		}
		set
		{
			// The flag is stored as 1 or 0 so Awake can restore it.
			PlayerPrefs.SetInt("soundOpen", (value) ? 1 : 0);
			_soundOpen = value;
		}
	}
	public static bool vibrateOpen
	{
		get
		{
			return _vibrateOpen;
		}
		set
		{
			PlayerPrefs.SetInt("vibrateOpen", (value) ? 1 : 0);
			_vibrateOpen = value;
		}
	}

	public static float _soundvol = 1f;
	public static float _musicvol = 1f;
	/// <summary>
	/// The background music that should be playing, or MUTE; setMusicVolume uses it to restart
	/// music that play skipped.
	/// </summary>
	static SoundsName lastMusic = SoundsName.MUTE;
	/// <summary>
	/// Sets the live music volume; if the current music was never registered, for instance because
	/// play returned early at a volume below 0.01, raising the volume starts it now.
	/// </summary>
	public static void setMusicVolume(float vol)
	{
		PlayerPrefs.SetFloat("musicvol", vol);
		PlayerPrefs.Save();
		_musicvol = vol;
		if(null != musicsource)
			musicsource.volume = vol;
		if(lastMusic != SoundsName.MUTE && !audios.ContainsKey(lastMusic))
			play(lastMusic,true);
	}
	
	/// <summary>
	/// Applies the new volume only to pool slots that already hold a source; later effects read
	/// _soundvol when they start.
	/// </summary>
	public static void setSoundVolume(float vol)
	{
		PlayerPrefs.SetFloat("soundvol", vol);
		PlayerPrefs.Save();
		_soundvol = vol;
		
		for(int i=0; i<sounds.Length; i++)
		{
			if(null != sounds[i])
				sounds[i].volume = vol;
		}

	}

	public static void WIN_CHIP()
	{
		play(SoundsName.WIN_CHIP);
	}
	
	public static void COLLECT_ALL()
	{
		play(SoundsName.COLLECT_ALL);
	}
	
	/// <summary>
	/// Goes straight to PlaySound, so this sound is not recorded and stopTimeNotice cannot stop it;
	/// PlayTImeNotice is the recorded variant.
	/// </summary>
	public static void TIME_NOTICE(){
		PlaySound (  instance.timeNotice );		
	}

    public static void BONUS()
    {
		PlaySound (  instance.bonus );
	}


	public static void FANYE()
	{
		PlaySound (  instance.fanYe );
    }

	public static void SMALL_NOTICE()
	{
		PlaySound ( instance.smallNotice );
    }

	public static void NEW_MESSAGE()
	{
		PlaySound ( instance.newMessage );
    }
    public static void ROUND_NOTICE()
	{
		PlaySound ( instance.newRound );
    }

	public static void FLY_CARD()
	{
		// Random.Range with ints excludes the upper bound, so the index is always 0 to Length-1;
		// the array must not be empty.
		PlaySound ( instance.flyCards [ UnityEngine.Random.Range(0,instance.flyCards.Length)  ] );
    }

	public static void FLY_MORECHIP()
	{
		// Plays at half the effect volume, e.g. 0.8 gives 0.4.
		PlaySound ( instance.fllyMoreChip [ UnityEngine.Random.Range(0,instance.fllyMoreChip.Length)  ] , _soundvol *0.5f );
	}



    public static void FLY_CHIP()
	{
		// Plays at 60 percent of the effect volume, e.g. 0.5 gives 0.3.
		PlaySound ( instance.flyOneChip [ UnityEngine.Random.Range(0,instance.flyOneChip.Length)] , _soundvol * 0.6f );
	}

	public static void LEVEL_UP()
	{
		PlaySound ( instance.levelup );
    }

	public static void Tap()
	{
		PlaySound ( instance.tap );
	}

	/// <summary>
	/// lastMusic is set before playing, so a later volume change can restart this track if play
	/// skipped it.
	/// </summary>
	public static void PlayHallBg()
	{
		lastMusic = SoundsName.HALL_BACK;
        play(SoundsName.HALL_BACK,true);
	}
	public static void stopHallBg()
	{
		stop(SoundsName.HALL_BACK);
        lastMusic = SoundsName.MUTE;
	}
	public static void PlayGameBg()
	{
		lastMusic = SoundsName.GAME_BACK;
		play(SoundsName.GAME_BACK,true);
	}
	public static void stopGameBg()
	{
		lastMusic = SoundsName.MUTE;
		stop(SoundsName.GAME_BACK);
	}

	public static void PlayTImeNotice()
	{
        play(SoundsName.TIME_NOTICE, false);
	}

	public static void stopTimeNotice()
	{
		stop(SoundsName.TIME_NOTICE);
	}
	
	public static void Start_Game()
	{
		PlaySound(instance.StartGame);
    }
	
	public static void Player_Bet()
	{
		PlaySound(instance.PlayerBet);
    }

	public static void Collect_Pokers()
	{
		PlaySound(instance.CollectPokers);
    }
    
	public static void Fly_Pokers()
	{
		PlaySound(instance.FlyPokers);
    }
	
	public static void Black_Jack()
	{
		PlaySound(instance.BlackJack);
    }
	
	public static void Five_Dragon()
	{
		PlaySound(instance.FiveDragon);
    }
	
	public static void Bet_Down()
	{
		PlaySound(instance.BetDown);
    }
	
	public static void Player_In()
	{ 
		PlaySound(instance.PlayerIn);
    }
	
	public static void Burst_()
	{
		PlaySound(instance.Burst);
    }
	
	public static void Insurance_()
	{
		PlaySound(instance.Insurance);
    }

	public static void InteractivePropsSound(int index)
	{
		// index must fall within the array, which is sized 6 by default.
		PlaySound(instance.Interactive_Props[index]);
	}

	public static void vipSound(int index)
	{
		PlaySound(instance.VIPSound[index]);
	}


	public static void ShiledSound()
	{
		PlaySound(instance.Shiled);
	}


	public static void PolishCardSound()
	{
		PlaySound(instance.PolishingCardSound);
	}

	public static void PlayDiamondDropSound()
	{
		PlaySound(instance.DiamondDropSound);
	}

	public static void PlayChipsDropSound()
	{
		PlaySound(instance.ChipsSounds);
	}

	public static void PlayTurnPlanteSound()
	{
		PlaySound(instance.TurnTableSound);
	}

	public static void PlayRewardDiamondCardSound ()
	{
		PlaySound (instance.RewardDiamondCardSound);
	}

	public static void RewardLottoySound()
	{
		PlaySound(instance.RewradLottoy);
	}

	public static void RewardDowncoinSound()
	{
		PlaySound(instance.DownCoins);
	}

	public static void RewardDismissSound()
	{
		PlaySound(instance.dismiss);
	}

	public static void RewardUpgradeSound()
	{
		PlaySound(instance.UpGrade);
	}

	/// <summary>
	/// The entry is removed even when the source is missing or disabled, so the next play creates a
	/// new source.
	/// </summary>
	private static void stop(SoundsName audioname)
	{
		if(audios.ContainsKey(audioname) && audios[audioname] != null && audios[audioname].enabled)
			audios[audioname].Stop();
		audios.Remove(audioname);
	}
	
	/// <summary>
	/// Called when a pooled or music source is reused, so names still mapped to it are dropped;
	/// otherwise stop on an old name would halt the new clip.
	/// </summary>
	private static void forget(AudioSource source)
	{
		// Keys are gathered first because a Dictionary cannot be changed while it is being
		// enumerated.
		List<SoundsName> keys = new List<SoundsName>();
		foreach (KeyValuePair<SoundsName, AudioSource> pair in audios)
			if (pair.Value == source) keys.Add(pair.Key);
		foreach (SoundsName key in keys)
			audios.Remove(key);
	}

	/// <summary>
	/// Creates and registers a source only when the name has no entry or its source is gone; an
	/// existing entry is simply played again, which restarts it from the beginning.
	/// </summary>
	private static void play(SoundsName audioname,bool isloop = false)
	{
		if (  !audios.ContainsKey(audioname) || ( audios.ContainsKey(audioname) && audios[audioname] == null ) )
		{
			if ( audios.ContainsKey(audioname))
			audios.Remove(audioname);
			switch(audioname)
			{
			case SoundsName.HALL_BACK:
				// A volume below 0.01 counts as silent: the method returns without registering
				// anything, which setMusicVolume relies on to start the music later.
				if(_musicvol<0.01)return;
				audios.Add ( audioname,
				            PlayMusic ( instance.hallbgs , _musicvol , isloop ));
				break;
			
			case SoundsName.GAME_BACK:
				if(_musicvol<0.01)return;
				audios.Add ( audioname ,
				            PlayMusic ( instance.gamebgs , _musicvol , isloop  ));
				break;

			case SoundsName.WIN_CHIP:
				if(_soundvol<0.01)return;
				audios.Add(audioname,
				           PlaySound ( instance.win , _soundvol , isloop  ));
				break;
			
			case SoundsName.KILL_ALL:
				if(_soundvol<0.01)return;
				audios.Add ( audioname ,
				            PlaySound ( instance.kilall , _soundvol , isloop ));
				break;

			case SoundsName.LEVEL_UP:
				if(_soundvol<0.01)return;
				audios.Add ( audioname,
				            PlaySound ( instance.levelup , _soundvol , isloop ));
            	break;

			case SoundsName.TIME_NOTICE:
				if(_soundvol<0.01)return;
				audios.Add ( audioname ,
				            PlaySound ( instance.timeNotice , _soundvol , isloop ));
				break;
			
			case SoundsName.COLLECT_ALL:
				if(_soundvol<0.01)return;
				audios.Add ( audioname,
				            PlaySound ( instance.collectAll , _soundvol , isloop  ));
				break;
       		}
                    
		}
        // Names without a case here, such as MUTE or FLY_CHIP, and calls where PlaySound returned
        // null leave no usable entry, so nothing plays.
        if ( audios.ContainsKey( audioname ) && audios[audioname] != null )
            	audios[audioname].Play();
		
	}



	/// <summary>
	/// Returns null when sound is off, the clip is null or no listener can be found or created;
	/// otherwise it returns the pool source it used.
	/// </summary>
	public  static  AudioSource PlaySound ( AudioClip clip , float volume = -1f,bool isloop = false  , float pitch = 1f )
	{
		if( !_soundOpen )
			return null;

		// -1 means no volume was given, so the current effect volume is used.
		if ( volume == -1f ) volume = _soundvol;
		if ( clip != null ) {
			// Looks for an AudioListener, then the main camera, then any camera, and adds a
			// listener to the camera it finds; sources are attached to that listener's object.
			if(mListener == null)
			{
				mListener = FindObjectOfType(typeof(AudioListener)) as AudioListener;
				if (mListener  == null ) {
					Camera cam = Camera.main;
					if ( cam == null ) 
					{
						cam = FindObjectOfType(typeof(Camera)) as Camera;
					}
					if ( cam != null ) {
						mListener = cam.gameObject.AddComponent<AudioListener>() ;
					}
				}
			}
			
			
			if(mListener != null)
			{
				if(sounds[soundsStep] == null)
				{
					sounds[soundsStep] =  mListener.gameObject.AddComponent<AudioSource>();
				}

				soundsource = sounds[soundsStep];
				// The slot may still be registered under an old name, so that entry is dropped
				// before the slot is reused.
				forget(soundsource);
				soundsource.pitch = pitch;
				soundsource.clip = clip;
				soundsource.volume = volume;
				soundsource.loop = isloop;
				soundsource . Play ();
				soundsStep++;
				// Wraps the slot index, e.g. step 9 with a pool of 10 goes back to 0.
				soundsStep %= instance.maxSoundCount;
				return soundsource;
			}
			
		}
		
		
		return null;
	}


	/// <summary>
	/// Unlike PlaySound it ignores soundOpen and has no default volume; each call replaces whatever
	/// the one music source was playing.
	/// </summary>
	public static AudioSource PlayMusic ( AudioClip clip, float volume , bool isloop = false , float pitch = 1f )
	{
		if ( clip != null ) {

			if(mListener == null)
			{
				mListener = FindObjectOfType(typeof(AudioListener)) as AudioListener;
				if (mListener  == null ) {
					Camera cam = Camera.main;
					if ( cam == null ) 
					{
						cam = FindObjectOfType(typeof(Camera)) as Camera;
					}
					if ( cam != null ) {
						mListener = cam.gameObject.AddComponent<AudioListener>() ;
					}
				}
			}
			if(mListener != null)
			{
				if (musicsource == null)
				{
					musicsource =  mListener.gameObject.AddComponent<AudioSource>();
				}
				forget(musicsource);
				musicsource.pitch = pitch;
				musicsource.clip = clip;
				musicsource.volume = volume;
				musicsource.loop = isloop;
				musicsource . Play ();
				return musicsource;
			}
		}
		return null;
	}


	public static AudioSource Stop ()
	{
		soundsource.Stop ();
		return null;
    }

	private static AudioListener    mListener;
	static int soundsStep = 0;
	void Start () {

	}
	
	void Update () {

    }



}
