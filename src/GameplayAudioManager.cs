/*
 * Plays the game's music and sound effects through AudioSources that Start adds to this
 * GameObject. Each frame, Update reads the active wave number and two drop flags from the
 * GameManager's spawner and picks one music phase: ice, ice boss, electric, electric boss, fire,
 * fire boss or the no-combat loop. A normal phase fades the previous boss loop (the no-combat
 * loop, for ice) down while its own intro rises, then hands over to its loop. A boss phase takes
 * over from its phase's loop at the same sample position. Effect calls draw on fixed pools of
 * sources.
 */
using UnityEngine;

public class GameplayAudioManager : MonoBehaviour
{
	/// <summary>
	/// Start looks up the GameManager on this object; when it is unassigned or has no GameManager,
	/// Update selects no music at all.
	/// </summary>
	public GameObject gameManagerObject;
	private GameManager gameManagerScript;
	private AudioSource sourceElecOne;
	private AudioSource sourceElecLoop;
	private AudioSource sourceElecBossLoop;
	private AudioSource sourceFireOne;
	private AudioSource sourceFireBossLoop;
	private AudioSource sourceFireLoop;
	private AudioSource sourceIceOne;
	private AudioSource sourceIceBossLoop;
	private AudioSource sourceIceLoop;
	private AudioSource sourceNoCombatLoop;
	private AudioSource[] onHitEnemySource;
	private AudioSource onHitCharacterSource;
	private AudioSource[] normalCastsSource;
	private AudioSource[] fireCastsSource;
	private AudioSource[] snowCastsSource;
	private AudioSource[] electricCastsSource;
	private AudioSource[] orbAbsorbSource;

	/// <summary>
	/// onVolume is used only in the crossfades: the incoming intro's volume is onVolume minus the
	/// outgoing loop's volume.
	/// </summary>
	public float onVolume = 1;
	public float offVolume;
	public bool musicEnabled = true;

	public AudioClip clipElecOne;
	public AudioClip clipElecLoop;
	public AudioClip clipElecBossLoop;
	private bool elecIntroPlaying;
	public bool playElectricBoss;
	public bool playIntroElectric;
	public bool playElectricLoop;
	private bool introElectricPlayed;
	
	public AudioClip clipFireOne;
	public AudioClip clipFireBossLoop;
	public AudioClip clipFireLoop;
	private bool fireIntroPlaying;
	public bool playIntroFire;
	public bool playFireLoop;
	private bool introFirePlayed;
	
	public AudioClip clipIceOne;
	public AudioClip clipIceBossLoop;
	public AudioClip clipIceLoop;
	private bool iceIntroPlaying;
	private bool playIntroIce;
	private bool playIceLoop;
	private bool introIcePlayed;
	
	public AudioClip clipNoCombatLoop;

	public AudioClip onHitEnemyClip;
	public int amountOfEnemyHits;
	public AudioClip onHitCharacterClip;

	public AudioClip normalCastClip;
	public int amountOfNormalCasts;
	public AudioClip snowCastsClip;
	public int amountOfSnowCasts;
	public AudioClip fireCastsClip;
	public int amountOfFireCasts;
	public AudioClip electricCastClip;
	public int amountOfElectricCasts;
	public AudioClip orbAbsorbClip;
	public int amountOfAbsorbClips;


	/// <summary>
	/// The volume change per frame for a crossfade. With 0.0001 and a full-volume loop, the fade
	/// takes 10000 frames.
	/// </summary>
	public float volumeIncrement = 0.0001f;

