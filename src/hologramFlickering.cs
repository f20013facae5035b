/*
 * Makes a sprite flicker: after a pause of 2 to 4 seconds it runs a burst of quick steps 25 to 50
 * ms apart, then pauses again. The cycle restarts on each OnEnable.
 */
using UnityEngine;
using System.Collections;

public class hologramFlickering : MonoBehaviour
{
    private UISprite sprite;
    private int state;

    // Use this for initialization
    void OnEnable()
    {
        sprite = GetComponent<UISprite>();
        state = 0;
        sprite.color = Color.white;

        StartCoroutine(changeState(Random.Range(2f, 4f)));
    }

    IEnumerator changeState(float time)
    {
        yield return new WaitForSeconds(time);
        if (state < 21)
        {
            if (state % 2 == 0)
            {
                sprite.color = new Color(1.0f, 1.0f, 1.0f, Random.Range(0.2f, 0.4f));
            }
            else
            {
                sprite.color = Color.white;
            }
            // Random.Range with ints excludes 3, so state grows by 1 or 2; this makes the
            // alternation irregular and the burst last 11 to 21 steps.
            state += Random.Range(1, 3);
            StartCoroutine(changeState(Random.Range(0.025f, 0.05f)));
        }
        else
        {
            state = 0;
            sprite.color = Color.white;
            StartCoroutine(changeState(Random.Range(2f, 4f)));
        }
    }
}
