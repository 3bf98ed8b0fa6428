/*
 * Plays a timed splash sequence as a phase counter from 0 to 5 that Update advances, fading a
 * full-screen overlay's alpha and then starting the main menu. Begin must be called first, because
 * it resets the timers, sets the starting images and turns on isRunning. Every phase resets
 * currentTime when it ends, and all four fades share fadeUpTime. While phases 3 and 4 run, a
 * separate timer grows the ninja image.
 */
using UnityEngine;
using UnityEngine.UI;


/// <summary>
/// Sequence: fade in Syvator, hold, fade out, swap to the ninja with a sound, fade in, hold, fade
/// out, then start the main menu.
/// </summary>
public class SplashScreen : MonoBehaviour
{

    public Image TransitionImage;
    public Image Syvator;
    public Image NinjaImage;
    public GameObject NinjaScaleImage;
    public float fadeUpTime;
    public float syvatorTime;
    public float ninjaTime;
    /// <summary>
    /// Time spent in the current phase, reset to zero at each phase change.
    /// </summary>
    private float currentTime;
    /// <summary>
    /// The scale timer only advances during phases 3 and 4 and is clamped, so it carries over
    /// between them without resetting.
    /// </summary>
    private float currentScaleTime;
    public float scaleTime;
    /// <summary>
    /// Phases 0 to 5 animate, and 6 is reached after the final fade and matches no branch.
    /// </summary>
    private int currentPhase;
    private bool isRunning;
    public MainMenu mainMenu;
    public AudioClip ninjaSound;

    public void Begin()
    {
        //Sets the image active
        TransitionImage.gameObject.SetActive(true);
		Syvator.gameObject.SetActive(true);
        NinjaImage.gameObject.SetActive(false);
        isRunning = true;
        currentPhase = 0;
        currentTime = 0;
        currentScaleTime = 0f;
    }

    // Update is called once per frame
    void Update()
    {
        if (isRunning == true)
        {
            currentTime += Time.deltaTime;
            //phase 0: Fade in, overlay alpha from 1 to 0
            if (currentPhase == 0)
            {
                Color c = TransitionImage.color;
                // Lerp clamps t to 1, so overshooting on the last frame still gives alpha 0, and
                // with fadeUpTime 1 and currentTime 0.25 the alpha is 0.75.
                c.a = Mathf.Lerp(1.0f, 0, currentTime / fadeUpTime);
                TransitionImage.color = c;
                if (currentTime >= fadeUpTime)
                {
                    currentTime = 0;
                    currentPhase++;
                }
            }
            else if (currentPhase == 1)
            {
                //phase 1: Wait for syvator
                if (currentTime >= syvatorTime)
                {
                    currentTime = 0;
                    currentPhase++;
                }
            }
            else if (currentPhase == 2)
            {
                Color c = TransitionImage.color;
                // The overlay returns to opaque, and the image swap below happens only once the
                // screen is fully covered, which hides the change.
                c.a = Mathf.Lerp(0, 1.0f, currentTime / fadeUpTime);
                TransitionImage.color = c;
                if (currentTime >= fadeUpTime)
                {
                    currentTime = 0;
                    currentPhase++;
                    Syvator.gameObject.SetActive(false);
                    NinjaImage.gameObject.SetActive(true);
                    // PlayClipAtPoint plays the clip at half volume from a temporary source at the
                    // world origin.
                    AudioSource.PlayClipAtPoint(ninjaSound, Vector3.zero, 0.5f);

                }

            }
            else if (currentPhase == 3)
            {
                Color c = TransitionImage.color;
                c.a = Mathf.Lerp(1.0f, 0, currentTime / fadeUpTime);
                TransitionImage.color = c;
                if (currentTime >= fadeUpTime)
                {
                    currentTime = 0;
                    currentPhase++;
                }

            }
            else if (currentPhase == 4)
            {
                //phase 4: Wait for ninja
                if (currentTime >= ninjaTime)
                {
                    currentTime = 0;
                    currentPhase++;
                }
            }
            else if (currentPhase == 5)
            {
                //phase 5: Fade down
                Color c = TransitionImage.color;
                c.a = Mathf.Lerp(0, 1.0f, currentTime / fadeUpTime);
                TransitionImage.color = c;
                if (currentTime >= fadeUpTime)
                {
                    currentTime = 0;
                    currentPhase++;
                    // Deactivating this object stops further Update calls, and the splash images
                    // are hidden before the main menu starts.
                    this.gameObject.SetActive(false);  
                    Syvator.gameObject.SetActive(false);
                    NinjaImage.gameObject.SetActive(false);
                    mainMenu.Begin();
                }
            }
            // This is checked after the phase branch, so the same frame that enters phase 3
            // already starts scaling.
            if (currentPhase == 3 || currentPhase == 4)
            {
                currentScaleTime += Time.deltaTime;
                if (currentScaleTime > scaleTime)
                {
                    currentScaleTime = scaleTime;
                }
                
                Vector3 scale = NinjaScaleImage.transform.localScale;
                // SmoothStep eases in and out between 0.7 and 1, so halfway through scaleTime the
                // scale is 0.85.
                scale.x = Mathf.SmoothStep(0.7f, 1.0f, currentScaleTime / scaleTime);
                scale.y = Mathf.SmoothStep(0.7f, 1.0f, currentScaleTime / scaleTime);
                NinjaScaleImage.transform.localScale = scale;

            }
        }
    }
}
