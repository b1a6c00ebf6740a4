/*
 * Runs the race scene from a stored grade-02 save and checks setup, laps, the finish payout and
 * unlock, pause and reset, key and touch driving, wrong way, collisions, righting, the rivals'
 * steering and braking, and ranking. Go starts a race and waits past the countdown. Lap fakes one
 * finish-line crossing by sending the two goal trigger messages in order.
 */
using System.Linq;
using UnityEngine;
using Xunit;

public class RaceTests {

	// What the garage and the race-select screen save before a race: grade 02 with wing2, battle 3.
	public const string Save = "CarGrade=1 CarTopSpeed=163 CarMaxTorque=30.3 CarhighSpeedSteerAngel=1.8 CarTexNum=2 " +
		"CarWingName=wing2 totalGold=1000 RaceSceneNum=1 battleNum=3 battleClearNum=3 RivalCar1TopSpeed=180 " +
		"RivalCar1MaxTorque=32.5 RivalTexNum=6 RivalWingName=wing1 goalLaps=2";

	/// <summary>A race past its countdown.</summary>
	public static string Go(params string[] commands) {
		// By 3.1 seconds GO has been shown, so the rivals are enabled and the car has its torque.
		Play.Run("Main", Save, "wait 3.1");
		return Play.Then(commands);
	}

	public static string Lap(string car) {
		// A stay on goalBefore followed by an enter on goalAfter is the order that adds a lap.
		return Play.Then("send " + car + " OnTriggerStay goalBefore", "send " + car + " OnTriggerEnter goalAfter", "wait 0.02");
	}

	static AICar Rival(int i) { return Play.Find<AICar>("RivalCar" + i); }
	static CarController Car() { return Play.Find<CarController>("Car"); }
	static string GoalText() { return Play.Find<TextMesh>("GoalText").text; }

	[Fact]
	public void RaceSetsUpTheCarsAndCountsDown() {
		string screen = Play.Run("Main", Save, "wait 0.5");
		Assert.Contains("label (400, 0, 0, 0) \"Lap : 0 / 2       Pos : 5 / 5\"", screen);
		Assert.Contains("label (400, 240, 0, 0) \"3\"", screen);
		Assert.Equal(Vector3.zero, GameObject.Find("Track(Clone)").transform.position);
		Assert.NotNull(GameObject.FindGameObjectWithTag("Path"));
		Assert.Equal(new[] { 163, 0, 1.8f }, new[] { Car().topSpeed, Car().maxTorque, Car().highSpeedSteerAngel });
		Assert.True(Play.Find<Renderer>("Car/vehicle-03/wing_four/wing2").enabled);
		var game = Play.Find<GameController>("GameController");
		Assert.Equal("carPaint2", game.carBodyMaterial.mainTexture.name);
		Assert.Equal("rivalPaint6", game.rivalBodyMaterial.mainTexture.name);
		// Each rival after the first is 3 slower and 0.5 weaker than the saved 180 and 32.5.
		Assert.Equal(new[] { 180f, 177, 174, 171 }, Enumerable.Range(1, 4).Select(i => Rival(i).topSpeed));
		Assert.Equal(new[] { 32.5f, 32, 31.5f, 31 }, Enumerable.Range(1, 4).Select(i => Rival(i).maxTorque));
		Assert.All(Enumerable.Range(1, 4), i => {
			Assert.False(Rival(i).enabled);
			Assert.True(Play.Find<Renderer>("RivalCar" + i + "/RivalCar/vehicle-04/wing_four/wing1").enabled);
		});
		Assert.Equal("START", GoalText());
		// The car's maxTorque is 0 until GO, then 30.3. The countdown shows "3" at 0.5 s, "2" at
		// 1.5 s, "1" at 2.5 s and "GO" by 3.1 s, gone by 3.6 s.
		Assert.Contains("\"2\"", Play.Then("wait 1"));
		Assert.Contains("\"1\"", Play.Then("wait 1"));
		screen = Play.Then("wait 0.6");
		Assert.Contains("\"GO\"", screen);
		Assert.All(Enumerable.Range(1, 4), i => Assert.True(Rival(i).enabled));
		Assert.Equal(30.3f, Car().maxTorque);
		Assert.DoesNotContain("\"GO\"", Play.Then("wait 0.5"));
	}

