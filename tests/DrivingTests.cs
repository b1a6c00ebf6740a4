/*
 * Checks free driving and the shared car scripts through scripted sessions. Play.Run loads a scene
 * with a save string (empty for the stock car), feeds it Host commands and returns what was
 * printed; Play.Then feeds more commands to the same session. Between commands the tests read the
 * live objects through Play.Find and GameObject.Find, so each assertion sees the state after the
 * last wait. Wheel values that physics would produce, such as rpm, slip or grounding, are written
 * directly with set.
 */
using System;
using System.Linq;
using UnityEngine;
using Xunit;

public class DrivingTests {

	static CarController_Training Car() { return Play.Find<CarController_Training>("Car"); }

	[Theory]
	[InlineData("", 160, 30, "carPaint1", 0)]
	[InlineData(RaceTests.Save, 163, 30.3f, "carPaint2", 2)]
	public void FreeDrivingGetsTheStockOrTheSavedCar(string save, float topSpeed, float torque, string paint, int wing) {
		// Wing 0 means no wing: every one of wing1 to wing4 must stay hidden, while the saved car
		// shows only wing2.
		string screen = Play.Run("Training", save, "wait 0.1");
		Assert.Contains("label (400, 0, 0, 0) \"Free Driving\"", screen);
		Assert.Equal(new[] { topSpeed, torque, 1.8f }, new[] { Car().topSpeed, Car().maxTorque, Car().highSpeedSteerAngel });
		Assert.Equal(paint, Play.Find<TrainingController>("TrainingController").carBody_T_Material.mainTexture.name);
		Assert.All(Enumerable.Range(1, 4), i => Assert.Equal(i == wing, Play.Find<Renderer>("Car/vehicle-03/wing_four/wing" + i).enabled));
	}

	[Fact]
	public void FreeDrivingPausesResumesResetsAndGoesToTheMenu() {
		// click 10 100 pauses the game; 500, 390 falls inside RESUME, which spans x 466.67 to
		// 599.67 and y 360 to 420.
		string screen = Play.Run("Training", "", "wait 0.1", "click 10 100", "wait 0.02");
		Assert.Equal(0, Time.timeScale);
		Assert.Contains("button (200, 360, 133, 60) \"MENU\"", screen);
		Assert.Contains("button (466.67, 360, 133, 60) \"RESUME\"", screen);
		Play.Then("click 500 390", "wait 0.02");
		Assert.Equal(1, Time.timeScale);
		// The button at 10, 160 keeps x and z but sets the height to 1.2 and keeps only the yaw,
		// so angles 20, 90, 40 become 0, 90, 0; 220, 390 later hits MENU, x 200 to 333.
		Play.Then("set Car Transform position 4,3,7", "set Car Transform localEulerAngles 20,90,40", "click 10 160", "wait 0.02");
		Transform car = GameObject.Find("Car").transform;
		Assert.Equal("(4, 1.2, 7)", car.position.ToString());
		Assert.Equal("(0, 90, 0)", car.localEulerAngles.ToString());
		Assert.Contains("level loaded: Menu", Play.Then("click 10 100", "wait 0.02", "click 220 390", "wait 0.6"));
	}

	[Fact]
	public void FreeDrivingCarDrivesAndHandbrakes() {
		// Holding z with RL at 400 rpm gives speed 75 and the stock torque of 30 on the rear
		// wheel.
		Play.Run("Training", "", "wait 0.1", "set Car/WheelRL WheelCollider rpm 400", "key z", "wait 0.02");
		CarController_Training car = Car();
		Assert.Equal(75, car.currentSpeed);
		Assert.Equal(30, car.WheelRL.motorTorque);
		// The handbrake c puts 50 brake torque on the front wheels, cuts rear drive and drops rear
		// stiffness to 0.04 forward and 0.08 sideways; release restores 1.
		Play.Then("key c", "set Car Rigidbody velocity 0,0,5", "wait 0.02");
		Assert.Equal(new[] { 50f, 50, 0, 0 }, new[] { car.WheelFL.brakeTorque, car.WheelFR.brakeTorque, car.WheelRL.motorTorque, car.WheelRR.motorTorque });
		Assert.Equal(new[] { 0.04f, 0.08f }, new[] { car.WheelRL.forwardFriction.stiffness, car.WheelRR.sidewaysFriction.stiffness });
		Play.Then("release c", "wait 0.04");
		Assert.Equal(0, car.WheelFL.brakeTorque);
		Assert.Equal(30, car.WheelRL.motorTorque);
		Assert.Equal(new[] { 1f, 1 }, new[] { car.WheelRL.forwardFriction.stiffness, car.WheelRR.sidewaysFriction.stiffness });
		Play.Then("release z", "wait 0.02");
		Assert.Equal(0, car.WheelRR.motorTorque);
		Play.Then("set Car/WheelRL WheelCollider rpm 2000", "wait 0.02");
		Assert.Equal(2.77f, car.audio.pitch, 3);
	}

