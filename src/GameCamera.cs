/*
 * Keeps the camera above and behind the current player at one of three zoom distances picked with
 * the mouse wheel, acting only while the GameManager is in its Play state. Update turns wheel
 * input into cameraZoomSpeed, and FixedUpdate applies drag, adds the speed to displacement, snaps
 * the result to a limit and places the camera. SetCurrentPlayer must be called before play begins,
 * because FixedUpdate reads the player's position every step.
 */
using UnityEngine;

public class GameCamera : MonoBehaviour {

	[SerializeField]
	private float _zoomSpeed = 30.0f;

	[SerializeField]
	private float _ZoomLimit1 = 5f;
	[SerializeField]
	private float _ZoomLimit2 = 10f;
	[SerializeField]
	private float _ZoomLimit3 = 15f;

	[SerializeField]
	private float _zoomDrag = 0.90f;

	[SerializeField]
	public float _cameraZoomSpeed;

	[SerializeField]
	private float _displacement = 5.0f;
	private GameObject currentPlayer;
	private GameManager gameManager;
	

    private float zoomSpeed
    {
        get { return this._zoomSpeed; }
        set { this._zoomSpeed = value; }
    }
    public float ZoomLimit1
    {
        get { return this._ZoomLimit1; }
        set { this._ZoomLimit1 = value; }
    }
    public float ZoomLimit2
    {
        get { return this._ZoomLimit2; }
        set { this._ZoomLimit2 = value; }
    }
    public float ZoomLimit3
    {
        get { return this._ZoomLimit3; }
        set { this._ZoomLimit3 = value; }
    }
    private float zoomDrag
    {
        get { return this._zoomDrag; }
        set { this._zoomDrag = value; }
    }
    public float cameraZoomSpeed
    {
        get { return this._cameraZoomSpeed; }
        set { this._cameraZoomSpeed = value; }
    }
    public float displacement
    {
        get { return this._displacement; }
        set { this._displacement = value; }
    }

	void Start () 
	{
		GameObject gM = GameObject.FindGameObjectWithTag("Game Manager");
		gameManager = gM.GetComponent<GameManager>();
		currentPlayer = null;

		if (gameObject.audio)
		{
			gameObject.audio.Stop();
		}
	}
	
	void Update () 
	{
        switch (gameManager.currentState)
        {
            case GameManager.InGameStates.SetUp:
                break;
            case GameManager.InGameStates.Play:
                // The wheel is read each frame and its notches wait in the zoom speed for the next
                // physics step, as a frame can run none or several; none run while paused.
                if (Time.timeScale > 0)
                {
                    // The sign is flipped, so a positive wheel axis lowers the speed and moves the
                    // zoom toward ZoomLimit1.
                    float scrollinput = -Input.GetAxis("Mouse ScrollWheel") * zoomSpeed;
                    cameraZoomSpeed += scrollinput;
                }
                break;
            case GameManager.InGameStates.End:
                break;
        }
    }


    void FixedUpdate()
    {
        switch (gameManager.currentState)
        {
            case GameManager.InGameStates.SetUp:
                break;
            case GameManager.InGameStates.Play:
                {
                    // decceleration and zooming
                    // Drag below 1 makes the zoom speed fade each physics step, for example 0.9
                    // keeps 90% of it.
                    cameraZoomSpeed *= zoomDrag;
                    // The checks below snap displacement to the nearest limit, split at the
                    // midpoints between limits, which assumes ZoomLimit1 < ZoomLimit2 <
                    // ZoomLimit3; with limits 5, 10 and 15 the midpoints are 7.5 and 12.5, so 8
                    // becomes 10. Each snap zeroes the speed, so a scroll changes level only if
                    // one step carries displacement past a midpoint: from 10, a speed of 3 after
                    // drag reaches 13 and snaps to 15, while a speed of 2 reaches 12 and falls
                    // back to 10.
                    displacement += cameraZoomSpeed;
                    // incase it goes beyond thresholds
                    if (displacement < ZoomLimit1)
                    {
                        displacement = ZoomLimit1;
                        cameraZoomSpeed = 0;
                    }
                    else if (displacement > ZoomLimit1 && displacement < ZoomLimit1 + ((ZoomLimit2 - ZoomLimit1) / 2))
                    {
                        displacement = ZoomLimit1;
                        cameraZoomSpeed = 0;
                    }
                    else if (displacement > ZoomLimit1 + ((ZoomLimit2 - ZoomLimit1) / 2) && displacement < ZoomLimit2 + ((ZoomLimit3 - ZoomLimit2) / 2))
                    {
                        displacement = ZoomLimit2;
                        cameraZoomSpeed = 0;
                    }
                    else if (displacement > ZoomLimit2 + ((ZoomLimit3 - ZoomLimit2) / 2))
                    {
                        displacement = ZoomLimit3;
                        cameraZoomSpeed = 0;
                    }
                    // camera follows player

                    this.transform.position = new Vector3(currentPlayer.transform.position.x,
                                                          currentPlayer.transform.position.y + displacement,
                                                          currentPlayer.transform.position.z - displacement);
                    // The position above offsets y and z by the same displacement, so looking at
                    // the player gives a 45 degree downward view whose distance grows with
                    // displacement.
                    this.transform.LookAt(currentPlayer.transform.position);
                    break;
                }
            case GameManager.InGameStates.End:
                break;
        }
    }

    public void SetCurrentPlayer(GameObject player)
    {
		currentPlayer = player;
        // The start offset of 5 matches the default displacement, and FixedUpdate replaces it with
        // displacement in the next Play step.
        this.transform.position = new Vector3(player.transform.position.x, player.transform.position.y + 5, player.transform.position.z - 5);
        this.transform.LookAt(currentPlayer.transform.position);
    }

	public void StartMusic()
	{
		if (gameObject.audio)
		{
			// This plays the clip on this object's AudioSource, which Start stopped, on a loop.
			gameObject.audio.loop=true;
			gameObject.audio.Play();
		}
	}
}
