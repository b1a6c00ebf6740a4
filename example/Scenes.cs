/*
 * Builds each level's objects. Build picks a builder by level name, and each builder creates
 * objects with Make, which sets the parent before the local position, so coordinates are relative
 * to that parent. It then adds components and fills the public fields the scripts read. Prefab
 * gives an object that starts inactive, so it and its children are skipped by name and tag
 * searches; the sounds, the track, the path, the tree and the spark are built that way. Textures
 * and materials are only named empty objects, and every wing holder starts with all its wings
 * hidden. The player car gets either the race scripts or the free-driving ones, filled through
 * dynamic fields of the same names.
 */
using System.Linq;
using UnityEngine;

/// <summary>
/// Builds each scene's objects, named, tagged and nested as the scripts look them up, with blank
/// placeholders for the art and the sounds. A prefab is an inactive object of the scene.
/// </summary>
public static class Scenes {

	public static void Build(string name) {
		switch (name) {
			case "Menu": Menu(); break;
			case "Garage": Garage(); break;
			case "SabMenu": SabMenu(); break;
			case "Sample": Sample(); break;
			case "Main": Race(); break;
			case "Training": Training(); break;
			// An unknown name only writes to standard error and leaves the level empty; nothing is
			// thrown, so Host prints no 'cannot do' line.
			default: System.Console.Error.WriteLine("no scene named " + name); break;
		}
	}

	static GameObject Make(string name, Transform parent, float x, float y, float z) {
		var made = new GameObject(name);
		made.transform.parent = parent;
		made.transform.localPosition = new Vector3(x, y, z);
		return made;
	}

	static GameObject Make(string name) { return Make(name, null, 0, 0, 0); }

	static GameObject Prefab(string name) {
		GameObject prefab = Make(name);
		prefab.SetActive(false);
		return prefab;
	}

	static GameObject Sound(string name) {
		GameObject sound = Prefab(name);
		sound.AddComponent<AudioSource>();
		sound.AddComponent<DestroyTimer>();
		return sound;
	}

	static Texture2D Art(string name) { return new Texture2D { name = name }; }
	/// <summary>
	/// Textures are numbered from 1: Arts("carPaint", 4) gives carPaint1 to carPaint4, and the
	/// tests expect the stock car to show carPaint1.
	/// </summary>
	static Texture[] Arts(string name, int count) { return Enumerable.Range(1, count).Select(i => (Texture)Art(name + i)).ToArray(); }
	static Material Paint(string name) { return new Material { name = name }; }
	static Camera MakeCamera(string name) { return Make(name).AddComponent<Camera>(); }

	/// <summary>A holder with wing1..wingN, their renderers off.</summary>
	static GameObject Wings(Transform parent, int count) {
		// The holder is named wing_four whatever the count, and Training finds it by that name;
		// the menu car gets three wings, the others four.
		GameObject holder = Make("wing_four", parent, 0, 0, 0);
		for (int i = 1; i <= count; i++) Make("wing" + i, holder.transform, 0, 0, 0).AddComponent<Renderer>().enabled = false;
		return holder;
	}

	static void Menu() {
		var menu = Make("MenuController").AddComponent<MenuController>();
		menu.pushSound = Sound("pushSound");
		GameObject car = Make("Menu_car");
		car.AddComponent<Menu_car>();
		// The menu car's wheels are wheelFL to wheelRR in lower case, unlike the race car's
		// WheelFL objects.
		foreach (string wheel in new[] { "FL", "FR", "RL", "RR" }) Make("wheel" + wheel, car.transform, 0, 0, 0).AddComponent<Menu_wheel>();
		menu.CarBody_M_Material = Paint("CarBody_M");
		menu.CarBody_M_Texture = Arts("carPaint", 4);
		menu.car_M_Wings = Wings(car.transform, 3);
		var rival = Make("Menu_rivalCar").AddComponent<Menu_rivalCar>();
		rival.positionX = 3;
		rival.timeX = 0.5f;
		rival.widthX = 1;
		rival.positionZ = 8;
		rival.timeZ = 0.25f;
		rival.widthZ = 2;
		menu.RivalBody_M_Material = Paint("RivalBody_M");
		menu.RivalBody_M_Texture = Arts("rivalPaint", 4);
		menu.Camera1 = MakeCamera("Camera1");
		menu.Camera2 = MakeCamera("Camera2");
		menu.Camera3 = MakeCamera("Camera3");
		Make("Menu_road").AddComponent<Menu_road>();
	}

	static void Garage() {
		var garage = Make("GarageController").AddComponent<GarageController>();
		garage.pushSound = Sound("pushSound");
		garage.fanSound = Sound("fanSound");
		garage.booSound = Sound("booSound");
		GameObject current = Make("Car_Q1"), next = Make("Car_Q2", null, 10, 0, 0);
		garage.carBody_Q1_Material = Paint("CarBody_Q1");
		garage.car_Q1_Textures = Arts("carPaint", 10);
		garage.car_Q1_wing_four = Wings(current.transform, 4);
		garage.carBody_Q2_Material = Paint("CarBody_Q2");
		garage.car_Q2_wing_four = Wings(next.transform, 4);
		garage.Camera2 = MakeCamera("Camera2");
		garage.yajirushi = Art("arrow");
		Make("SabCamera", null, 0, 5, -10).AddComponent<SabCamera>().target = current;
	}