	/// <summary>
	/// Every source and pool is created here, so no Play method may run before Start. A pool's
	/// length is its inspector count; a count of zero leaves that effect silent.
	/// </summary>
	void Start (){
		
		if (gameManagerObject)
		{
			gameManagerScript = gameManagerObject.GetComponent<GameManager>();
		}
		// Intros are created non-looping, and phase and boss loops looping. All are created with
		// playOnAwake false so that nothing starts before Update picks a phase.
		sourceElecOne 			= AddAudio(clipElecOne, false, false, 1.0f);
		sourceElecLoop 			= AddAudio(clipElecLoop, true, false, 1.0f);
		sourceElecBossLoop		= AddAudio(clipElecBossLoop, true, false, 1.0f);

		sourceIceOne 			= AddAudio(clipIceOne, false, false, 1.0f);
		sourceIceLoop 			= AddAudio(clipIceLoop, true, false, 1.0f);
		sourceIceBossLoop 		= AddAudio(clipIceBossLoop, true, false, 1.0f);

		sourceFireOne 			= AddAudio(clipFireOne, false, false, 1.0f);
		sourceFireLoop 			= AddAudio(clipFireLoop, true, false, 1.0f);
		sourceFireBossLoop 		= AddAudio(clipFireBossLoop, true, false, 1.0f);
		
		// The only source created with playOnAwake true.
		sourceNoCombatLoop = AddAudio(clipNoCombatLoop, true, true, 1.0f);
		
		// Enemy-hit sources use volume 0.05, far below the other effects, which use 0.1 to 0.8.
		onHitEnemySource		= new AudioSource[amountOfEnemyHits];
		for(int i = 0; i < amountOfEnemyHits; i++)
		{
			onHitEnemySource[i] 	= AddAudio(onHitEnemyClip, false, false, 0.05f);
		}
		onHitCharacterSource 	= AddAudio(onHitCharacterClip, false, false, 0.8f);
		
		normalCastsSource 		= new AudioSource[amountOfNormalCasts];
		electricCastsSource 	= new AudioSource[amountOfElectricCasts];
		orbAbsorbSource 		= new AudioSource[amountOfAbsorbClips];
		snowCastsSource 		= new AudioSource[amountOfSnowCasts];
		fireCastsSource 		= new AudioSource[amountOfFireCasts];
		
		for(int i = 0; i < amountOfNormalCasts; i++)
		{
			normalCastsSource[i] 	= AddAudio(normalCastClip, false, false, 0.3f);
		}
		for(int i = 0; i < amountOfFireCasts; i++)
		{
			fireCastsSource[i] 		= AddAudio(fireCastsClip, false, false, 0.3f);
		}
		for(int i = 0; i < amountOfSnowCasts; i++)
		{
			snowCastsSource[i] 		= AddAudio(snowCastsClip, false, false, 0.1f);
		}
		for(int i = 0; i < amountOfElectricCasts; i++)
		{
			electricCastsSource[i] 	= AddAudio(electricCastClip, false, false, 0.3f);
		}
		for(int i = 0; i < amountOfAbsorbClips; i++)
		{
			orbAbsorbSource[i] 		= AddAudio(orbAbsorbClip, false, false, 0.3f);
		}
		
	}

	/// <summary>
	/// Runs every frame and calls one phase method each time, so each phase method works as a
	/// per-frame step and keeps its progress in the source states and flags.
	/// </summary>
	void Update (){

		if (gameManagerScript && gameManagerScript.enemySpawnerScript)
		{
			if (gameManagerScript.enemySpawnerScript.activeWave != null)
			{
				
				// Each branch needs both dropFromSkyMelee and dropFromSkyRange to be true. The
				// wave bounds are checked from low to high, so waves 0 to 3 give ice, 4 ice boss,
				// 5 and 6 electric, 7 electric boss, 8 fire and 9 fire boss. Wave 10 and above, or
				// either flag false, falls to the no-combat loop.
				if(gameManagerScript.enemySpawnerScript.activeWaveNum < 4 && gameManagerScript.dropFromSkyMelee & gameManagerScript.dropFromSkyRange)
				{
					PlayIce();
				}
				else
					if(gameManagerScript.enemySpawnerScript.activeWaveNum < 5 && gameManagerScript.dropFromSkyMelee & gameManagerScript.dropFromSkyRange)
				{
					PlayIceBoss();
				}
				else
					if(gameManagerScript.enemySpawnerScript.activeWaveNum < 7 && gameManagerScript.dropFromSkyMelee & gameManagerScript.dropFromSkyRange)
				{
					PlayElectric();
				}
				else
					if(gameManagerScript.enemySpawnerScript.activeWaveNum < 8 && gameManagerScript.dropFromSkyMelee & gameManagerScript.dropFromSkyRange)
				{
					PlayElectricBoss();
				}
				else
					if(gameManagerScript.enemySpawnerScript.activeWaveNum < 9 && gameManagerScript.dropFromSkyMelee & gameManagerScript.dropFromSkyRange)
				{
					PlayFire();
				}
				else
					if(gameManagerScript.enemySpawnerScript.activeWaveNum < 10 && gameManagerScript.dropFromSkyMelee & gameManagerScript.dropFromSkyRange)
				{
					PlayFireBoss();
				}
				else
				{
					PlayNoCombat();
				}
			}
			else
			{
				PlayNoCombat();
			}
		}
	}
	/// <summary>
	/// Pooled effect: plays the first idle source in the array and stops there. When every source
	/// is busy, the call makes no sound. The four cast methods below work the same way on their own
	/// pools.
	/// </summary>
	public void PlayOrbAbsorb()
	{
		for(int i = 0; i < amountOfAbsorbClips; i++)
		{
			if(!orbAbsorbSource[i].isPlaying)
			{
				
				orbAbsorbSource[i].Play();
				break;
			}		
		}
	}
	public void PlayNormalCast()
	{
		for(int i = 0; i < amountOfNormalCasts; i++)
		{
			if(!normalCastsSource[i].isPlaying)
			{
				
				normalCastsSource[i].Play();
				break;
			}		
		}
	}
	
