/*
 * Drives the garage scene and checks a full upgrade. A grade-0 car with 6000 gold buys grade 02
 * for 5000, which saves the new car stats and plays a timed upgrade sequence. Grade 03 is then
 * offered at 11000. A second purchase without enough gold is refused and saves nothing. At grade
 * 19 the screen shows grade 20 and offers no upgrade.
 */
using UnityEngine;
using Xunit;

public class GarageTests {

	[Fact]
	public void GradeUpTakesThePriceSavesTheCarAndRunsTheSequence() {
		string screen = Play.Run("Garage", "CarGrade=0 totalGold=6000", "wait 0.1");
		Assert.Contains("\" Grade : 01\"", screen);
		Assert.Contains("\" TopSpeed : 160 km/h\"", screen);
		Assert.Contains("\" Your Gold : 6000 G\"", screen);
		Assert.Contains("label (600, 86.4, 0, 0) \" Grade : 02\"", screen);
		Assert.Contains("\" Need Gold : 5000 G\"", screen);
		// The next-grade panel shown on entry is gone within 1.3 seconds.
		Assert.DoesNotContain("Need Gold", Play.Then("wait 1.2"));

		screen = Play.Then("click 500 440", "wait 0.1");
		Assert.Contains("\" Your Gold : 1000 G\"", screen);
		Assert.Contains("label (200, 86.4, 0, 0) \" Grade : 02\"", screen);
		Assert.Contains("\" TopSpeed : 163 km/h\"", screen);
		Assert.Contains("\" MaxTorque : 30.3 kgf.m\"", screen);
		Assert.Contains("\"GRADE UP!\"", screen);
		Assert.DoesNotContain("GRADE UP\"", screen);
		Assert.False(Play.Find<Camera>("Camera2").enabled);
		Assert.NotNull(GameObject.Find("fanSound(Clone)"));
		// The saved gold is 6000 - 5000 = 1000, stored with the grade-02 stats, paint 2 and an
		// empty wing name.
		Assert.Equal("BuggyRacing_CarGrade=1\nBuggyRacing_totalGold=1000\nBuggyRacing_CarTopSpeed=163\nBuggyRacing_CarMaxTorque=30.3\n" +
			"BuggyRacing_CarhighSpeedSteerAngel=1.8\nBuggyRacing_CarTexNum=2\nBuggyRacing_CarWingName=\n", Play.Saved());
		var garage = Play.Find<GarageController>("GarageController");
		Assert.Equal("carPaint2", garage.carBody_Q1_Material.mainTexture.name);
		Assert.True(Play.Find<Renderer>("Car_Q2/wing_four/wing1").enabled);

		// Camera2 stays off through the sequence. About 7 seconds after the click it is back on
		// and the next price is shown.
		Play.Then("wait 2");
		Assert.Null(GameObject.Find("fanSound(Clone)"));
		screen = Play.Then("wait 5");
		Assert.Contains("\" Need Gold : 11000 G\"", screen);
		Assert.True(Play.Find<Camera>("Camera2").enabled);

		screen = Play.Then("click 500 440", "wait 0.1");
		Assert.Contains("\" Not enough Gold \"", screen);
		Assert.NotNull(GameObject.Find("booSound(Clone)"));
		Assert.Contains("BuggyRacing_totalGold=1000", Play.Saved());
		Assert.DoesNotContain("Not enough Gold", Play.Then("wait 3"));
		Assert.Contains("level loaded: Menu", Play.Then("click 220 440", "wait 0.6"));
	}

	[Fact]
	public void TopGradeShowsNoNextGrade() {
		string screen = Play.Run("Garage", "CarGrade=19 totalGold=999999", "wait 0.1");
		Assert.Contains("\" Grade : 20\"", screen);
		Assert.DoesNotContain("UpGrade Car", screen);
		Assert.DoesNotContain("GRADE UP", screen);
		Assert.False(Play.Find<Camera>("Camera2").enabled);
	}
}