	[Theory]
	[InlineData("Training", "")]
	[InlineData("Main", RaceTests.Save)]
	public void SkidsStartSoundAndSmokeAndStopThem(string scene, string save) {
		// Thresholds checked: sidewaysSlip 1.5 starts a skid and 1.4 stops it; a rear wheel driven
		// with z skids at 299 rpm but not at 300; a wheel not set grounded, like WheelRR, does not
		// skid.
		Play.Run(scene, save, "wait 3.1", "set Car/WheelFL WheelCollider isGrounded true", "set Car/WheelFL WheelCollider sidewaysSlip 1.5", "wait 0.02");
		Func<string, bool> skids = wheel => Play.Find<AudioSource>("Car/" + wheel + "/skidMark").isPlaying
			&& Play.Find<ParticleEmitter>("Car/" + wheel + "/skidSmoke").emit;
		Assert.True(skids("WheelFL"));
		Play.Then("set Car/WheelFL WheelCollider sidewaysSlip 1.4", "wait 0.02");
		Assert.False(skids("WheelFL"));
		Assert.False(Play.Find<ParticleEmitter>("Car/WheelFL/skidSmoke").emit);
		Play.Then("set Car/WheelRL WheelCollider isGrounded true", "set Car/WheelRL WheelCollider rpm 299", "key z", "wait 0.02");
		Assert.True(skids("WheelRL"));
		Assert.False(skids("WheelRR"));
		Assert.True(Play.Find<Renderer>("Car/WheelRL/skidMark").enabled);
		Play.Then("set Car/WheelRL WheelCollider rpm 300", "wait 0.02");
		Assert.False(Play.Find<AudioSource>("Car/WheelRL/skidMark").isPlaying);
		Assert.False(Play.Find<Renderer>("Car/WheelRL/skidMark").enabled);
	}

	[Fact]
	public void SceneryTreesArrowCameraAndBodyMove() {
		Play.Run("Main", RaceTests.Save, "wait 0.1");
		var trees = Engine.objects.Where(o => o.name == "tree(Clone)").ToList();
		Assert.InRange(trees.Count, 1, 15);
		Assert.All(trees, tree => {
			// Trees land on a 5-unit grid around the tree area.
			Assert.Contains(tree.transform.position.x, new[] { -68f, -63, -58, -53 });
			Assert.Contains(tree.transform.position.z, new[] { -8f, -3, 2, 7 });
		});
		float t = Time.time;
		// startYaji bobs 3 units about y 23 at 6 rad/s and the body 0.02 units at 30 rad/s, both
		// read at the same Time.time; 3 seconds later the arrow is gone.
		Assert.Equal(23 + Mathf.Sin(t * 6) * 3, GameObject.Find("startYaji").transform.position.y, 4);
		Assert.Equal(0.8653848f + Mathf.Sin(t * 30) * 0.02f, GameObject.Find("Car/vehicle-03").transform.localPosition.y, 5);
		Play.Then("set Car Transform position 5,0.5,20", "wait 0.02");
		Assert.Equal("(-25, 20, 20)", GameObject.Find("MainCamera").transform.position.ToString());
		Play.Then("wait 3");
		Assert.Null(GameObject.Find("startYaji"));
	}

	[Fact]
	public void PathGizmosJoinSuccessiveWaypoints() {
		string[] drawn = Play.Run("Main", RaceTests.Save, "wait 0.02", "gizmos").Split('\n', StringSplitOptions.RemoveEmptyEntries);
		// Eight waypoints make seven segments; a sphere marks the far end of each, so none is
		// drawn at the first waypoint, the origin.
		Assert.Equal(7, drawn.Count(line => line.StartsWith("line ")));
		Assert.Equal(7, drawn.Count(line => line.StartsWith("sphere ")));
		Assert.Contains("line (0, 0, 0) to (11.72, 0, 28.28)", drawn);
		Assert.Contains("sphere (11.72, 0, 28.28) radius 0.3", drawn);
		Assert.DoesNotContain("sphere (0, 0, 0) radius 0.3", drawn);
	}
}
