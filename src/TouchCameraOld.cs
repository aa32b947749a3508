/*
 * Each frame casts a ray from the pointer through touchCamera and sends OnHover, OnDown, OnPress
 * and OnUp to hit colliders, following the left mouse button. One mode messages only the first
 * hit, the other every hit; raycastAllFlag switches them.
 */
using UnityEngine;
using System;
using System.Collections.Generic;

/// <summary>
/// タッチカメラ.
/// </summary>
public class TouchCameraOld : MonoBehaviour {

	/// <summary>
	/// タッチ.MainCamera
	/// </summary>
	public static TouchCameraOld main;

	#region public field & property

	/// <summary>
	/// タッチに使うカメラ
	/// </summary>
	public Camera touchCamera;

	/// <summary>
	/// ワールド座標上でのタッチ座標.
	/// </summary>
	public Vector3 touchWorldPosition { get; private set; }

	/// <summary>
	/// RaycastAll フラグ
	/// </summary>
	public bool raycastAllFlag {
		get { 
			// Delegates with the same method and target compare equal, so a fresh delegate matches
			// the stored one.
			return updateRaycast == new Action (UpdateRaycastAll);
		}
		set {
			if (value) {

				updateRaycast = UpdateRaycastAll;

			} else {

				// UpdateRaycastAll replaces hitInfo with an array of any length, even zero, while
				// UpdateRaycast writes slot 0, so a one-slot array is restored first.
				hitInfo = new RaycastHit[1];

				updateRaycast = UpdateRaycast;
			}
		}
	}

	#endregion

	#region private field

	/// <summary>
	/// マウスポジションからレイを飛ばして、見えているオブジェクトをチェックする更新
	/// </summary>
	private Action updateRaycast;

	#endregion

	#region public field

	/// <summary>
	/// ray, hit
	/// </summary>
	public Ray ray;
	public RaycastHit[] hitInfo = new RaycastHit[1];

	#endregion

	#region unity event

	void Awake () {

		if (tag == "MainCamera") {
			// If several cameras carry this tag, the last to wake becomes main.
			main = this;
		}
	}

	void Start () {

		// A mode chosen through raycastAllFlag before Start is kept.
		if (updateRaycast == null) {
			updateRaycast = UpdateRaycast;
		}
	}

	void Update () {

		updateRaycast ();
	}

	#endregion

	void UpdateRaycast () {

		ray = touchCamera.ScreenPointToRay (Input.mousePosition);

		// On a miss nothing is sent and touchWorldPosition keeps its old value.
		if (Physics.Raycast (ray, out hitInfo [0])) {

			touchWorldPosition = hitInfo [0].point;

			hitInfo [0].collider.SendMessage ("OnHover", SendMessageOptions.DontRequireReceiver);

			if (Input.GetMouseButtonDown (0)) {

				hitInfo [0].collider.SendMessage ("OnDown", SendMessageOptions.DontRequireReceiver);
			}

			// GetMouseButton is also true on the press frame, so that frame sends both OnDown and
			// OnPress.
			if (Input.GetMouseButton (0)) {

				hitInfo [0].collider.SendMessage ("OnPress", SendMessageOptions.DontRequireReceiver);
			}

			if (Input.GetMouseButtonUp (0)) {

				hitInfo [0].collider.SendMessage ("OnUp", SendMessageOptions.DontRequireReceiver);
			}
		}
	}

	void UpdateRaycastAll () {

		ray = touchCamera.ScreenPointToRay (Input.mousePosition);

		hitInfo = Physics.RaycastAll (ray);

		if (hitInfo != null && hitInfo.Length > 0) {

			touchWorldPosition = hitInfo [0].point;

			for (int i = 0; i < hitInfo.Length; i++) {

				hitInfo [i].collider.SendMessage ("OnHover", SendMessageOptions.DontRequireReceiver);

				if (Input.GetMouseButtonDown (0)) {

					hitInfo [i].collider.SendMessage ("OnDown", SendMessageOptions.DontRequireReceiver);
				}

				if (Input.GetMouseButton (0)) {

					hitInfo [i].collider.SendMessage ("OnPress", SendMessageOptions.DontRequireReceiver);
				}

				if (Input.GetMouseButtonUp (0)) {

					hitInfo [i].collider.SendMessage ("OnUp", SendMessageOptions.DontRequireReceiver);
				}
			}

		}
	}

	List <GameObject> pressObjects = new List<GameObject> ();
}