	public void PlayFireCast()
	{
		for(int i = 0; i < amountOfFireCasts; i++)
		{
			if(!fireCastsSource[i].isPlaying)
			{
				
				fireCastsSource[i].Play();
				break;
			}		
		}
	}
	
	public void PlaySnowCast()
	{
		for(int i = 0; i < amountOfSnowCasts; i++)
		{
			if(!snowCastsSource[i].isPlaying)
			{
				
				snowCastsSource[i].Play();
				break;
			}		
		}
	}
	
	public void PlayElectricCast()
	{
		for(int i = 0; i < amountOfElectricCasts; i++)
		{
			if(!electricCastsSource[i].isPlaying)
			{
				
				electricCastsSource[i].Play();
				break;
			}		
		}
	}
	
	/// <summary>
	/// Crossfades from the electric boss loop into the fire intro, then moves on to the fire loop.
	/// Update calls it every frame while waves select fire.
	/// </summary>
	private void PlayFire()
	{
		if(musicEnabled)
		{
			// While the boss loop is still playing, this runs every frame. It keeps the intro's
			// sample position matched to the boss loop and turns off the boss loop's looping, so
			// the boss loop ends by the fade or by reaching the end of its clip.
			if(sourceElecBossLoop.isPlaying)
			{
				
				sourceFireOne.timeSamples = sourceElecBossLoop.timeSamples;
				sourceElecBossLoop.loop = false;
				playIntroFire = true;
			}
			
			// Fade step: the boss loop drops by volumeIncrement, and the intro takes the remainder
			// up to onVolume. When the boss loop reaches zero it is stopped, and the intro goes to
			// full volume.
			if(playIntroFire)
			{
				if(sourceElecBossLoop.isPlaying)
				{
					sourceElecBossLoop.volume -= volumeIncrement;
					
					if(sourceElecBossLoop.volume <= 0)
					{
						sourceElecBossLoop.Stop();
						sourceFireOne.volume = 1;
					}
					else
					{
						sourceFireOne.volume = onVolume - sourceElecBossLoop.volume;
					}
				}
				else
				{
					// The stopped boss loop is put back to volume 1 so that a later
					// PlayElectricBoss starts it at full volume. After that, the intro rises by
					// volumeIncrement per frame and is clamped at 1.
					sourceElecBossLoop.volume = 1;
					
					if(sourceFireOne.volume < 1)
					{
						sourceFireOne.volume += volumeIncrement;
						if(sourceFireOne.volume > 1)
						{
							sourceFireOne.volume = 1;
						}
					}
					
				}
				// fireIntroPlaying is set once, so the intro is started at most once and is not
				// restarted after it ends.
				if(!sourceFireOne.isPlaying && !fireIntroPlaying)
				{
					sourceFireOne.Play();
					fireIntroPlaying = true;
				}
				
				
				if(sourceFireOne.timeSamples >= clipFireOne.length)
				{
					playFireLoop = true;
					playIntroFire = false;
				}
			}
			
			// The fire loop starts only after the intro has stopped playing. Until then, the
			// intro's looping is turned off so that it ends.
			if(playFireLoop)
			{
				if(!sourceFireOne.isPlaying)
				{
					if(!sourceFireLoop.isPlaying)
					{
						sourceFireLoop.Play();
					}
				}
				else
				{
					sourceFireOne.loop = false;
				}
			}
			
		}
	}
	
