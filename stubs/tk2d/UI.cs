// Stands in for 2D Toolkit's UI: items that take hover, press, release and click from the mouse, and the manager that finds them under it.
using System;
using UnityEngine;

public class tk2dUIItem : MonoBehaviour {
	public event Action OnHoverOver, OnHoverOut;
	public event Action<tk2dUIItem> OnDownUIItem, OnReleaseUIItem, OnHoverOverUIItem, OnHoverOutUIItem;
	public bool isHoverEnabled;
	/// <summary>Set by the scene: the object and method a click is sent to.</summary>
	public GameObject clickTarget;
	public string clickMethod;

	internal void HoverOver() {
		if (!isHoverEnabled) return;
		OnHoverOver?.Invoke();
		OnHoverOverUIItem?.Invoke(this);
	}

	internal void HoverOut() {
		if (!isHoverEnabled) return;
		OnHoverOut?.Invoke();
		OnHoverOutUIItem?.Invoke(this);
	}

	internal void Down() { OnDownUIItem?.Invoke(this); }
	internal void Release() { OnReleaseUIItem?.Invoke(this); }

	internal void Click() {
		if (clickTarget != null) clickTarget.SendMessage(clickMethod);
	}
}

/// <summary>One a scene: each frame finds the nearest enabled item whose collider is under the mouse as uiCamera sees it, and drives tk2dUITime.</summary>
public class tk2dUIManager : MonoBehaviour {
	public Camera uiCamera;
	tk2dUIItem hovered, pressed;

	void Awake() { tk2dUITime.Init(); }

	void Update() {
		tk2dUITime.Update();
		var hit = uiCamera.isActiveAndEnabled ? ItemAt(uiCamera.ScreenToWorldPoint(Input.mousePosition)) : null;
		if (hit != hovered) {
			if (hovered != null) hovered.HoverOut();
			hovered = hit;
			if (hit != null) hit.HoverOver();
		}
		if (Input.GetMouseButtonDown(0) && hit != null) {
			pressed = hit;
			hit.Down();
		}
		if (Input.GetKeyUp(KeyCode.Mouse0) && pressed != null) {
			var item = pressed;
			pressed = null;
			item.Release();
			if (item == hit) item.Click();
		}
	}

	static tk2dUIItem ItemAt(Vector3 p) {
		tk2dUIItem nearest = null;
		foreach (tk2dUIItem item in FindObjectsOfType(typeof(tk2dUIItem))) {
			var col = item.GetComponent<Collider2D>();
			if (!item.enabled || col == null || !col.enabled) continue;
			Bounds b = col.bounds;
			if (p.x < b.min.x || p.x > b.max.x || p.y < b.min.y || p.y > b.max.y) continue;
			if (nearest == null || item.transform.position.z < nearest.transform.position.z) nearest = item;
		}
		return nearest;
	}
}
