// Replacement for the NGUI interface library's widgets and scrolling (global namespace, as the
// library is): labels, sprites, textures, panels, scroll views, centring and buttons, with only
// the members the game's scripts and the host call.
using System;
using UnityEngine;

public class UIWidget : MonoBehaviour {
	public Color color = Color.white;
	public float alpha { get { return color.a; } set { color.a = value; } }
}

public class UILabel : UIWidget {
	public string text = "";
}

public class UISprite : UIWidget {
	public string spriteName;
}

public class UITexture : UIWidget {
	public Texture mainTexture;
}

public class UIPanel : MonoBehaviour {
	public Vector2 clipOffset;
}

/// <summary>The interface is 640 units tall and 2 world units high: one world unit moves the
/// content 320 units and the panel's clip offset as much the other way.</summary>
public class UIScrollView : MonoBehaviour {
	public Action onDragStarted;
	private bool placed;
	private Vector3 home;

	private void Place() {
		if (placed) return;
		placed = true;
		home = transform.localPosition;
	}

	public void ResetPosition() {
		Place();
		transform.localPosition = home;
		UIPanel panel = GetComponent<UIPanel>();
		if (panel != null) panel.clipOffset = Vector2.zero;
	}

	public void MoveAbsolute(Vector3 absolute) {
		Place();
		Vector3 units = absolute * 320f;
		transform.localPosition = transform.localPosition + units;
		UIPanel panel = GetComponent<UIPanel>();
		if (panel != null) panel.clipOffset = new Vector2(panel.clipOffset.x - units.x, panel.clipOffset.y - units.y);
	}

	/// <summary>A person's drag starting on the view (the host's drag command).</summary>
	public void Drag() {
		if (onDragStarted != null) onDragStarted();
	}
}

public class UIDragScrollView : MonoBehaviour {
	public UIScrollView scrollView;
}

public class UICenterOnChild : MonoBehaviour {
	public delegate void OnCenterCallback(GameObject centeredObject);
	public OnCenterCallback onCenter;

	/// <summary>Moves the content so that the target sits in the middle, then tells onCenter.</summary>
	public void CenterOn(Transform target) {
		transform.localPosition = new Vector3(-target.localPosition.x, transform.localPosition.y, transform.localPosition.z);
		if (onCenter != null) onCenter(target.gameObject);
	}
}

public class UIButton : MonoBehaviour {
	/// <summary>The handlers the scene gives the button.</summary>
	public Action onClick;

	void OnClick() {
		if (onClick != null) onClick();
	}
}