	/// <summary>
	/// Unlike the pooled effects, this is gated by musicEnabled, uses a single source and is
	/// skipped while that source is already playing.
	/// </summary>
	public void PlayCharacterHit()
	{
		if (musicEnabled)
		{
			if (!onHitCharacterSource.isPlaying)
			{
				onHitCharacterSource.Play();
			}
			
		}
	}
	
	public void PlayEnemyHit()
	{
		for(int i = 0; i < amountOfEnemyHits; i++)
		{
			if(!onHitEnemySource[i].isPlaying)
			{
				onHitEnemySource[i].Play();
			}
		}
	}
	
	/// <summary>
	/// Runs every frame during the fire-boss wave. It stops the fire intro. If the fire loop is
	/// playing, it copies the loop's sample position into the boss loop and stops the loop, and on
	/// the next frame the boss loop is started.
	/// </summary>
	private void PlayFireBoss()
	{
		if(musicEnabled)
		{
			if(sourceFireOne.isPlaying)
			{
				sourceFireOne.Stop();
			}
			if(!sourceFireLoop.isPlaying) 
			{
				if(!sourceFireBossLoop.isPlaying) 
				{
					sourceFireBossLoop.Play();
				}
			}
			else
			{
				sourceFireBossLoop.timeSamples = sourceFireLoop.timeSamples;
				sourceFireLoop.Stop();
			}	
		}
	}


	
	/// <summary>
	/// Has the same steps as PlayFire, but fades the ice boss loop into the electric intro and
	/// hands over to the electric loop.
	/// </summary>
	private void PlayElectric()
	{
		if(musicEnabled)
		{
			if(sourceIceBossLoop.isPlaying)
			{
				sourceElecOne.timeSamples = sourceIceBossLoop.timeSamples;
				sourceIceBossLoop.loop = false;
				playIntroElectric = true;
			}
			

			if(playIntroElectric)
			{
				if(sourceIceBossLoop.isPlaying)
				{
					sourceIceBossLoop.volume -= volumeIncrement;
					
					if(sourceIceBossLoop.volume <= 0)
					{
						sourceIceBossLoop.Stop();
						sourceElecOne.volume = 1;
					}
					else
					{
						sourceElecOne.volume = onVolume - sourceIceBossLoop.volume;
					}
				}
				else
				{
					sourceIceBossLoop.volume = 1;
					
					if(sourceElecOne.volume < 1)
					{
						sourceElecOne.volume += volumeIncrement;
						if(sourceElecOne.volume > 1)
						{
							sourceElecOne.volume = 1;
						}
					}
					
				}
				if(!sourceElecOne.isPlaying && !elecIntroPlaying)
				{
					sourceElecOne.Play();
					elecIntroPlaying = true;
				}
				
				
				if(sourceElecOne.timeSamples >= clipElecOne.length)
				{
					playElectricLoop = true;
					playIntroElectric = false;
				}
			}
			
			if(playElectricLoop)
			{
				if(!sourceElecOne.isPlaying)
				{
					if(!sourceElecLoop.isPlaying)
					{
						sourceElecLoop.Play();
					}
				}
				else
				{
					sourceElecOne.loop = false;
				}
			}
		}
	}
	