	[Fact]
	public void NewPlayerRacesBattleOneInTheStockCar() {
		Assert.Contains("\"Battle 001\"", Play.Run("SabMenu", "", "click 200 210", "wait 0.04"));
		Assert.Contains("level loaded: Main", Play.Then("click 600 390", "wait 0.6"));
		Play.Then("wait 3.1");
		// With no save, the race uses the stock values 160, 30 and 1.8 with paint 1.
		Assert.Equal(new[] { 160, 30, 1.8f }, new[] { Car().topSpeed, Car().maxTorque, Car().highSpeedSteerAngel });
		Assert.Equal("carPaint1", Play.Find<GameController>("GameController").carBodyMaterial.mainTexture.name);
		Assert.Contains("BuggyRacing_battleNum=1", Play.Saved());
	}

	[Fact]
	public void WinningPaysGoldUnlocksTheNextBattleAndEndsWithMenuAndRetry() {
		Go();
		Lap("Car");
		Assert.Equal("Go to Lap", GoalText());
		// After one crossing Laps is 1 but the counter reads 0, and three crossings with goalLaps
		// 2 finish the race.
		Assert.Contains("\"Lap : 0 / 2       Pos : 1 / 5\"", Play.Then("wait 0.02"));
		Lap("Car");
		Lap("Car");
		string screen = Play.Then("wait 0.02");
		Assert.Equal("FINISH", GoalText());
		Assert.Contains("label (400, 120, 0, 0) \"FINISH\"", screen);
		// First place pays 1600, so 1000 + 1600 = 2600 is saved, and clearing battle 3 raises
		// battleClearNum to 4.
		Assert.Contains("\"Pos : 1 / Get 1600 G\"", screen);
		Assert.Contains("\"Battle 004 Clear!\"", screen);
		Assert.Contains("BuggyRacing_totalGold=2600", Play.Saved());
		Assert.Contains("BuggyRacing_battleClearNum=4", Play.Saved());
		Assert.True(Play.Find<AudioSource>("bgmWinner").isPlaying);
		// At the finish the car is moved to y -5 and made kinematic, while a CarDamy clone wearing
		// wing2 is shown.
		Assert.Equal(-5, GameObject.Find("Car").transform.position.y);
		Assert.True(GameObject.Find("Car").rigidbody.isKinematic);
		Assert.Equal(1, Car().Sp);
		Assert.Equal(30.3f, Car().WheelRL.motorTorque);
		Assert.True(Play.Find<Renderer>("CarDamy(Clone)/RivalCar/vehicle-04/wing_four/wing2").enabled);
		Assert.DoesNotContain("Battle 004 Clear!", Play.Then("wait 0.8"));
		screen = Play.Then("wait 2");
		// By 2.8 seconds the clone is at about z 45 and the MENU and retry buttons are up. Retry
		// reloads Main.
		Assert.Equal(50, GameObject.Find("CarDamy(Clone)").transform.position.z + 5, 0);
		Assert.Contains("button (200, 360, 133, 60) \"MENU\"", screen);
		Assert.Contains("level loaded: Main", Play.Then("click 500 390", "wait 0.6"));
	}

	[Fact]
	public void LosingPaysByRankWithNoUnlock() {
		Go();
		// Rivals 1 and 2 each make three crossings first, so the car finishes third and gets 400,
		// with no unlock.
		for (int i = 1; i <= 2; i++) for (int lap = 0; lap < 3; lap++) Lap("RivalCar" + i);
		Lap("Car");
		Lap("Car");
		string screen = Lap("Car") + Play.Then("wait 0.02");
		Assert.Contains("\"Pos : 3 / Get 400 G\"", screen);
		Assert.DoesNotContain("Clear!", screen);
		Assert.Contains("BuggyRacing_battleClearNum=3", Play.Saved());
		Assert.True(Play.Find<AudioSource>("bgmOther").isPlaying);
		Assert.Contains("level loaded: SabMenu", Play.Then("wait 2.5", "click 220 390", "wait 0.6"));
	}

	[Fact]
	public void PauseFreezesTimeAndResetRightsTheCar() {
		// The button at (10, 100) pauses with timeScale 0, (350, 390) resumes, and (220, 390) on
		// the pause screen goes to SabMenu.
		string screen = Go("click 10 100", "wait 0.02");
		Assert.Equal(0, Time.timeScale);
		Assert.Contains("\"RESUME\"", screen);
		Assert.Contains("\"RETRY\"", screen);
		Play.Then("click 350 390", "wait 0.02");
		Assert.Equal(1, Time.timeScale);
		Assert.Contains("level loaded: SabMenu", Play.Then("click 10 100", "wait 0.02", "click 220 390", "wait 0.6"));
		// Reset at (10, 160) keeps x, z and yaw, sets y to 1.2 and zeroes pitch and roll, so (4,
		// 3, 7) with (20, 90, 40) becomes (4, 1.2, 7) with (0, 90, 0).
		Go("set Car Transform position 4,3,7", "set Car Transform localEulerAngles 20,90,40", "click 10 160", "wait 0.02");
		Transform car = GameObject.Find("Car").transform;
		Assert.Equal("(4, 1.2, 7)", car.position.ToString());
		Assert.Equal("(0, 90, 0)", car.localEulerAngles.ToString());
	}

