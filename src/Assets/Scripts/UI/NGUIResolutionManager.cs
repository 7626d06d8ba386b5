/*
 * On Awake, makes sure the UIRoot on this object is active and sets its manual height to 960.
 */
using UnityEngine;

[RequireComponent(typeof( UIRoot ))]
public class NGUIResolutionManager : MonoBehaviour {
  void Awake() {

    UIRoot ui = GetComponent<UIRoot>();

    ui.gameObject.SetActive(true);

    ui.manualHeight = 960;
	}
}