	static void SabMenu() {
		Make("SabMenuController").AddComponent<SabMenuController>().pushSound = Sound("pushSound");
		GameObject camera = Make("Camera", null, 0, 5, -10);
		camera.AddComponent<Camera>();
		camera.AddComponent<SabMenuCamera>().target = Make("Car");
	}

	static void Sample() {
		Make("Sample").AddComponent<Sample>();
		Make("AdMobManager").AddComponent<AdMobManager>();
	}

	static void Race() {
		var game = Make("GameController").AddComponent<GameController>();
		// The whole track hangs under one inactive object that is handed to the controller in
		// RaceScenes: ground tagged jimen, goal colliders 2 units either side of the goal sector,
		// and the braking zone at x 80.
		GameObject track = Prefab("Track");
		GameObject ground = Make("Ground", track.transform, 0, 0, 0);
		ground.tag = "jimen";
		ground.AddComponent<Collider>();
		Make("GoalSector", track.transform, 0, 0, 0).AddComponent<GoalSector>();
		Make("goalBefore", track.transform, 0, 0, -2).AddComponent<Collider>();
		Make("goalAfter", track.transform, 0, 0, 2).AddComponent<Collider>();
		GameObject zone = Make("BreakingSector", track.transform, 80, 0, 0);
		zone.AddComponent<Collider>();
		var braking = zone.AddComponent<BreakingSector>();
		braking.maxBreakTorque = 100;
		braking.minCarSpeed = 100;
		GameObject area = Make("treeSector", track.transform, -60, 0, 0);
		// The tests expect tree copies at x -68 to -53 and z -8 to 7, around this area's centre at
		// x -60.
		area.transform.localScale = new Vector3(20, 1, 20);
		area.AddComponent<treeSector>().treeObj = Prefab("tree");
		game.RaceScenes = new[] { track };

		// Eight waypoints round a circle of radius 40 that starts at the origin heading +z.
		GameObject path = Prefab("Path");
		path.tag = "Path";
		// Waypoint i sits at angle i times 45 degrees. i = 0 gives (0, 0, 0), i = 1 gives (40 -
		// 28.28, 0, 28.28) = (11.72, 0, 28.28), i = 4 gives (80, 0, 0) and i = 7 gives (11.72, 0,
		// -28.28). No waypoint closes the loop back at the origin.
		path.AddComponent<Path>().paths = Enumerable.Range(0, 8).Select(i => Make("waypoint" + i, path.transform,
			40 - 40 * (float)System.Math.Cos(i * System.Math.PI / 4), 0, 40 * (float)System.Math.Sin(i * System.Math.PI / 4))).ToArray();
		game.Paths = new[] { path };

		// The player starts at (-2, 0.5, -5) and the rivals stand two units either side of x = 0,
		// at z -5, -10, -10 and -15.
		game.Car = PlayerCar(false);
		game.RivalCar1 = Rival("RivalCar1", 2, -5);
		game.RivalCar2 = Rival("RivalCar2", -2, -10);
		game.RivalCar3 = Rival("RivalCar3", 2, -10);
		game.RivalCar4 = Rival("RivalCar4", -2, -15);
		game.CarDamy = Prefab("CarDamy");
		RivalBody(game.CarDamy);
		game.GoalText = Make("GoalText");
		game.GoalText.AddComponent<TextMesh>();
		game.carBodyMaterial = Paint("CarBody");
		game.carTextures = Arts("carPaint", 10);
		game.rivalBodyMaterial = Paint("RivalBody");
		game.rivalTextures = Arts("rivalPaint", 10);
		game.pushSound = Sound("pushSound");
		// Unlike pushSound, both music objects are active scene objects, not prefabs.
		game.bgmSound = Make("bgmWinner");
		game.bgmSound.AddComponent<AudioSource>();
		game.bgmSound2 = Make("bgmOther");
		game.bgmSound2.AddComponent<AudioSource>();
		game.mainBack = Art("mainBack");
		game.startYaji = Make("startYaji", null, 0, 23, 0);
		game.startYaji.AddComponent<startYaji>();
		FollowCamera(game.Car);
	}

	static void Training() {
		var training = Make("TrainingController").AddComponent<TrainingController>();
		training.Car = PlayerCar(true);
		training.carBody_T_Material = Paint("CarBody");
		training.car_T_Textures = Arts("carPaint", 10);
		// The holder is reached by the names PlayerCar gives, Car/vehicle-03/wing_four; if either
		// child is renamed, FindChild gives null and this line throws.
		training.car_T_Wings = training.Car.transform.FindChild("vehicle-03").FindChild("wing_four").gameObject;
		training.pushSound = Sound("pushSound");
		training.mainBack = Art("mainBack");
		FollowCamera(training.Car);
	}

