/*
 * Fades an overlay image up to opaque, invokes a caller's callback while the screen is fully
 * covered, then fades back out and deactivates itself. StartTransition stores the callback, resets
 * to phase 0 and activates the object so that Update runs the fade each frame.
 */
using UnityEngine;
using UnityEngine.UI;

/* This class is to handle screen transitions between screens
 * 
 */
public class Transition : MonoBehaviour {

    //currentPhase -1 = none, 0 = fadingUp, 1 = fadingDown
    int currentPhase = -1;
    float FadeTime;
    float currentTime;
    
    public Image image;

    //Callback declaration
    public delegate void Callback();

    Callback handler;

    void Start () {
        // Each direction of the fade lasts half a second.
        FadeTime = 0.5f;
        currentTime = 0;

    }

    //Initiator
    public void StartTransition(Callback callbackHandler)
    {
        //Method for starting handling transitions
        handler = callbackHandler;
        currentPhase = 0;
        currentTime = 0;
        Color c = image.color;
        //set alpha 0
        c.a = 0;
        this.gameObject.SetActive(true);

    }


	void Update () {
        //fade up
        if(currentPhase == 0)
        {
            currentTime += Time.deltaTime;
            if(currentTime >= FadeTime)
            {
                // Clamping makes the equality check below exact, so the phase ends on the frame
                // when time reaches FadeTime.
                currentTime = FadeTime;
            }
            Color c = image.color;
            c.a = Mathf.Lerp(0, 1.0f, currentTime / FadeTime);
            image.color = c;

            //check if current time is max
            if(currentTime == FadeTime)
            {
                currentTime = 0;
                currentPhase = 1;
                // The handler runs once, while the screen is fully covered, and it must not be
                // null or the call throws.
                handler();
            }
        }
        else if(currentPhase == 1)
        {
            currentTime += Time.deltaTime;
            if (currentTime >= FadeTime)
            {
                currentTime = FadeTime;
            }
            Color c = image.color;
            c.a = Mathf.Lerp(1, 0.0f, currentTime / FadeTime);
            image.color = c;
            if (currentTime == FadeTime)
            {
                currentTime = 0;
                currentPhase = -1;
                // Deactivation stops Update until the next StartTransition.
                this.gameObject.SetActive(false);
            }

        }
	}
}
