/*
 * Checks the title and race-select screens: the random paint and wing, the title sliding in, and
 * three cameras taking two-second turns. It also checks that buttons play a sound and leave half a
 * second later, that the battle arrows work and what is stored for the race, plus the moving
 * scenery, the orbiting cameras and the ad buttons.
 */
using System.Linq;
using UnityEngine;
using Xunit;

public class MenuTests {

	static string CameraOn() {
		// Single throws unless exactly one of the three cameras is enabled, so this also proves
		// the other two are off.
		return new[] { "Camera1", "Camera2", "Camera3" }.Single(name => Play.Find<Camera>(name).enabled);
	}

	[Fact]
	public void MenuPicksPaintsAndWingSlidesInAndCyclesCameras() {
		string screen = Play.Run("Menu", "", "wait 0.4");
		Assert.Contains("label (40, 288, 0, 0) \"Drift Battle Racing 3D\"", screen);
		Assert.Contains("button (533, 360, 133, 60) \"EXIT\"", screen);
		Assert.Single(new[] { 1, 2, 3 }, i => Play.Find<Renderer>("Menu_car/wing_four/wing" + i).enabled);
		var menu = Play.Find<MenuController>("MenuController");
		Assert.Matches("^carPaint[1-4]$", menu.CarBody_M_Material.mainTexture.name);
		Assert.Matches("^rivalPaint[1-4]$", menu.RivalBody_M_Material.mainTexture.name);
		Assert.Equal("Camera1", CameraOn());
		Assert.Contains("label (40, 48, 0, 0)", Play.Then("wait 0.5"));
		Play.Then("wait 1.5");
		// The active camera is Camera1 at 0.4 s, Camera2 at 2.4 s, Camera3 at 4.4 s and Camera1
		// again at 6.4 s.
		Assert.Equal("Camera2", CameraOn());
		Play.Then("wait 2");
		Assert.Equal("Camera3", CameraOn());
		Play.Then("wait 2");
		Assert.Equal("Camera1", CameraOn());
	}

	[Theory]
	[InlineData("Menu", 150, "quit")]
	[InlineData("Menu", 350, "level loaded: Garage")]
	[InlineData("Menu", 550, "level loaded: SabMenu")]
	[InlineData("SabMenu", 150, "level loaded: Menu")]
	[InlineData("SabMenu", 350, "level loaded: Training")]
	public void MenuButtonsSoundThenLeaveHalfASecondLater(string scene, int x, string leaving) {
		Play.Run(scene, "", "wait 1", "click " + x + " 390", "wait 0.02");
		Assert.NotNull(GameObject.Find("pushSound(Clone)"));
		// 0.42 seconds after the click the scene is unchanged, and by 0.52 seconds it has changed.
		Assert.DoesNotContain(leaving, Play.Then("wait 0.4"));
		Assert.Contains(leaving, Play.Then("wait 0.1"));
	}

	[Fact]
	public void RaceSelectStepsWithinTheUnlockedBattlesAndStoresTheRace() {
		// With four battles cleared, the right arrow shows Battle 004 and the left arrow steps
		// back to 003. Battle 3 is the value stored with its rival's stats.
		Assert.Contains("label (400, 180, 0, 0) \"Battle 004\"", Play.Run("SabMenu", "battleClearNum=4", "click 600 210", "wait 0.04"));
		Assert.Contains("\"Battle 003\"", Play.Then("click 200 210", "wait 0.04"));
		Assert.Contains("level loaded: Main", Play.Then("click 600 390", "wait 0.6"));
		Assert.Contains("BuggyRacing_battleNum=3\nBuggyRacing_RaceSceneNum=1\nBuggyRacing_RivalCar1TopSpeed=180\n" +
			"BuggyRacing_RivalCar1MaxTorque=32.5\nBuggyRacing_RivalTexNum=6\nBuggyRacing_RivalWingName=wing1\n", Play.Saved());
	}

	[Fact]
	public void MenuSceneryMoves() {
		Play.Run("Menu", "", "wait 0.06");
		float t = Time.time;
		Assert.Equal(Mathf.Sin(t), GameObject.Find("Menu_car").transform.position.x, 4);
		Vector3 rival = GameObject.Find("Menu_rivalCar").transform.position;
		Assert.Equal(3 + Mathf.Sin(t * 0.5f), rival.x, 4);
		Assert.Equal(8 + Mathf.Sin(t * 0.25f) * 2, rival.z, 4);
		Assert.Equal(-3, GameObject.Find("Menu_road").transform.position.z, 3);
		// The rear wheel turns 888 degrees a second, so after 0.06 seconds it is at about 53.3
		// degrees.
		Assert.Equal(888 * 0.06f, GameObject.Find("Menu_car/wheelRR").transform.localEulerAngles.x, 1);
		Play.Then("wait 2");
		Assert.Equal(-2, GameObject.Find("Menu_road").transform.position.z, 3);
	}

	[Theory]
	[InlineData("SabMenu", "Camera", "Car")]
	[InlineData("Garage", "SabCamera", "Car_Q1")]
	public void OrbitCamerasTurnThirtyDegreesASecond(string scene, string camera, string target) {
		Play.Run(scene, "", "wait 1");
		Transform t = GameObject.Find(camera).transform;
		Assert.Equal(30, t.eulerAngles.y, 2);
		Assert.Equal(-5, t.position.x, 3);
		// After one second at 30 degrees a second, the camera sits sqrt(125), about 11.18 units,
		// from its target.
		Assert.Equal((float)System.Math.Sqrt(125), Vector3.Distance(t.position, GameObject.Find(target).transform.position), 3);
	}

	[Fact]
	public void AdButtonsReachTheAdManager() {
		Play.Run("Sample", "", "click 10 50", "wait 0.02", "click 10 150", "wait 0.02", "click 10 250");
		Assert.Contains("button (0, 200, 800, 100) \"Refresh Ad\"", Play.Then("wait 0.02"));
		// The buttons at y 50, 150 and 250 each forward one call, in click order: hide, show,
		// refresh.
		Assert.Contains("AdMobManager asked=hide show refresh", Play.Then("show AdMobManager"));
	}
}