	static void FollowCamera(GameObject car) {
		// The camera starts 30 units back on x and 20 up; the tests expect it at (-25, 20, 20)
		// once the car is moved to (5, 0.5, 20).
		GameObject camera = Make("MainCamera", null, -30, 20, 0);
		camera.AddComponent<Camera>();
		camera.AddComponent<MainCamera>().mainCar = car;
	}

	/// <summary>The player's car: the race's CarController and Skidding, or free driving's.</summary>
	static GameObject PlayerCar(bool training) {
		GameObject car = Make("Car", null, -2, 0.5f, -5);
		car.tag = "Car";
		car.AddComponent<Rigidbody>();
		car.AddComponent<AudioSource>();
		car.AddComponent<Collider>();
		GameObject body = Make("vehicle-03", car.transform, 0, 0.87f, 0);
		body.AddComponent<CarBodyVibrate>();
		Wings(body.transform, 4);
		// The cast to MonoBehaviour gives both branches of the conditional one type. Through
		// dynamic, each field below is looked up by name at run time, so both controller classes
		// must declare it, and a missing one throws only when that line runs.
		dynamic control = training ? car.AddComponent<CarController_Training>() : (MonoBehaviour)car.AddComponent<CarController>();
		control.bodyUndeTr = Make("body_under", car.transform, 0, 0, 0).transform;
		control.gearRatio = new[] { 40, 80, 120, 160, 200, 300 };
		control.speedoMeterDial = Art("speedoMeterDial");
		control.speedoMeterPointer = Art("speedoMeterPointer");
		GameObject spark = Prefab("spark");
		spark.AddComponent<ParticleEmitter>();
		spark.AddComponent<DestroyTimer>();
		control.spark = spark;
		control.crashSound = Sound("crashSound");
		string[] wheels = { "FL", "FR", "RL", "RR" };
		for (int i = 0; i < 4; i++) {
			// Even indices are on the left (x -0.8) and the first two at the front (z 1.3): 0 is
			// FL, 1 FR, 2 RL, 3 RR, and rearWheel is true for 2 and 3.
			float x = i % 2 == 0 ? -0.8f : 0.8f, z = i < 2 ? 1.3f : -1.3f;
			GameObject wheel = Make("Wheel" + wheels[i], car.transform, x, 0, z);
			GameObject mark = Make("skidMark", wheel.transform, 0, -0.5f, 0);
			mark.AddComponent<Renderer>();
			mark.AddComponent<AudioSource>();
			GameObject smoke = Make("skidSmoke", wheel.transform, 0, 0, 0);
			smoke.AddComponent<ParticleEmitter>();
			dynamic skid = training ? wheel.AddComponent<Skidding_Training>() : (MonoBehaviour)wheel.AddComponent<Skidding>();
			skid.SkidObj = mark;
			skid.skidSmoke = smoke;
			skid.rearWheel = i >= 2;
			skid.CarObj = car;
			System.Type controlType = ((object)control).GetType();
			// The field names are built from strings, WheelFL and WheelFLTrans for i = 0, so they
			// are set by reflection; if a controller lacks one, GetField gives null and the call
			// throws. The collider sits on the wheel object, and the visible wheel is a separate
			// sibling at the same place.
			controlType.GetField("Wheel" + wheels[i]).SetValue(control, wheel.AddComponent<WheelCollider>());
			Transform mesh = Make("wheel_" + wheels[i], car.transform, x, 0, z).transform;
			controlType.GetField("Wheel" + wheels[i] + "Trans").SetValue(control, mesh);
		}
		return car;
	}

	static GameObject Rival(string name, float x, float z) {
		GameObject rival = Make(name, null, x, 0.5f, z);
		rival.tag = "AI";
		rival.AddComponent<Rigidbody>();
		rival.AddComponent<Collider>();
		var ai = rival.AddComponent<AICar>();
		// Rivals share the player's wheel layout but get no skid objects or wheel meshes.
		ai.wheelFL = Make("WheelFL", rival.transform, -0.8f, 0, 1.3f).AddComponent<WheelCollider>();
		ai.wheelFR = Make("WheelFR", rival.transform, 0.8f, 0, 1.3f).AddComponent<WheelCollider>();
		ai.wheelRL = Make("WheelRL", rival.transform, -0.8f, 0, -1.3f).AddComponent<WheelCollider>();
		ai.wheelRR = Make("WheelRR", rival.transform, 0.8f, 0, -1.3f).AddComponent<WheelCollider>();
		RivalBody(rival);
		return rival;
	}

	/// <summary>RivalCar/vehicle-04 with its wing holder, as the rivals and the dummy car have it.</summary>
	static void RivalBody(GameObject car) {
		// Builds car/RivalCar/vehicle-04/wing_four/wing1 to wing4.
		Wings(Make("vehicle-04", Make("RivalCar", car.transform, 0, 0, 0).transform, 0, 0, 0).transform, 4);
	}
}
