/*
 * Spiked box that, when angle is nonzero, turns by angle degrees in one eased step every timeStep
 * seconds. When shouldBounce is set, it also dips and springs back after the player lands on its
 * top face. Update drives both motions: timer and toSin control the turn, and anim controls the
 * dip (0 idle, 1 sinking, 2 returning). OnCollisionEnter2D starts the dip.
 */
using UnityEngine;

public class cajaPinchos : MonoBehaviour
{
    public float angle = 90;
    public float velocity = 1f;
    public bool shouldBounce;
    public float timeStep = 1f;
    private float timer;
    private float toSin;
    private float actualAngle;
    private int anim;
    private float iniY;
    private float yVelocity;
    private float smoothTime = 0.25f;


    private AudioSource sonido; 


    // Use this for initialization
    void Start()
    {
        timer = Time.time + timeStep;
        actualAngle = transform.eulerAngles.z;
        iniY = transform.position.y;

	    sonido = GetComponent<AudioSource>();
	    // With the default sfxVolume of 3 this gives 0.375.
	    sonido.volume = gameData.sfxVolume / 8.0f;
    }

    // Update is called once per frame
    void Update()
    {
        if (angle != 0)
        {
            if (Time.time > timer)
            {
                // Adds about velocity*0.9*deltaTime each frame, so with velocity 1 at 50 fps the
                // turn takes roughly 56 frames.
                toSin += Mathf.Sin((Time.deltaTime) * velocity * 0.9f);
                if (toSin > 1)
                {
                    toSin = 1;
                }
                transform.eulerAngles = new Vector3(0, 0, actualAngle + toSin * angle);
                // Once the turn is complete, the reached angle becomes the new base and the wait
                // starts again.
                if (toSin >= 1)
                {
                    actualAngle = transform.eulerAngles.z;
                    timer = Time.time + timeStep;
                    toSin = 0;
                }
            }
        }

        if (anim == 1)
        {
            // Moves a quarter of the remaining gap each frame, so the 0.19 test ends the dip
            // before the 0.2 target that the lerp only approaches.
            transform.position = new Vector3(transform.position.x, Mathf.Lerp(transform.position.y, iniY - 0.2f, smoothTime), 0);
            if (transform.position.y <= iniY - 0.19f)
            {
                anim = 2;
                yVelocity = 0;
            }
        }
        else if (anim == 2)
        {
            transform.position = new Vector3(transform.position.x, Mathf.SmoothDamp(transform.position.y, iniY , ref yVelocity, smoothTime), 0);
            if (transform.position.y >= iniY - 0.01f)
            {
                anim = 0;
            }
        }

    }

    void OnCollisionEnter2D(Collision2D col)
    {
        if (shouldBounce)
        {
            if (col.gameObject.name == "player")
            {
                // True only when the box is within 45 degrees of upright or upside down: z=30
                // gives 75 and passes, z=90 gives 135 and fails.
                if ((transform.eulerAngles.z + 45) % 180 < 90)
                {
                    bool shouldPlay = false;

                    for (int n = col.contacts.Length - 1; n >= 0; n--)
                    {
                        if (col.contacts[n].point.y > transform.position.y)
                        {
                            shouldPlay = true;
                            // Setting n to -1 ends the loop after the first contact found above
                            // the centre.
                            n = -1;
                        }
                    }

                    if (shouldPlay)
                    {
                        if (!sonido.isPlaying)
                        {
                            sonido.Play();
                        }
                        anim = 1;
                    }
                }
            }
        }
    }
}