	/// <summary>
	/// Has the same steps as PlayFireBoss, for the electric intro, loop and boss loop.
	/// </summary>
	private void PlayElectricBoss()
	{
		if(musicEnabled)
		{
			if(sourceElecOne.isPlaying)
			{
				sourceElecOne.Stop();
			}
			if(!sourceElecLoop.isPlaying)
			{
				if(!sourceElecBossLoop.isPlaying)
				{
					sourceElecBossLoop.Play();
				}	
			}
			else
			{
				sourceElecBossLoop.timeSamples = sourceElecLoop.timeSamples;
				sourceElecLoop.Stop();
			}	
		}
	}
	
	
	/// <summary>
	/// Has the same steps as PlayFire, but fades out the no-combat loop rather than a boss loop,
	/// and hands over to the ice loop. This makes it the entry point from calm music into the wave
	/// sequence.
	/// </summary>
	private void PlayIce()
	{
		if(musicEnabled)
		{
			if(sourceNoCombatLoop.isPlaying)
			{
				sourceIceOne.timeSamples = sourceNoCombatLoop.timeSamples;
				sourceNoCombatLoop.loop = false;
				playIntroIce = true;
			}

			
			if(playIntroIce)
			{
				if(sourceNoCombatLoop.isPlaying)
				{
					sourceNoCombatLoop.volume -= volumeIncrement;
					
					if(sourceNoCombatLoop.volume <= 0)
					{
						sourceNoCombatLoop.Stop();
						sourceIceOne.volume = 1;
					}
					else
					{
						sourceIceOne.volume = onVolume - sourceNoCombatLoop.volume;
					}
				}
				else
				{
					sourceNoCombatLoop.volume = 1;
					
					if(sourceIceOne.volume < 1)
					{
						sourceIceOne.volume += volumeIncrement;
						if(sourceIceOne.volume > 1)
						{
							sourceIceOne.volume = 1;
						}
					}
					
				}
				if(!sourceIceOne.isPlaying && !iceIntroPlaying)
				{
					sourceIceOne.Play();
					iceIntroPlaying = true;
				}


				if(sourceIceOne.timeSamples >= clipIceOne.length)
				{
					playIceLoop = true;
					playIntroIce = false;
				}
			}

			if(playIceLoop)
			{
				if(!sourceIceOne.isPlaying)
				{
					if(!sourceIceLoop.isPlaying)
					{
						sourceIceLoop.Play();
					}
				}
				else
				{
					sourceIceOne.loop = false;
				}
			}
			
		}
	}
	
	/// <summary>
	/// Has the same steps as PlayFireBoss, for the ice intro, loop and boss loop.
	/// </summary>
	private void PlayIceBoss()
	{
		if(musicEnabled)
		{
			if(sourceIceOne.isPlaying)
			{
				sourceIceOne.Stop();
			}
			if(!sourceIceLoop.isPlaying)
			{
				if(!sourceIceBossLoop.isPlaying)
				{
					sourceIceBossLoop.Play();
				}
				
			}
			else
			{
				sourceIceBossLoop.timeSamples = sourceIceLoop.timeSamples;
				sourceIceLoop.Stop();
			}	
		}
	}
	
	
	/// <summary>
	/// Stops every phase source and starts the no-combat loop if it is idle. It runs every frame
	/// while no wave is active or the drop flags are not both set.
	/// </summary>
	private void PlayNoCombat()
	{
		if(musicEnabled)
		{
			if(sourceElecOne.isPlaying)
			{
				sourceElecOne.Stop();
			}
			if(sourceElecLoop.isPlaying)
			{
				sourceElecLoop.Stop();
			}
			
			if(sourceElecBossLoop.isPlaying)
			{
				sourceElecBossLoop.Stop();
			}
			if(sourceIceOne.isPlaying)
			{
				sourceIceOne.Stop();
			}
			if(sourceIceLoop.isPlaying)
			{
				sourceIceLoop.Stop();
			}
			if(sourceIceBossLoop)
			{
				sourceIceBossLoop.Stop();
			}

			if(sourceFireOne.isPlaying)
			{
				sourceFireOne.Stop();
			}
			if(sourceFireLoop.isPlaying)
			{
				sourceFireLoop.Stop();
			}
			
			if(sourceFireBossLoop.isPlaying)
			{
				sourceFireBossLoop.Stop();
			}

			if(!sourceNoCombatLoop.isPlaying)
			{
				sourceNoCombatLoop.Play();
			}
			
		}
	}
	
	/// <summary>
	/// Each call adds a separate AudioSource component to this GameObject, so every source here is
	/// its own component on the same object.
	/// </summary>
	private AudioSource AddAudio(AudioClip clip, bool loop, bool playAwake, float volume)
	{
		AudioSource newAudio = gameObject.AddComponent<AudioSource>();
		newAudio.clip = clip;
		newAudio.loop = loop;
		newAudio.playOnAwake = playAwake;
		newAudio.volume = volume;
		return newAudio;
	}
}