	[Fact]
	public void CarDrivesSteersAndShowsSpeedFromItsKeys() {
		// At rpm 400 the speed reads 75, the pitch equals 75 / 40 = 1.875, and the needle turns 75
		// × 0.75 = 56.25 degrees.
		string screen = Go("set Car/WheelRL WheelCollider rpm 400", "key z", "key right", "wait 0.02");
		CarController car = Car();
		Assert.Equal(75, car.currentSpeed);
		Assert.Equal(30.3f, car.WheelRR.motorTorque);
		Assert.Equal(0, car.WheelRL.brakeTorque);
		Assert.Equal(10, car.WheelFL.steerAngle);
		Assert.Equal(1.875f, GameObject.Find("Car").audio.pitch, 3);
		Assert.Contains("texture (0, 0, 160, 160) speedoMeterPointer turned 56.25 about (80, 80)", screen);
		Play.Then("set Car Rigidbody velocity 0,0,25", "release right", "key left", "wait 0.02");
		// At 25 m/s the steering lock is 5.9, halfway from 10 toward the 1.8 high-speed angle.
		Assert.Equal(-5.9f, car.WheelFR.steerAngle, 3);
		Play.Then("release z", "release left", "wait 0.02");
		Assert.Equal(40, car.WheelRR.brakeTorque);
		Assert.Equal(0, car.WheelRR.motorTorque);
		Assert.Equal(0, car.WheelFL.steerAngle);
		Play.Then("key x", "wait 0.02");
		Assert.Equal(-30.3f, car.WheelRL.motorTorque);
		Play.Then("set Car/WheelRL WheelCollider rpm -300", "wait 0.02");
		// With x held, reverse drive gives -30.3, which drops to 0 once the wheel turns at rpm
		// -300. At rpm 1000 with z held, forward drive is also 0.
		Assert.Equal(0, car.WheelRL.motorTorque);
		Play.Then("release x", "key z", "set Car/WheelRL WheelCollider rpm 1000", "wait 0.02");
		Assert.Equal(0, car.WheelRL.motorTorque);
		Play.Then("set Car/WheelRL WheelCollider rpm 2000", "wait 0.02");
		Assert.Equal(2.77f, GameObject.Find("Car").audio.pitch, 3);
	}

	[Fact]
	public void TouchZonesDriveOnAPhone() {
		// Touches at x 700 drive the car (y 50 forward, y 200 reverse) and touches at y 50 steer
		// it (x 50 left, x 200 right). A bare touch command clears every touch, after which the
		// car brakes at 40 even with z held.
		Go("touch 700 50", "touch 50 50", "wait 0.02");
		CarController car = Car();
		Assert.Equal(30.3f, car.WheelRL.motorTorque);
		Assert.Equal(-10, car.WheelFL.steerAngle);
		Play.Then("touch", "touch 700 200", "touch 200 50", "wait 0.02");
		Assert.Equal(-30.3f, car.WheelRL.motorTorque);
		Assert.Equal(10, car.WheelFL.steerAngle);
		Play.Then("key z", "touch", "wait 0.02");
		Assert.Equal(40, car.WheelRL.brakeTorque);
	}

	[Fact]
	public void WrongWayShowsAfterMovingAwayFromTheTarget() {
		Go("set Car/WheelRL WheelCollider rpm 400", "set Car Transform position -2,0.5,-4", "wait 0.02");
		Assert.DoesNotContain("Wrong Way", Play.Then("wait 0.5"));
		Assert.DoesNotContain("Wrong Way", Play.Then("set Car Transform position -2,0.5,-8", "wait 0.3"));
		// Wrong Way appears between 0.3 and 0.32 seconds after the car is moved further from its
		// target, and slowing to rpm 10 hides it.
		Assert.Contains("label (400, 240, 0, 0) \"Wrong Way\"", Play.Then("wait 0.02"));
		Assert.DoesNotContain("Wrong Way", Play.Then("set Car/WheelRL WheelCollider rpm 10", "wait 0.02"));
	}

