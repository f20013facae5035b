/*
 * Auto-scrolls a credits panel upward until its clip offset reaches -1055. It pauses whenever the
 * user drags and resumes three seconds after the last drag.
 */
using UnityEngine;
using System.Collections;

public class creditsScroll : MonoBehaviour
{
    private UIScrollView scrollView;
    private UIPanel panel;
	private bool auto;

	void Awake ()
	{
		panel = GetComponent<UIPanel>();
		scrollView = GetComponent<UIScrollView>();
		// Subscribed in Awake, which runs before OnEnable, so scrollView is set before OnEnable
		// uses it.
		scrollView.onDragStarted += changeState;
	}

	void OnEnable()
	{ 
		scrollView.ResetPosition();
		auto = true;
	}
	
	void OnDisable()
	{ 
		auto = false;
	}

    void Update()
    {
        if (auto)
        {
			if (panel.clipOffset.y > -1055)
			{
				// Moves by deltaTime/6 each frame.
				scrollView.MoveAbsolute(new Vector3(0, Time.deltaTime/6, 0));
			}

			else
			{
				auto = false;
			}
        }
    }

    void changeState()
    {
		auto = false;
		// A new drag restarts the timer, so scrolling resumes 3 seconds after the last drag.
		StopCoroutine("change");
		StartCoroutine("change");
    }

	IEnumerator change()
	{
		yield return new WaitForSeconds(3);
		auto = true;
	}
}
