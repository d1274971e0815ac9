/*
 * Non-dismissable loading popup. Create instantiates the prefab named after the class from
 * Resources, and Setup parents a new loading wheel under it.
 */
using UnityEngine;

public class PopupLoading : Popup {

	public static Popup Create() {
		GameObject go = GameObject.Instantiate(Resources.Load(typeof(PopupLoading).ToString())) as GameObject;
		return go.GetComponent<PopupLoading>().Setup();
	}

	private Popup Setup() {
		IsDismissable = false;

		WidgetLoadingWheel loadingWheel = WidgetLoadingWheel.Create();
		loadingWheel.transform.SetParent(this.transform, false);

		return this;
	}
}
