/*
 * Follows the player from an angled offset, easing in over three seconds at the start and into a
 * close side shot over two seconds once PlayerDied is called. Update cross-fades the music source
 * to the tantrum clip or back to the game music. LateUpdate places the camera after the frame's
 * movement, then adds a random shake while shake time remains.
 */
using System;
using UnityEngine;

public class LevelCamera : MonoBehaviour
{
	public Player player;
	public Vector3 CameraAngle;
	public float DistanceFromPlayer;

	private Camera levelCamera;
	private float shakeIntensity;
	private float shakeTimeLeft;
	private float shakesPerSecond;
	private float timeToNextShake;
	private Vector3 offsetPos;

	public float BeginTime;
	private float BeginTimeElapsed;
	public float EndTime;
	private float EndTimeElapsed;

	private bool IsPlayerDead;
	private float StartXPos;
	private float EndXPos;

	// Use this for initialization
	void Start()
	{
		goToClip = false;
		goToMusic = false;
		BeginTime = 3f;
		BeginTimeElapsed = 0f;

		EndTime = 2f;
		EndTimeElapsed = 0f;
		shakesPerSecond = 45.0f;
		timeToNextShake = 1.0f / shakesPerSecond;

		levelCamera = GetComponent<Camera>();
		IsPlayerDead = false;
		XOffset = 0f;

		// Maps the screen aspect from 4:3 to 16:9 onto 0 to 1. Lerp clamps, so wider or narrower
		// screens use the end values. The death shot offset is -0.4 at 4:3 and -0.6 at 16:9.
		float minRatio = 4.0f / 3.0f;
		float maxRatio = 16.0f / 9.0f;
		float difference = maxRatio - minRatio;


		float offset = levelCamera.aspect - minRatio;

		EndXPos = Mathf.Lerp(-0.4f, -0.6f, offset / difference);
		StartXPos = Mathf.Lerp(-1.74f, -1.94f, offset / difference);
	}

	bool goToClip;
	bool goToMusic;
	private float fadeTimeLeft;
	private const float timePerFade = 0.5f;
	private bool isFadingUp;

	AudioClip fadeToClip;
	public AudioClip gameMusic;
	public AudioSource music;
	/// <summary>
	/// Starts fading out the current track. Update then swaps in the clip and fades back up, taking
	/// 0.5 seconds each way. A later RestoreMusic call cancels this and starts a new fade out.
	/// </summary>
	public void FadeToMusic(AudioClip clip) {
		goToClip = true;
		goToMusic = false;
		fadeToClip = clip;

		isFadingUp = false;
		fadeTimeLeft = timePerFade;
	}

	public void RestoreMusic() {
		goToMusic = true;
		goToClip = false;
		isFadingUp = false;
		fadeTimeLeft = timePerFade;
	}

	void Update() {
		if (goToClip) {
			if (isFadingUp) {
				fadeTimeLeft += Time.deltaTime;
				if (fadeTimeLeft > timePerFade) {
					fadeTimeLeft = timePerFade;
				}

				music.volume = Mathf.Lerp(0, 1, fadeTimeLeft / timePerFade);

				// The exact comparison works because the time was clamped to timePerFade just
				// above.
				if (fadeTimeLeft == timePerFade) {
					goToClip = false;
				}
			} else {
				fadeTimeLeft -= Time.deltaTime;
				if (fadeTimeLeft < 0) {
					fadeTimeLeft = 0;
				}

				music.volume = Mathf.Lerp(1, 0, fadeTimeLeft / timePerFade);

				if (fadeTimeLeft == 0) {
					isFadingUp = true;
					music.clip = fadeToClip;
					music.Play();
				}
			}
		} else if (goToMusic) {
			if (isFadingUp) {
				fadeTimeLeft += Time.deltaTime;
				if (fadeTimeLeft > timePerFade) {
					fadeTimeLeft = timePerFade;
				}

				music.volume = Mathf.Lerp(0, 1, fadeTimeLeft / timePerFade);

				if (fadeTimeLeft == timePerFade) {
					goToMusic = false;
				}
			} else {
				fadeTimeLeft -= Time.deltaTime;
				if (fadeTimeLeft < 0) {
					fadeTimeLeft = 0;
				}

				music.volume = Mathf.Lerp(1, 0, fadeTimeLeft / timePerFade);

				if (fadeTimeLeft == 0) {
					isFadingUp = true;
					music.clip = gameMusic;
					music.Play();
				}
			}
		}
	}

	private float XOffset;
	void LateUpdate()
	{
		// Camera movement
		if (IsPlayerDead) {
			if (EndTimeElapsed < EndTime) {
				EndTimeElapsed += Time.deltaTime;

				if (EndTimeElapsed > EndTime) {
					EndTimeElapsed = EndTime;
				}

				// Over the two seconds, the camera moves in from 6 to 1.5 units, slides sideways
				// to EndXPos and tilts from 50 down to 25 degrees.
				DistanceFromPlayer = Mathf.SmoothStep(6f, 1.5f, EndTimeElapsed / EndTime);
				XOffset = Mathf.SmoothStep(0f, EndXPos, EndTimeElapsed / EndTime);
				CameraAngle.x = Mathf.SmoothStep(50f, 25f, EndTimeElapsed / EndTime);
			}
		} else {
			if (BeginTimeElapsed < BeginTime) {
				BeginTimeElapsed += Time.deltaTime;

				if (BeginTimeElapsed > BeginTime) {
					BeginTimeElapsed = BeginTime;
				}

				// Intro: over three seconds, pulls back from 2 to 6 units while tilting from 25 to
				// 50 degrees.
				DistanceFromPlayer = Mathf.SmoothStep(2f, 6f, BeginTimeElapsed / BeginTime);
				CameraAngle.x = Mathf.SmoothStep(25f, 50f, BeginTimeElapsed / BeginTime);
			}
		}

		transform.rotation = Quaternion.Euler(CameraAngle.x, CameraAngle.y, CameraAngle.z);
		transform.position = player.transform.position + new Vector3(XOffset, 0.5f, 0f);
		// Backs off along the camera's forward direction so it looks at a point half a unit above
		// the player.
		transform.position -= Quaternion.Euler(CameraAngle.x, CameraAngle.y, CameraAngle.z) * Vector3.forward * DistanceFromPlayer;

		//shake
		if (shakeTimeLeft > 0)
		{
			shakeTimeLeft -= Time.deltaTime;

			timeToNextShake -= Time.deltaTime;
			// A new random offset is picked about 45 times a second, held between picks, and
			// cleared once shake time runs out.
			if (timeToNextShake <= 0)
			{
				timeToNextShake = 1.0f / shakesPerSecond;
				offsetPos.x = UnityEngine.Random.Range(-shakeIntensity, shakeIntensity);
				offsetPos.y = UnityEngine.Random.Range(-shakeIntensity, shakeIntensity);
				offsetPos.z = UnityEngine.Random.Range(-shakeIntensity, shakeIntensity);
			}
		}
		else
		{
			offsetPos = Vector3.zero;
		}
		transform.position += offsetPos;
	}

	/// <summary>
	/// Shake durations add up across calls, while the intensity is replaced by the latest call.
	/// </summary>
	public void StartShake(float intensity, float time)
	{
		shakeIntensity = intensity;
		shakeTimeLeft += time;
	}

	public void PlayerDied()
	{
		IsPlayerDead = true;
	}
}
