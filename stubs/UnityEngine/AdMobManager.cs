// Stand-in for the ad plugin's manager: no ad service is reached. It records what was asked, for
// the host to print with `show`.
using UnityEngine;

public class AdMobManager : MonoBehaviour {
	public static AdMobManager instance;
	/// <summary>The calls asked so far, in order.</summary>
	public string asked = "";

	public AdMobManager() { instance = this; }

	public void hide() { Ask("hide"); }
	public void show() { Ask("show"); }
	public void refresh() { Ask("refresh"); }

	void Ask(string call) { asked = asked == "" ? call : asked + " " + call; }
}
