// Replacement for the NGUI interface library's tweens: they run on unscaled time, so they move
// while the game is paused, and turn themselves off at the end, then call onFinished.
using System;
using UnityEngine;

public abstract class UITweener : MonoBehaviour {
	public float duration = 0.5f;
	/// <summary>0 at from, 1 at to.</summary>
	public float tweenFactor;
	public Action onFinished;
	private int direction = 1;

	public void PlayForward() { Play(1); }
	public void PlayReverse() { Play(-1); }
	public void ResetToBeginning() { tweenFactor = 0; }
	public abstract void SetStartToCurrentValue();
	protected abstract void Sample(float factor);

	private void Play(int dir) {
		direction = dir;
		enabled = true;
	}

	void Update() {
		tweenFactor = Math.Clamp(tweenFactor + direction * Time.unscaledDeltaTime / duration, 0f, 1f);
		Sample(tweenFactor);
		if (tweenFactor == (direction > 0 ? 1f : 0f)) {
			enabled = false;
			if (onFinished != null) onFinished();
		}
	}
}

public class TweenPosition : UITweener {
	public Vector3 from, to;
	public override void SetStartToCurrentValue() { from = transform.localPosition; }
	protected override void Sample(float f) { transform.localPosition = from + (to - from) * f; }
}

public class TweenScale : UITweener {
	public Vector3 from, to = Vector3.one;
	public override void SetStartToCurrentValue() { from = transform.localScale; }
	protected override void Sample(float f) { transform.localScale = from + (to - from) * f; }
}

/// <summary>Fades the widget on its object; with none, the value is kept here.</summary>
public class TweenAlpha : UITweener {
	public float from, to = 1, value = 1;

	public override void SetStartToCurrentValue() { from = value; }

	protected override void Sample(float f) {
		value = from + (to - from) * f;
		UIWidget widget = GetComponent<UIWidget>();
		if (widget != null) widget.alpha = value;
	}
}
