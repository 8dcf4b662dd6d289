/*
 * Reads GameManager.GM.currGState every frame to drive the player body. In play it handles mouse
 * or touch input: the body tilts by ±rotAngle and is pushed along its own up direction. In paused,
 * notStarted and revEffect the Rigidbody2D is frozen as Static. A fall below the camera bottom or
 * the start position, or a set didHitBlock, switches the state to gameOver. The gameOver coroutine
 * is then started once, saves scores in normal or challenge mode, and shows the game-over UI.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SocialPlatforms;

public class PlayerMovement : MonoBehaviour
{
	public float horzSpeed;
	public float vertSpeed;
	public float rotAngle;
	public ParticleSystem flame;
	public bool didHitBlock;
	public GameObject gameOverPanel;
	public GameObject pausePanel;
	public GameObject pauseButton;
	public GameObject scoreUI;
	public GameObject stageUI;
	public Animator blackScreen;
	public Transform childObj;
	public Transform startPos;

	public Text vel;

	/// <summary>
	/// Half the camera's visible height and width in world units, read once in Start. Later camera
	/// size or aspect changes are not picked up.
	/// </summary>
	private float vertExtent;
	private float horzExtent;
	private Rigidbody2D rb;
	private Vector3 playerPos;
	private Vector3 rot;
	private bool right;

	private bool isGameOver;

	float heldTime;
	float currTime;
	void Start()
	{
		rb = GetComponent<Rigidbody2D>();
		// True means the game-over sequence has not run yet. gameOver sets it to false so the
		// coroutine starts once per life.
		isGameOver = true;
		vertExtent = Camera.main.orthographicSize;
		// Example: orthographicSize 5 and aspect 0.5625 give horzExtent 2.8125, so clampPlayer
		// keeps x within [-2.3125, 2.3125].
		horzExtent = vertExtent * Camera.main.aspect;

		rot = transform.eulerAngles;
	}

	void Update()
	{
		vel.text = rb.velocity.y.ToString();
		if (GameManager.GM.currGState == GameManager.gameStates.play)
		{
			movement();
		}

		if (GameManager.GM.currGState == GameManager.gameStates.paused ||
			GameManager.GM.currGState == GameManager.gameStates.notStarted ||
			GameManager.GM.currGState == GameManager.gameStates.revEffect)
		{
			rb.bodyType = RigidbodyType2D.Static;
		}
		else if (GameManager.GM.currGState == GameManager.gameStates.play)
		{
			rb.bodyType = RigidbodyType2D.Dynamic;
		}
		else if (GameManager.GM.currGState == GameManager.gameStates.gameOver)
		{
			// In gameOver the capsule becomes a trigger, so the player passes through obstacles
			// instead of colliding.
			GetComponent<CapsuleCollider2D>().isTrigger = true;
		}

		clampPlayer();

		if (transform.position.y <= Camera.main.transform.position.y - vertExtent ||
			transform.position.y < startPos.position.y)
		{
			didHitBlock = false;
			GameManager.GM.currGState = GameManager.gameStates.gameOver;
		}
		if (didHitBlock)
		{
			GameManager.GM.currGState = GameManager.gameStates.gameOver;
		}

		if (GameManager.GM.currGState == GameManager.gameStates.gameOver)
		{
			pausePanel.SetActive(false);
			// gameOver hides pauseButton. Together with isGameOver, this guard keeps later frames
			// from starting the coroutine again.
			if (isGameOver && pauseButton.activeInHierarchy)
			{
				StartCoroutine(gameOver());
			}
		}
	}

	void clampPlayer()
	{
		playerPos = transform.position;
		playerPos.x = Mathf.Clamp(playerPos.x, (-horzExtent) + 0.5f, horzExtent - 0.5f);
		transform.position = playerPos;
	}

	void moveHorzM()
	{
		rb.AddForce(Vector2.zero);
		Vector2 move = transform.up;
		// Scaled by deltaTime and applied only while upward speed is below 7, which caps how fast
		// repeated taps can launch the body.
		Vector2 force = move * vertSpeed * 4 * Time.deltaTime;
		if (rb.velocity.y < 7)
		{
			rb.AddForce(force, ForceMode2D.Force);
		}
	}
	void moveHorz()
	{
		// The desktop push is five times vertSpeed per tap and has no velocity cap, unlike the
		// touch path.
		Vector2 force = (transform.up * vertSpeed * 5 * Time.deltaTime);
		rb.AddForce(force, ForceMode2D.Force);

		// Stopping before Play restarts the flame effect on every tap. At stage 0 the flame stays
		// off.
		if (flame.isPlaying)
		{
			flame.Stop();
		}

		if (PersistantManager.PM._currStage > 0)
		{
			flame.Play();
		}
	}

	void rotZ(int i)
	{
		// Only z is replaced, and x and y keep their Start values. i = 1 gives +rotAngle degrees
		// (counter-clockwise), and i = -1 gives the mirror tilt.
		rot.z = (rotAngle * i);
		transform.rotation = Quaternion.Euler(rot);
	}

	void movement()
	{
		if (SystemInfo.deviceType == DeviceType.Desktop)
		{
			if (Input.GetMouseButtonDown(0))
			{
				right = false;
				rotZ(1);
				moveHorz();
				AudioManager.AM.playClip("tap");
			}
			else if (Input.GetMouseButtonDown(1))
			{
				right = true;
				rotZ(-1);
				moveHorz();
				AudioManager.AM.playClip("tap");
			}
		}

		if (SystemInfo.deviceType == DeviceType.Handheld)
		{
			if (Input.touchCount > 0)
			{
				Touch touch = Input.GetTouch(0);
				if (touch.phase == TouchPhase.Began)
				{
					AudioManager.AM.playClip("tap");
					heldTime = 0;

					// Screen.width / 2 is integer division (1081 gives 540). A touch exactly on
					// the midline matches neither branch: it gets sound and flame but no tilt or
					// push.
					if (touch.position.x < Screen.width / 2)
					{
						right = false;
						rotZ(1);
						moveHorzM();
					}
					else if (touch.position.x > Screen.width / 2)
					{
						right = true;
						rotZ(-1);
						moveHorzM();
					}

					if (flame.isPlaying)
					{
						flame.Stop();
					}

					if (PersistantManager.PM._currStage > 0)
					{
						flame.Play();
					}
				}
				else if (touch.phase == TouchPhase.Ended)
				{
					// On release, a small sideways force of 0.3 × vertSpeed × deltaTime is applied
					// toward the touched half, negative x for the left half.
					Vector2 tilt;

					if (touch.position.x < Screen.width / 2)
					{
						tilt = new Vector2((vertSpeed * -0.3f), 0) * Time.deltaTime;
						rb.AddForce(tilt, ForceMode2D.Force);
					}
					else
					{
						tilt = new Vector2((vertSpeed * 0.3f), 0) * Time.deltaTime;
						rb.AddForce(tilt, ForceMode2D.Force);
					}

				}
				else if (touch.phase == TouchPhase.Stationary)
				{
					Vector2 move = transform.up;
					heldTime += Time.deltaTime;

					if (touch.position.x < Screen.width / 2)
					{
						right = false;
						rotZ(1);
					}
					else if (touch.position.x > Screen.width / 2)
					{
						right = true;
						rotZ(-1);
					}


					// A held touch thrusts every frame, weighting x by 0.2 and y by 0.36 of
					// vertSpeed, but only while upward speed is under 10.
					Vector2 force = new Vector2(move.x * vertSpeed * 0.2f, move.y * vertSpeed * 0.36f) * Time.deltaTime;
					if (rb.velocity.y < 10)
					{
						rb.AddForce(force, ForceMode2D.Force);
					}
				}
			}
		}
	}

	IEnumerator gameOver()
	{
		isGameOver = false;
		yield return new WaitForSeconds(0.7f);

		// Normal mode updates the stored high score, the leaderboard and the user record.
		// Challenge mode raises challengeManager's best score before posting it, so the post
		// carries this run's result.
		if (PersistantManager.PM.currGS == PersistantManager.GameState.normal)
		{
			PersistantManager.PM.CheckForHighScore();
			PlayServicesManager.GPS.sendToLeaderBoard();

			UserManager.UM.highScore = PersistantManager.PM.highScore;
			UserManager.UM.UpdateDetails();
		}
		else if (PersistantManager.PM.currGS == PersistantManager.GameState.challenge)
		{
			challengeManager.CM.CheckHighScore();
			challengeManager.CM.updateToDB();
		}
		
		AudioManager.AM.playClip("dead");
		blackScreen.SetTrigger("Ptrue");
		gameOverPanel.SetActive(true);
		pauseButton.SetActive(false);
		scoreUI.SetActive(false);
		stageUI.SetActive(false);
	}
}
