/*
 * Cycles an Image through the first four sprites, switching every 0.05 seconds and looping, so one
 * full cycle takes 0.2 seconds.
 */
using UnityEngine;
using UnityEngine.UI;

public class TantrumAnimator : MonoBehaviour {

    public Sprite[] sprites;
    public float timeLeft = 0;
    public int currentImage = 0;

    // Update is called once per frame
    void Update () {

        timeLeft -= Time.deltaTime;
        if (timeLeft <= 0)
        {
            timeLeft = 0.05f;
            currentImage++;
            // Only indices 0 to 3 are shown, so sprites needs at least four entries.
            if (currentImage > 3)
                currentImage = 0;
            this.GetComponent<Image>().sprite = sprites[currentImage];
        }
		
	}


}
