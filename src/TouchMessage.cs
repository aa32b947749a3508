using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// タッチメッセージ
/// </summary>
public class TouchMessage : MonoBehaviour {

	#region class

	/// <summary>
	/// 呼び出しメソッド情報
	/// </summary>
	[System.Serializable]
	public class CallMethod {

		/// <summary>
		/// あて先のゲームオブジェクト
		/// </summary>
		public GameObject target;

		/// <summary>
		/// 呼び出すメソッド名
		/// </summary>
		public string methodName;

		/// <summary>
		/// オブジェクトパラメーター
		/// </summary>
		public Object objectParam;

		/// <summary>
		/// string パラメーター
		/// </summary>
		public string stringParam;

		/// <summary>
		/// int パラメーター
		/// </summary>
		public int intParam;

		/// <summary>
		/// コンストラクタ
		/// </summary>
		public CallMethod () {}

		/// <summary>
		/// コンストラクタ
		/// </summary>
		/// <param name="target">ターゲット</param>
		/// <param name="methodName">メソッド名</param>
		public CallMethod (GameObject target, string methodName) {

			this.target = target;
			this.methodName = methodName;
		}

		/// <summary>
		/// コンストラクタ
		/// </summary>
		/// <param name="target">ターゲット</param>
		/// <param name="methodName">メソッド名</param>
		/// <param name="param">パラメター</param>
		public CallMethod (GameObject target, string methodName, object param) {

			this.target = target;
			this.methodName = methodName;

			if (param == null) {

			} else if (param is string) {

				this.stringParam = (string)param;

			} else if (param is int) { 
				
				this.intParam = (int)param;

			} else {

				// Any type that is not a string or an int is cast to a Unity Object, so other
				// value types throw here.
				this.objectParam = (Object)param;
			}
		}
	}

	#endregion

	#region enum

	/// <summary>
	/// 送信タイプ
	/// </summary>
	public enum SendTiming {
		Up, Down, Press, Repeat
	}

	#endregion

	#region field

	/// <summary>
	/// 呼び出しメソッドリスト
	/// </summary>
	public List<CallMethod> callMethodList = new List<CallMethod> ();

	/// <summary>
	/// 呼び出しメソッドを持つオブジェクトをアクティベートにする
	/// </summary>
	public bool callMethodTargetActivate = true;

	/// <summary>
	/// 呼び出しメソッドを持つオブジェクトを非アクティベートにする
	/// </summary>
	public bool callMethodTargetHide = false;

	/// <summary>
	/// ロードレベル時の文字列
	/// </summary>
	public string loadLevelName;

	float repeatTime = 0f;
	float repeatTimer = 0f;

	/// <summary>
	/// 送信タイプ
	/// </summary>
	public SendTiming sendTiming = SendTiming.Up;

	#endregion

	void Start () {
	
	}

	void Update () {
	
	}

	/// <summary>
	/// Raises the up event.
	/// </summary>
	void OnUp () {

		if (sendTiming == SendTiming.Up) {

			Send ();
		}
	}

	/// <summary>
	/// Raises the press event.
	/// </summary>
	void OnPress () {

		if (sendTiming == SendTiming.Press) {

			Send ();
		}

		if (sendTiming == SendTiming.Repeat) {

			repeatTimer -= Time.deltaTime;

			if (repeatTimer < 0f) {

				Send ();

				// Each repeat shortens the interval by 10%: 0.3 s, then 0.27 s, then 0.243 s, with
				// no lower limit.
				repeatTime *= 0.9f;//加速;
				repeatTimer = repeatTime;
			}
		}
	}

	/// <summary>
	/// Raises the down event.
	/// </summary>
	void OnDown () {

		if (sendTiming == SendTiming.Down) {

			Send ();
		}

		if (sendTiming == SendTiming.Repeat) {

			// Every new press resets the repeat interval and fires once right away, before any
			// OnPress countdown.
			repeatTime = 0.3f;
			repeatTimer = repeatTime;

			Send ();
		}
	}

	/// <summary>
	/// メッセージを送信.
	/// </summary>
	void Send () {

		for (int i = 0; i < callMethodList.Count; i++) {

			// Entries without a target are skipped, but a level load below still runs.
			if (callMethodList [i].target != null) {

				// 呼び出すメソッドを持つオブジェクトをアクティベートにする

				if (callMethodTargetActivate) {
					if (!callMethodList [i].target.activeSelf) {
						callMethodList [i].target.SetActive (true);
					}
				}

				// 呼び出すメソッドを持つオブジェクトを非アクティベートにする

				if (callMethodTargetHide) {
					if (callMethodList [i].target.activeSelf) {
						callMethodList [i].target.SetActive (false);
					}
				}

				// Only one parameter is sent, checked in the order Object, non-empty string, then
				// int. An empty string falls through to the int, which defaults to 0.
				if (callMethodList [i].objectParam != null) {
					
					callMethodList [i].target.SendMessage (callMethodList [i].methodName, callMethodList [i].objectParam, SendMessageOptions.DontRequireReceiver);

				} else if (!string.IsNullOrEmpty (callMethodList [i].stringParam)) {

					callMethodList [i].target.SendMessage (callMethodList [i].methodName, callMethodList [i].stringParam, SendMessageOptions.DontRequireReceiver);

				} else {

					callMethodList [i].target.SendMessage (callMethodList [i].methodName, callMethodList [i].intParam, SendMessageOptions.DontRequireReceiver);
				}
			}
		}

		// The scene change comes after all messages are sent, so every target receives its call
		// first.
		if (!string.IsNullOrEmpty (loadLevelName)) {
			Application.LoadLevel (loadLevelName);
		}
	}
}