	[Fact]
	public void LapsCountAtTheGoalAndBackwardsTakesOneOff() {
		Go();
		Lap("Car");
		Assert.Equal(1, Car().Laps);
		// Exiting goalAfter takes the lap back off. Exiting goalBefore and then entering goalAfter
		// adds nothing.
		Play.Then("send Car OnTriggerExit goalAfter");
		Assert.Equal(0, Car().Laps);
		Play.Then("send Car OnTriggerExit goalBefore", "send Car OnTriggerEnter goalAfter");
		Assert.Equal(0, Car().Laps);
	}

	[Fact]
	public void HitsSparkAndFreezeHeightUntilTheContactEnds() {
		Go("send Car OnCollisionEnter RivalCar1", "wait 0.02");
		// Hitting a rival spawns a spark at the rival and a crash sound, and freezes the car's
		// height. The end of contact lifts the freeze and both effects are gone 2 seconds later;
		// touching Ground spawns nothing.
		Assert.Equal(GameObject.Find("RivalCar1").transform.position, GameObject.Find("spark(Clone)").transform.position);
		Assert.NotNull(GameObject.Find("crashSound(Clone)"));
		Rigidbody body = GameObject.Find("Car").rigidbody;
		Assert.Equal(RigidbodyConstraints.FreezePositionY, body.constraints);
		Play.Then("send Car OnCollisionExit RivalCar1", "wait 2");
		Assert.Equal(RigidbodyConstraints.None, body.constraints);
		Assert.Null(GameObject.Find("spark(Clone)"));
		Assert.Null(GameObject.Find("crashSound(Clone)"));
		Play.Then("send Car OnCollisionEnter Ground", "wait 0.02");
		Assert.Null(GameObject.Find("spark(Clone)"));
		Assert.Equal(RigidbodyConstraints.None, body.constraints);
	}

	[Fact]
	public void TippedCarIsRightedAfterFiveSeconds() {
		Go("set Car Transform localEulerAngles 0,90,40", "wait 4.9");
		Transform car = GameObject.Find("Car").transform;
		// Rolled 40 degrees, the car is still tipped at 4.9 seconds and righted with its yaw kept
		// by 5.1 seconds.
		Assert.Equal(40, car.localEulerAngles.z, 2);
		Play.Then("wait 0.2");
		Assert.Equal("(0, 90, 0)", car.localEulerAngles.ToString());
	}

	[Fact]
	public void RivalsStayStillUntilGoThenSteerForTheirWaypointAndDrive() {
		Play.Run("Main", Save, "wait 2");
		Assert.Equal(0, Rival(1).wheelRL.motorTorque);
		Assert.Equal(0, Rival(1).wheelFL.steerAngle);
		Play.Then("wait 1.1");
		AICar rival = Rival(1);
		// The first target is about (11.72, 0, 28.28), and the vector from the rival's start (2,
		// 0.5, -5) to it has the length currentDistance. Facing +z the steer angle is 10 × x /
		// length, and facing +x it is -10 × z / length.
		Vector3 target = new Vector3(40 - 40 * Mathf.Sin(Mathf.Deg2Rad * 45), 0, 40 * Mathf.Sin(Mathf.Deg2Rad * 45)) - new Vector3(2, 0.5f, -5);
		Assert.Equal(1, rival.currentPath);
		Assert.Equal(target.magnitude, rival.currentDistance, 3);
		Assert.Equal(10 * target.x / target.magnitude, rival.wheelFR.steerAngle, 3);
		Assert.Equal(32.5f, rival.wheelRR.motorTorque);
		Play.Then("set RivalCar1 Transform localEulerAngles 0,90,0", "wait 0.02");
		Assert.Equal(-10 * target.z / target.magnitude, rival.wheelFL.steerAngle, 2);
		Play.Then("set RivalCar1/WheelRL WheelCollider rpm 1000", "wait 0.02");
		// rpm 1000 reads 189, above the 180 top speed, so the rival's drive is cut.
		Assert.Equal(189, rival.currentSpeed);
		Assert.Equal(0, rival.wheelRL.motorTorque);
		Lap("RivalCar1");
		Assert.Equal(1, rival.Laps);
	}

