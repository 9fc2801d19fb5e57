/*
 * Runs the title menu. Start makes a Text folder under the working directory, lays out the title,
 * two character images and three buttons from the screen size, and starts the menu music. OnGUI
 * draws these, and the buttons load scene 1, load scene 3 or quit; Escape also quits. The layout
 * is computed once, so it follows the screen size at Start only.
 */
using UnityEngine;
using System.IO;

public class Frontend : MonoBehaviour {

	string directory = Directory.GetCurrentDirectory();
	string textFilePath = @"\Text\" ;
	Rect startButtonPosition;
	Rect highScorePosition;
	Rect quitButtonPosition;
	public Texture2D goblinProblemTitle;
	public Rect titlePosition;
	public GUISkin customSkin;
	public Texture2D meleeCharacterTexture;
	public Rect meleeCharacterPosition;
	public Texture2D rangeCharacterTexture;
	public Rect rangeCharacterPosition;
	
	AudioSource menuIntroSource;
	AudioSource menuLoopSource;
	public AudioClip menuIntroClip;
	public AudioClip menuLoopClip;

	void Start () 
	{
		string path = directory + textFilePath;
        if (!Directory.Exists(path))
        {
            Directory.CreateDirectory(path);
        }

		// Buttons are 250 by 40, centred across and stacked from 40% of the height with gaps of 4%
		// of it; for a 1000 by 800 screen they sit at x 375 with tops at y 300, 372 and 444.
		startButtonPosition.width = 250;
		startButtonPosition.height = 40;
		startButtonPosition.x = (Screen.width * 0.5f) - (startButtonPosition.width * 0.5f);
		startButtonPosition.y = (Screen.height * 0.4f) - (startButtonPosition.height * 0.5f);

		highScorePosition.width = 250;
		highScorePosition.height = 40;
		highScorePosition.x = (Screen.width * 0.5f) - (highScorePosition.width * 0.5f);
		highScorePosition.y = (Screen.height * 0.4f) - (highScorePosition.height * 0.5f) + startButtonPosition.height + (Screen.height * 0.04f);

		quitButtonPosition.width = 250;
		quitButtonPosition.height = 40;
		quitButtonPosition.x = (Screen.width * 0.5f) - (quitButtonPosition.width * 0.5f);
		quitButtonPosition.y = (Screen.height * 0.4f) - (quitButtonPosition.height * 0.5f) + highScorePosition.height + startButtonPosition.height + (Screen.height * 0.08f);

		if (meleeCharacterTexture)
		{
			// Images are drawn at their own size, centred at 15% and 85% of the width and at half
			// the height.
			meleeCharacterPosition.x = (Screen.width * 0.15f) - (meleeCharacterTexture.width * 0.5f);
			meleeCharacterPosition.y = (Screen.height * 0.5f) - (meleeCharacterTexture.height * 0.5f);
			meleeCharacterPosition.width = meleeCharacterTexture.width;
			meleeCharacterPosition.height = meleeCharacterTexture.height;
		}

		if (rangeCharacterTexture)
		{
			rangeCharacterPosition.x = (Screen.width * 0.85f) - (rangeCharacterTexture.width * 0.5f);
			rangeCharacterPosition.y = (Screen.height * 0.5f) - (rangeCharacterTexture.height * 0.5f);
			rangeCharacterPosition.width = rangeCharacterTexture.width;
			rangeCharacterPosition.height = rangeCharacterTexture.height;
		}

		if (goblinProblemTitle)
		{
			titlePosition.y = (Screen.height * 0.2f) - (goblinProblemTitle.height * 0.5f);
			titlePosition.x = (Screen.width * 0.5f) - (goblinProblemTitle.width * 0.5f);
			titlePosition.width = goblinProblemTitle.width;
			titlePosition.height = goblinProblemTitle.height;
		}

		if (menuIntroClip)
		{
			// The intro plays once, while the loop is only created here and left for Update to
			// start.
			menuIntroSource = AddAudio(menuIntroClip, false, true, 1);
			menuIntroSource.Play();
		}
		
		if (menuLoopClip)
		{
			menuLoopSource = AddAudio(menuLoopClip, true, false, 1);
		}
	}
	
	void Update () 
	{
		// Once the intro has stopped and the loop is not playing, the loop starts; this reads both
		// sources, so a loop clip must be set whenever an intro clip is.
		if (menuIntroClip && !menuIntroSource.isPlaying && !menuLoopSource.isPlaying)
		{
			menuLoopSource.Play();
		}
		if (Input.GetKey(KeyCode.Escape))
		{
			Application.Quit();
		}
	}

    void OnGUI()
    {
		if (customSkin)
		{
			// The skin is set inside OnGUI so that it applies to the controls drawn in this call.
			GUI.skin = customSkin;
		}

		if (meleeCharacterTexture) { GUI.DrawTexture(meleeCharacterPosition, meleeCharacterTexture); }

		if (rangeCharacterTexture) { GUI.DrawTexture(rangeCharacterPosition, rangeCharacterTexture); }

		if (goblinProblemTitle) { GUI.DrawTexture(titlePosition, goblinProblemTitle); }

		if (GUI.Button(startButtonPosition, "Start"))
		{
			Application.LoadLevel(1);
		}

		if (GUI.Button(highScorePosition, "High Score"))
		{
			Application.LoadLevel(3);
		}

		if (GUI.Button(quitButtonPosition, "Quit"))
		{
			Application.Quit();
		}
    }

	private AudioSource AddAudio (AudioClip clip, bool loop, bool playAwake, float volume)
	{
		// Each call adds a separate AudioSource to this object, so the intro and the loop play
		// independently.
		AudioSource newAudio = gameObject.AddComponent<AudioSource>();
		newAudio.clip = clip;
		newAudio.loop = loop;
		newAudio.playOnAwake = playAwake;
		newAudio.volume = volume;
		return newAudio;
	}
}
