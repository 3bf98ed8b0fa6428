/*
 * Captures a selfie by rendering a dedicated camera once, then plays a white flash fade and a
 * tilt-and-shrink animation on the displayed image. ShareSelfie copies the selfie render texture
 * to a PNG on disk and hands that file to the native share sheet. TakeSelfie only resets the two
 * elapsed timers; Update drives both animations each frame while an elapsed value is below its
 * duration. Start sets both durations to 0.7 seconds, and until then Update animates nothing.
 */
using UnityEngine;
using UnityEngine.UI;
using System.IO;

public class Selfie : MonoBehaviour {

	public RenderTexture selfie;
	public Text text;
	AndroidUltimatePluginController androidUltimatePluginController;
	public Camera selfieCam;
	public GameObject SelfieTutorial;
	/// <summary>
	/// Each elapsed value counts up to its duration and is clamped there, so setting it to zero
	/// restarts that animation.
	/// </summary>
	float flashTime,flashTimeElapsed;
	float moveTime, moveTimeElapsed;
	/// <summary>
	/// Z-rotation endpoints in degrees, either -3 to 3 or 3 to -3.
	/// </summary>
	float rotateFromImage, rotateToImage;
	public GameObject selfieImage;
	public Image flashImage;
	public AudioClip cameraShutterSFX;

	void Start(){
		// The tutorial is shown only once because the flag is set to 1 and saved immediately.
		if (PlayerData.SelfieTutorial == 0) {
			SelfieTutorial.SetActive (true);
			PlayerData.SelfieTutorial = 1;
			PlayerData.Save ();
		}
		androidUltimatePluginController = AndroidUltimatePluginController.GetInstance ();
		androidUltimatePluginController.SetDebug (false);
		flashTime = 0.7f;
		moveTime = 0.7f;
	}

	public void TakeSelfie(){
		// Render draws the camera once on demand, and the camera stays disabled otherwise so it
		// does not render every frame.
		selfieCam.gameObject.SetActive (true);
		selfieCam.Render ();
		selfieCam.gameObject.SetActive (false);
		flashTimeElapsed = 0;
		moveTimeElapsed = 0;
		// Random.value lies in [0, 1], so each tilt direction is picked about half the time.
		if (Random.value > 0.5f) {
			rotateFromImage = -3;
			rotateToImage = 3;
		} else {
			rotateFromImage = 3;
			rotateToImage = -3;
		}
		flashImage.gameObject.SetActive (true);
		AudioSource.PlayClipAtPoint(cameraShutterSFX, Vector3.zero);
	}

		//converts raw data to texture png
	public void ShareSelfie(){

		Texture2D tex = new Texture2D(1000,1000, TextureFormat.RGB24,false);
		// ReadPixels copies from the active render texture, so selfie is made active for the read
		// and then cleared.
		RenderTexture.active = selfie;
		tex.ReadPixels(new Rect(0,0,1000,1000), 0, 0);
		RenderTexture.active = null;
		
		//converts texture to bytearray, saves image to persistent data storage
		var screenShot = tex.EncodeToPNG();
		Destroy(tex);

		var path = Application.persistentDataPath + "/Screenshots/selfie.png";
		// CreateDirectory does nothing if the folder already exists, and the fixed file name means
		// each share overwrites the previous selfie.
		Directory.CreateDirectory(string.Format("{0}/Screenshots",Application.persistentDataPath));
		File.WriteAllBytes(path, screenShot);
		
		//creates ShareSheet using native plugin, attaches image
		VoxelBusters.NativePlugins.ShareSheet shareSheet = new VoxelBusters.NativePlugins.ShareSheet ();
		shareSheet.Text = "Check out my Ninja Baby!";
		shareSheet.AttachImageAtPath(path);

		NPBinding.UI.SetPopoverPointAtLastTouchPosition();
		NPBinding.Sharing.ShowView(shareSheet, null);
	}

	void Update() {

		if (flashTimeElapsed < flashTime) {
			flashTimeElapsed += Time.deltaTime;
			Color c = flashImage.color;
			// On the last frame elapsed is clamped so alpha lands exactly on 0, and the flash
			// overlay is then hidden.
			if (flashTimeElapsed > flashTime) {
				flashTimeElapsed = flashTime;
				flashImage.gameObject.SetActive(false);
			}
			c.a = Mathf.Lerp (1f, 0, flashTimeElapsed / flashTime);
			flashImage.color = c;
		}

		if (moveTimeElapsed < moveTime) {
			moveTimeElapsed += Time.deltaTime;
			if (moveTimeElapsed > moveTime) {
				moveTimeElapsed = moveTime;
			}

			Quaternion q = selfieImage.transform.rotation;
			Vector3 euler = q.eulerAngles;
			euler.z = Mathf.Lerp(rotateFromImage, rotateToImage, moveTimeElapsed / moveTime);
			q.eulerAngles = euler;
			selfieImage.transform.rotation = q;

			Vector3 scale = selfieImage.transform.localScale;
			// Scale shrinks from 1.5 to 1, so at 0.35 seconds of a 0.7 second move it is 1.25.
			scale.x = Mathf.Lerp (1.5f, 1, moveTimeElapsed / moveTime);
			scale.y = Mathf.Lerp (1.5f, 1, moveTimeElapsed / moveTime);
			selfieImage.transform.localScale = scale;
		}
	}

}
