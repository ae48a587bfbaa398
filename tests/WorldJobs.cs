/*
 * Runs level props, vehicles, zones and triggers in a scene started by Host.Start and advanced by
 * Engine.Run or Engine.Step. Each test builds its own objects next to the shared LevelScene ones
 * and checks UI text, object activity and ad requests afterwards. The helpers create trigger or
 * solid boxes, add child components and move the hero, then let the engine tick so that trigger
 * callbacks fire before the test checks anything.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using Xunit;
using L = LevelScene;
using EA = HitObjectDamage.EnableAfter;
using DA = HitObjectDamage.DisableAfter;

public class WorldJobs
{
	/// <summary>
	/// The centre is raised by s/2, so the box's bottom rests at y. The box is a trigger unless
	/// solid, and only a solid box gets a Rigidbody, so only solid boxes fall and push into zones.
	/// </summary>
	static GameObject Box(string n, float x, float z, float s = 1, bool solid = false, float y = 0)
	{
		var g = new GameObject(n);
		g.transform.position = new Vector3(x, y + s / 2, z);
		var c = g.AddComponent<BoxCollider>();
		c.size = Vector3.one * s;
		c.isTrigger = !solid;
		if (solid)
			g.AddComponent<Rigidbody>();
		return g;
	}

	static T Child<T>(GameObject p, string n) where T : Component
	{
		var g = new GameObject(n);
		g.transform.parent = p.transform;
		return g.AddComponent<T>();
	}

	/// <summary>
	/// The 0.1 s run after the teleport gives physics a tick to report trigger enter and exit
	/// before the caller asserts.
	/// </summary>
	static void MoveHero(float x, float z)
	{
		L.Player.transform.position = new Vector3(x, 0, z);
		Engine.Run(0.1f);
	}

	// C1: two cash pickups, a used one entered again
	[Fact]
	public void Cash()
	{
		Host.Start(1);
		var c = L.Cash.gameObject;
		var c2 = Object.Instantiate(c, Vector3.right * -3, Quaternion.identity);
		// The path crosses the original pickup at x 0 and the copy at x -3, so two collections
		// make "200".
		foreach (var x in new[] { 3, 0, 3, -3 })
			MoveHero(x, 0);
		Assert.True(L.UI.cash_text_UI.GetComponent<Text>().text == "200" && !c.GetComponent<Renderer>().enabled);
		// The original was collected before the copy, so after this wait it is destroyed while the
		// copy still exists.
		Engine.Run(1.7f);
		Assert.True(!c && c2);
	}

	// C2: car stop
	[Fact]
	public void CarStopZone()
	{
		Host.Start(1);
		var b = L.UI.EnterCarDoor_UI;
		Box("Stop", -10, 0, 4).AddComponent<CarStop>().carDoorButton = b;
		var car = Box("Car", -10, 10, 2, true);
		car.tag = "PlayerCar";
		// At 10 units a second from z 10, the car reaches the 4-unit stop zone at about 1 s and
		// has left it by 1.5 s, at z -5.
		car.GetComponent<Rigidbody>().velocity = Vector3.back * 10;
		Engine.Run(1);
		Assert.True(b.activeSelf);
		Engine.Run(0.5f);
		Assert.False(b.activeSelf);
	}

	// C3: pick the lock, enter, drive, leave; no pick left, no unlock
	[Fact]
	public void Cars()
	{
		Host.Start(1);
		var u = L.UI;
		var p = L.Player;
		var r = new GameObject("Car");
		r.AddComponent<AudioSource>().clip = u.buttonPress;
		var d = r.AddComponent<CarDoorButton>();
		var e = Child<EnterCar>(r, "Body");
		(d.currentCar = e.gameObject).AddComponent<AudioSource>();
		// The step runs the components' start-up code before the lock is picked.
		Engine.Step();
		d.PickCarLock();
		Assert.True(u.lockPick_Count_UI.GetComponent<Text>().text == "0" && !e.isLocked);
		d.enterexit(true);
		Assert.True(r.GetComponent<AudioSource>().isPlaying && !p.activeSelf && u.ExitCarDoor_UI.activeSelf);
		r.transform.position = new Vector3(20, 0, 5);
		r.transform.rotation = Quaternion.Euler(0, 90, 0);
		d.enterexit(false);
		// With a 90° yaw the car faces +x, so the exit point (20,0,7) is two units to its left.
		Assert.True(p.transform.position == new Vector3(20, 0, 7) && p.activeSelf && u.EnterCarDoor_UI.activeSelf);
		e.isLocked = true;
		// No picks remain after the first use, so this call leaves the car locked, and entering a
		// locked car keeps the player on foot.
		d.PickCarLock();
		d.enterexit(true);
		Assert.True(e.isLocked && p.activeSelf);
	}

	// C4: raft
	[Fact]
	public void Raft()
	{
		Host.Start(1);
		var g = Box("Raft", -20, 0, 1, true);
		var r = g.AddComponent<RaftController>();
		var a = g.AddComponent<AudioSource>();
		r.leftStick = L.Stick;
		r.player = L.Player;
		r.splashAudio = new[] { L.UI.buttonPress, L.UI.buttonPress };
		// The 8-unit target's near edge is at z 16, which the raft reaches within the 2.7 s of
		// running.
		var t = Box("Target", -20, 20, 8);
		t.tag = "LevelCompleteTarget";
		// A small forward axis should give forward velocity, and a slight sideways axis should
		// give positive yaw. Splash audio plays while the raft moves.
		L.Stick.SetAxis("Vertical", 0.1f);
		L.Stick.SetAxis("Horizontal", 0.01f);
		Engine.Run(0.2f);
		var b = g.GetComponent<Rigidbody>();
		Assert.True(b.velocity.z > 0 && b.angularVelocity.y > 0 && a.isPlaying);
		Engine.Run(2.5f);
		Assert.True(!t.activeSelf && L.UI.LevelCompletePanel.activeSelf);
		Assert.Single(ConsoliAds.Instance.Requests, "Interstitial 4");
	}

	// C5: traffic; the pool's prefabs in turn, null when all are busy
	[Fact]
	public void Traffic()
	{
		Host.Start(1);
		var p = new GameObject("Pool").AddComponent<TrafficPool>();
		p.objectsToPool = new[] { new GameObject("A"), new GameObject("B") };
		foreach (var f in p.objectsToPool)
		{
			Engine.Prefab(f);
			f.AddComponent<PooledTrack>().trackSpeed = 70;
		}
		p.amountToPool = 6;
		p.poolStartPos = p.gameObject;
		Engine.Step();
		var o = p.pooledObjects;
		// The six pool slots cycle through the two prefabs in order, A then B.
		Assert.Equal("ABABAB", string.Concat(o.ConvertAll(g => g.name[0])));
		p.InitialTracks();
		// InitialTracks activates every slot, so none is free to hand out.
		Assert.Null(p.GetPooledObject());
		Engine.Run(1.5f);
		for (int i = 0; i < 6; i++)
		{
			var t = o[i].transform;
			var d = t.GetComponent<PooledTrack>().moveDelta;
			// Slot i sits at x = 50i + 50, so 50 to 300. After 1.5 s each track has moved toward
			// -z, and its last frame's delta is positive but below 1.2.
			Assert.True(o[i].activeSelf && t.position.x == 50 * i + 50 && t.position.z < 5 && d > 0 && d < 1.2f);
		}
	}

	// C6: delivery zone: counted once, fires at the exact count, a wrong object; dontdrop
	[Fact]
	public void DeliveryZone()
	{
		Host.Start(1);
		int n = 0, k = 0;
		var z = Box("Zone", 0, -10, 4).AddComponent<DynamicObjectsZone>();
		z.transform.eulerAngles = Vector3.up * 90;
		z.Requiredcrates = 2;
		z.TriggerEnterEvents.AddListener(() => n++);
		var c = new GameObject[4];
		var s = "";
		for (int i = 0; i < 4; i++)
		{
			// Each object is dropped from y 6 and tilted, and lands inside the zone after the 1 s
			// run. x runs from -2 to 1, within the zone's ±2.
			var g = c[i] = Box(new[] { "D_Crate", "Man", "Box", "D_3" }[i], i - 2, -10, 0.5f, true, 6);
			g.transform.rotation = Quaternion.Euler(30, 0, 20);
			if (i == 0)
				g.AddComponent<Pickup>().ActiveOnDrop.AddListener(() => k++);
			if (i == 1)
				g.tag = "Human";
			Engine.Run(1);
			s += n;
		}
		// "0111" shows the event firing once, when the second accepted object reaches the required
		// count of 2, and never again. "Box" is the one object not taken in, so it keeps its name,
		// and three objects are accepted.
		Assert.True(s == "0111" && z.crates.Count == 3 && k == 1 && c[2].name == "Box");
		foreach (var g in z.crates)
			Assert.True(g.name == "Drop" && g.tag == "Untagged" && g.GetComponent<Rigidbody>().isKinematic && g.transform.up == Vector3.up && g.transform.forward == Vector3.right);
		MoveHero(0, -10);
		Assert.True(L.Hero.dontdrop);
		MoveHero(0, 0);
		Assert.False(L.Hero.dontdrop);
	}

	// C7: trigger actions
	[Fact]
	public void TriggerActions()
	{
		Host.Start(1);
		var a = new GameObject("A");
		a.SetActive(false);
		var t = Box("Trig", -10, -10, 2).AddComponent<TriggerActionScript>();
		var ui = t.PointUI = new GameObject("PointUI");
		var x = Child<Text>(ui, "PointText");
		var nx = Child<Image>(ui, "Next").gameObject;
		t.activatorTags = new List<string> { "Player" };
		t.gameManager = L.GM;
		t.triggerEnterActionObjects = new[] { a, L.UI.PausePanel };
		t.trtriggerEnterActionList = new[] { TriggerActionScript.Action.Enable };
		t.triggerExitActionObjects = new[] { a };
		t.trtriggerExitActionList = new[] { TriggerActionScript.Action.Disable };
		t.disableOnTriggerExit = true;
		t.PointText = new[] { "p0", "p1" };
		MoveHero(-10, -10);
		// Entering enables both listed objects, and showing the pause panel drives the motor's
		// time scale to 0.
		Assert.True(a.activeSelf && L.UI.PausePanel.activeSelf && L.Motor.timeScale == 0);
		MoveHero(0, 0);
		t.UpdatePointText();
		t.UpdatePointText();
		// Exit disables "A" and the trigger itself. Two advances land on the last text, "p1",
		// which hides Next.
		Assert.False(a.activeSelf || t.gameObject.activeSelf || nx.activeSelf || x.text != "p1");
	}

	// C8: story trigger and AutoType
	[Fact]
	public void StoryTrigger()
	{
		Host.Start(1);
		int i = 0;
		var t = Box("Story", -10, -10, 2).AddComponent<TriggerActionScript_Old>();
		var s = t.gameObject.AddComponent<AudioSource>();
		s.clip = L.UI.buttonPress;
		var ui = t.PointUI = new GameObject("PointUI");
		var at = Child<AutoType>(ui, "PointText");
		var x = at.gameObject.AddComponent<Text>();
		var nx = Child<Button>(ui, "Next");
		var ok = Child<Image>(ui, "OK");
		var sk = Child<Image>(ui, "Skip");
		t.activatorTags = new List<string> { "Player" };
		t.PointText = new[] { "Hello", "World!" };
		t.TriggerEnter_Events.AddListener(() => i++);
		t.TriggerExit_Events.AddListener(() => i += 10);
		Engine.Step();
		// The text finishes typing within 0.25 s even at time scale 0, and then OK shows while
		// Skip hides.
		Time.timeScale = 0;
		Engine.Run(0.25f);
		Assert.True(x.text == "Hello" && nx.interactable && ok.enabled && !sk.enabled);
		Time.timeScale = 1;
		MoveHero(-10, -10);
		Assert.True(i == 1 && s.isPlaying);
		MoveHero(0, 0);
		t.UpdatePointText();
		t.skipbutton();
		Engine.Run(0.13f);
		// The enter listener adds 1 and the exit listener adds 10, giving 11. Skipping sets the
		// typing delay to 0.03, and "World!" is complete within 0.13 s.
		Assert.True(i == 11 && x.text == "World!" && at.timedelay == 0.03f && !nx.gameObject.activeSelf);
	}

	// C9: the Van zone, Rotate_Axis, the enemy fail zone
	[Fact]
	public void ScriptedZones()
	{
		Host.Start(1);
		var d = Box("VanZone", -20, 0, 4).AddComponent<DestroyObjectCollision>();
		var v = Box("Van", -20, 0, 2, true);
		var r = Box("Rot", -20, 20, 4).AddComponent<Rotate_Axis>();
		r.y = 90;
		r.changeRotation = r.isNPCAlone = true;
		var c = Box("Cousin1", -20, 20, 1, true);
		var npc = c.AddComponent<NPCScript>();
		Box("Fail", 20, 0, 4).AddComponent<EnemyLevelFail>();
		Engine.Run(0.1f);
		Assert.False(v || d.GetComponent<Collider>().enabled);
		// The rotate zone turns the NPC by y 90 to face +x, freezes its body and clears its
		// level-fail flag.
		Assert.True(c.transform.forward == Vector3.right && c.GetComponent<Rigidbody>().isKinematic && !npc.levelFailIfKilled);
		L.Enemy.transform.position = new Vector3(20, 0, 0);
		// The level fails within 2.1 s after the enemy enters the fail zone, and the fail requests
		// a single "Interstitial 5".
		Engine.Run(2.1f);
		Assert.True(L.UI.LevelFailedPanel.activeSelf);
		Assert.Single(ConsoliAds.Instance.Requests, "Interstitial 5");
	}

	// C10: blades break a prop: 20 a hit, smoke at 2/3 health, fire at 2/5, the break on the hit after 0
	[Fact]
	public void Props()
	{
		Host.Start(1);
		var p = Box("Barrel", 0, -3);
		p.tag = "ObjectHit";
		var h = p.AddComponent<HitObjectDamage>();
		h.useFX = h.isIncrementDestroyedObjects = true;
		var e = new GameObject[5];
		for (int i = 0; i < 5; i++)
			(e[i] = new GameObject("E" + i)).SetActive(i > 3);
		e[1].AddComponent<ParticleSystem>();
		h.PS_Smoke = e[0];
		h.PS_Fire = e[1];
		h.PS_Explosion = e[2];
		h.enableObjects = new[] { e[3] };
		h.enableAfter = new[] { EA.ThisObjectDestroyed };
		h.disableObjects = new[] { e[4] };
		h.disableAfter = new[] { DA.NumberOfObjectsDestroyed };
		h.numberOfObjects2 = new[] { 1 };
		var s = "";
		for (int i = 0; i < 6; i++)
		{
			Object.Instantiate(L.BladePrefab).GetComponent<Rigidbody>().velocity = Vector3.back * 20;
			Engine.Run(0.3f);
			s += h.Health + ":" + string.Concat(System.Array.ConvertAll(e, g => g.activeSelf ? 1 : 0)) + " ";
		}
		// Health starts at 100 and drops 20 a hit. Smoke shows at 60, at or below 2/3, and fire at
		// 40, which is 2/5. The sixth hit, after health reached 0, breaks the prop. That fires the
		// explosion, enables E3 and disables E4, since one destroyed object meets its count.
		Assert.Equal("80:00001 60:10001 40:11001 20:11001 0:11001 0:11110 ", s);
		Assert.True(L.GM.ObjectsDestroyedCount == 1 && !p.GetComponent<Collider>().enabled);
		Engine.Run(1.4f);
		// The broken prop is destroyed within 1.4 s, and its smoke and fire are switched off.
		Assert.False(p || e[0].activeSelf || e[1].activeSelf);
	}
}