	[Fact]
	public void BrakingZonesSlowFastRivals() {
		// In a braking zone, a rival at rpm 600 cuts its drive and brakes its rear wheels at 100.
		// At rpm 100 it keeps isBreaking but drops inSector and the brake. Leaving the zone clears
		// both flags, and the player's car entering the zone leaves the rival unaffected.
		Go("set RivalCar1/WheelRL WheelCollider rpm 600", "wait 0.02", "send BreakingSector OnTriggerStay RivalCar1", "wait 0.02");
		AICar rival = Rival(1);
		Assert.True(rival.inSector && rival.isBreaking);
		Assert.Equal(new[] { 0f, 0, 100, 100 }, new[] { rival.wheelRL.motorTorque, rival.wheelRR.motorTorque, rival.wheelRL.brakeTorque, rival.wheelRR.brakeTorque });
		Play.Then("set RivalCar1/WheelRL WheelCollider rpm 100", "wait 0.02", "send BreakingSector OnTriggerStay RivalCar1");
		Assert.False(rival.inSector);
		Assert.True(rival.isBreaking);
		Assert.Equal(0, rival.wheelRL.brakeTorque);
		Play.Then("set RivalCar1/WheelRL WheelCollider rpm 600", "wait 0.02", "send BreakingSector OnTriggerStay RivalCar1", "send BreakingSector OnTriggerExit RivalCar1");
		Assert.False(rival.inSector || rival.isBreaking);
		Assert.Equal(0, rival.wheelRR.brakeTorque);
		Play.Then("send BreakingSector OnTriggerStay Car");
		Assert.False(rival.isBreaking);
	}

	[Fact]
	public void RankingCountsRivalsAheadByLapsThenTargetWaypoint() {
		string screen = Go("set RivalCar1 AICar Laps 1", "set RivalCar2 Transform position 41,0.5,41",
			"set RivalCar3 AICar Laps -1", "set RivalCar4 Transform position 11.7,0.5,-28.3", "wait 0.02");
		// Rival 1 leads by a lap and rival 3 trails by one. Rival 2 targets waypoint 3 and rival 4
		// targets waypoint 0, and both rank ahead of the car on waypoint 1, so the car is 4th.
		Assert.Equal(new[] { 1, 3, 1, 0 }, Enumerable.Range(1, 4).Select(i => Rival(i).currentPath));
		Assert.Contains("Pos : 4 / 5", screen);
		// Once the car also targets waypoint 0 and rival 4 is moved, only rival 1 stays ahead.
		screen = Play.Then("set Car Transform position 11.7,0.5,-28.3", "set RivalCar4 Transform position 68.3,0.5,28.3", "wait 0.02");
		Assert.Equal(0, Car().currentPath);
		Assert.Contains("Pos : 2 / 5", screen);
	}

	[Fact]
	public void RankingPutsTheCarNearerTheSameWaypointAhead() {
		Assert.Contains("Pos : 2 / 5", Go("wait 0.04"));
		// Car and rival 1 both target waypoint 0, and the car ranks ahead of rival 1, so its
		// position stays 2.
		string screen = Play.Then("set Car Transform position 11.7,0.5,-28.3", "set RivalCar1 Transform position 6,0.5,-15", "wait 0.04");
		Assert.Equal(new[] { 0, 0, 1 }, new[] { Car().currentPath, Rival(1).currentPath, Rival(2).currentPath });
		Assert.Contains("Pos : 2 / 5", screen);
	}

	[Fact]
	public void HandbrakeBrakesTheFrontCutsTheDriveAndLoosensTheRear() {
		// Holding c puts 50 on the front brakes, cuts rear drive and sets rear stiffness to 0.04
		// forward and 0.08 sideways. Releasing c restores a drive of 30.3, a stiffness of 1 and a
		// front brake of 0.
		Go("set Car/WheelRL WheelCollider rpm 400", "key z", "key c", "set Car Rigidbody velocity 0,0,5", "wait 0.04");
		CarController car = Car();
		Assert.Equal(new[] { 50f, 50, 0, 0 }, new[] { car.WheelFL.brakeTorque, car.WheelFR.brakeTorque, car.WheelRL.motorTorque, car.WheelRR.motorTorque });
		Assert.Equal(new[] { 0.04f, 0.08f }, new[] { car.WheelRR.forwardFriction.stiffness, car.WheelRL.sidewaysFriction.stiffness });
		Play.Then("release c", "wait 0.04");
		Assert.Equal(new[] { 0f, 30.3f, 1 }, new[] { car.WheelFL.brakeTorque, car.WheelRL.motorTorque, car.WheelRR.forwardFriction.stiffness });
	}
}
