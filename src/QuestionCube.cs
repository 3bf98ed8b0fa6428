/*
 * Animates the prize cube in the toy chest. StartCube arms a one-second delay, after which the
 * cube spins, rises 1.5 units above yPos over 1.5 seconds, and then bobs at the top. Reset puts it
 * back at yPos and stops the animation. CreateExplosion plays the sound and spawns the explosion
 * prefab at the cube's position.
 */
using UnityEngine;

public class QuestionCube : MonoBehaviour
{
    private float waitTimeLeft;
    private float upDistance;
    public float yPos;
    private float upTimeLeft;
    private float upTime;
    private bool IsStarted;
    private float time;
    public GameObject explosionTemplate;
    public AudioClip soundEffect;

    public void Reset()
    {
        var pos = this.transform.position;
        pos.y = yPos;
        this.transform.position = pos;
        // Only height and the started flag are reset; the rotation keeps its last value.
        IsStarted = false;
    }

    public void StartCube()
    {
        waitTimeLeft = 1.0f;
        IsStarted = true;
        upTimeLeft = 1.5f;
        upTime = 1.5f;
        time = 0;
        upDistance = 1.5f;

    }



    public void CreateExplosion()
    {
        AudioSource.PlayClipAtPoint(soundEffect, this.transform.position);
        Instantiate(explosionTemplate, this.transform.position, Quaternion.identity);

    }

    // Update is called once per frame
    void Update()
    {
        if (IsStarted)
        {

            if (waitTimeLeft > 0)
            {
                waitTimeLeft -= Time.deltaTime;
            }
            else
            {

                // The spin axis drifts with three phase-shifted absolute sines, and the angle
                // advances 100 degrees per second.
                this.transform.Rotate(new Vector3(Mathf.Abs(Mathf.Sin(Time.time)), Mathf.Abs(Mathf.Sin(Time.time + 1.5f)), Mathf.Abs(Mathf.Sin(Time.time + 3.0f))), Time.deltaTime * 100.0f);
                if (upTimeLeft > 0)
                {
                    upTimeLeft -= Time.deltaTime;
                    if (upTimeLeft < 0)
                        upTimeLeft = 0;

                    var pos = this.transform.position;
                    // Progress runs from 0 to 1 as upTimeLeft falls; with 0.75 s left of 1.5, the
                    // cube is halfway, at yPos + 0.75.
                    pos.y = Mathf.Lerp(yPos, yPos + upDistance, (upTime - upTimeLeft) / upTime);
                    this.transform.position = pos;
                }
                else
                {
                    time += Time.deltaTime;
                    var pos = this.transform.position;
                    // Bobs 0.1 units above and below the top, with a period of about 3.14 seconds.
                    pos.y = yPos + upDistance + Mathf.Sin(time * 2.0f) / 10.0f;
                    this.transform.position = pos;
                }
            }
        }
    }
}
