/*
 * Exercises the hero's actions in the level scene: weapons, gun targeting, blade throws, special
 * attacks, dance, melee, water, carrying and enemy sight. Each test calls the hero's action
 * methods and then steps time. Helpers spawn enemy clones from the scene's enemy, place tagged
 * boxes, and read the animator's state or HealthManager health. MoveTo runs 0.05 s after each
 * move, so triggers and physics see the new position before the next check. The static imports let
 * Run, Step, True and Equal be called unqualified.
 */
using UnityEngine;
using UnityEngine.UI;
using Xunit;
using static UnityEngine.Engine;
using static Xunit.Assert;
using L = LevelScene;

public class PlayerJobs
{
	static PlayerScript Hero => L.Hero;
	/// <summary>
	/// Reads only layer 0 of the hero's animator.
	/// </summary>
	static bool InState(string s) => Hero.GetComponent<Animator>().GetCurrentAnimatorStateInfo(0).IsName(s);
	/// <summary>
	/// The hero is back in Free Movement with left-stick input on; every action must end in this
	/// state.
	/// </summary>
	static bool Free => InState("Free Movement") && L.Motor.receiveLeftStickInput;
	/// <summary>
	/// Clones the scene's enemy at ground level. L.Enemy itself stays in the level, so targeting
	/// and sight include it as well.
	/// </summary>
	static EnemyAI EnemyAt(float x, float z) => Object.Instantiate(L.Enemy, new Vector3(x, 0, z), Quaternion.identity);
	static float Hp(Component c) => c.GetComponent<HealthManager>().health;

	// Moves a body; physics steps
	static void MoveTo(Component c, float x, float z)
	{
		c.transform.position = new Vector3(x, 0, z);
		Run(.05f);
	}

	/// <summary>
	/// Makes a tagged object with a box collider, solid unless t is set. The name defaults to the
	/// tag.
	/// </summary>
	static GameObject Box(string tag, float x, float y, float z, bool t = false, string n = null)
	{
		var g = new GameObject(n ?? tag) { tag = tag };
		g.transform.position = new Vector3(x, y, z);
		g.AddComponent<BoxCollider>().isTrigger = t;
		return g;
	}

	// D1: weapon modes, gun, UI off
	[Fact]
	public void WeaponModes()
	{
		Host.Start(1);
		Step();
		// One SelectNextWeapon shows melee button 3, and a pair of gun toggles returns to melee
		// button 1 with the sword shown. The next selection drops the sword for the attack button.
		Hero.SelectNextWeapon();
		True(Hero.MeleeButton3.activeSelf && !Hero.Attack_Button.activeSelf);
		Hero.Equip_Unequip_Gun();
		Hero.Equip_Unequip_Gun();
		True(Hero.MeleeButton1.activeSelf && Hero.MeleeWeaponMesh.activeSelf && !Hero.Attack_Button.activeSelf);
		Hero.SelectNextWeapon();
		True(!Hero.MeleeWeaponMesh.activeSelf && Hero.Attack_Button.activeSelf);
		Hero.Equip_Unequip_Gun();
		True(Hero.GunMesh.activeSelf && !Hero.SpecialAttack_Button.activeSelf);
		Hero.Equip_Unequip_Gun();
		True(!Hero.GunMesh.activeSelf && Hero.SpecialAttack_Button.activeSelf);
		Hero.DisableUI(false);
		False(Hero.CrouchButton.activeSelf);
	}

	// D2: gun aims at the nearest live enemy, hits enemy and NPC
	[Fact]
	public void Gun()
	{
		Host.Start(1);
		// Firing locks onto the clone at (5, 5). Once it is killed it leaves enemiesInSight, and
		// the target falls back to L.Enemy.
		var n = EnemyAt(5, 5);
		var c = Box("NPC", -5, 1.2f, 0);
		c.AddComponent<HealthManager>();
		c.AddComponent<NPCScript>().bloodParticle = L.BloodPrefab;
		Step();
		Hero.Firing();
		Run(.05f);
		True(InState("Firing") && Hero.currentFireTarget == n.gameObject);
		n.GetHit(1000);
		Run(.05f);
		True(Hero.currentFireTarget == L.Enemy.gameObject && !Hero.enemiesInSight.Contains(n.gameObject));
		// One shot straight ahead and one after a -90 degree turn hit L.Enemy and the NPC at x -5,
		// and each is left at 75.
		Hero.WeaponFire();
		Hero.transform.Rotate(0, -90, 0);
		Hero.WeaponFire();
		True(Hp(L.Enemy) == 75 && Hp(c.transform) == 75);
	}

	// D3: blade throw: prop, enemy (web, reset), end
	[Fact]
	public void BladeThrow()
	{
		Host.Start(1);
		var d = Box("ObjectHit", 0, 1.2f, 4).AddComponent<HitObjectDamage>();
		Step();
		Hero.Firing();
		Step();
		Hero.ThrowBladesStart();
		// Throwing blades while firing is refused, so isAttacking stays false until StopFiring.
		False(Hero.isAttacking);
		Hero.StopFiring();
		Step();
		Hero.ThrowBladesStart();
		Step();
		Hero.ThrowBladesFire();
		Run(.3f);
		// A blade leaves the prop 4 ahead at 80 Health. The prop is then moved away, so the next
		// throw reaches the enemy, whose web child must show while it stays unaware.
		Equal(80f, d.Health);
		MoveTo(d, 9, -9);
		Hero.ThrowBladesFire();
		Run(.5f);
		var w = L.Enemy.GetComponentInChildren<DisableMe>().gameObject;
		True(w.activeSelf && !L.Enemy.playerDetected);
		// The hero is free again within 1.2 s. A start, an end and another start must still be in
		// ThrowBlades after 1.1 s, with the web gone.
		Run(1.2f);
		True(Free);
		Hero.ThrowBladesStart();
		Run(.5f);
		Hero.ThrowBladesEnd();
		Run(.5f);
		Hero.ThrowBladesStart();
		Run(1.1f);
		True(InState("ThrowBlades") && !w.activeSelf);
	}

	// D4: special attack: knockout, counter 2, ends
	[Fact]
	public void SpecialAttack()
	{
		Host.Start(1);
		var e = L.Enemy;
		var f = EnemyAt(9, 9);
		Step();
		Hero.SpecialAttack();
		// L.Enemy is turned 180 degrees and placed 1.2 ahead, so the zone targets it and the
		// special button is clickable. The knockout removes its Rigidbody and takes away stick
		// input. After 5 s the hero is free and has no target.
		e.transform.Rotate(0, 180, 0);
		MoveTo(e, 0, 1.2f);
		True(L.Zone.currentTarget == e.gameObject && L.Zone.Special_button.interactable);
		Hero.SpecialAttack();
		Step();
		True(InState("Knockout") && !e.GetComponent<Rigidbody>() && !L.Motor.receiveLeftStickInput);
		Run(5);
		True(Free && !L.Zone.currentTarget);
		MoveTo(f, 0, 2);
		// The counter is started directly on the clone 2 ahead. It also strips that enemy's
		// Rigidbody and ends within 2 s.
		Hero.CounterKnockOutAttack2Start();
		Step();
		True(InState("CounterKnockout2") && !f.GetComponent<Rigidbody>());
		Run(2);
		True(Free && !L.Zone.currentTarget);
	}

	// D5: dance: blade rounds until DanceStop
	[Fact]
	public void Dance()
	{
		Host.Start(1);
		Step();
		// Lists the rounded yaw of every unseen blade clone. Each blade found is renamed, so Find
		// moves on to the next and later calls report only new blades. The loop ends when Find
		// returns none.
		string Y()
		{
			var y = "";
			for (GameObject b; b = GameObject.Find("Blade(Clone)"); b.name = "b")
				y += (int)(b.transform.eulerAngles.y + .5f) + " ";
			return y;
		}
		Hero.Dancestart();
		Run(1.05f);
		True(InState("Dance"));
		// The first round reads 5, 95 and 185; a second later the new blades read 275, 5 and 95.
		// After DanceStop no new blade appears within 1.5 s.
		Equal("5 95 185 ", Y());
		Run(1);
		Equal("275 5 95 ", Y());
		Hero.DanceStop();
		Run(1.5f);
		Empty(Y());
		True(Free);
	}

	// D6: melee combo, C whole; the sword hurts in a hit, once per .4 s
	[Fact]
	public void Melee()
	{
		Host.Start(1);
		Step();
		Hero.SelectNextWeapon();
		foreach (var s in new[] { "SwordAttackA", "SwordAttackB", "SwordAttackC" })
		{
			Hero.Melee1Start();
			Step();
			True(InState(s) && Hero.isAttacking);
		}
		// The enemy is stepped into reach at z 1 and out at z 3 on each pass. Health is 100 before
		// SetMeleeHittingTrue and 50 after the first hit. It is still 50 on an immediate retry,
		// and 0 after 0.4 s more.
		var hp = new float[4];
		for (int i = 0; i < 4; i++)
		{
			if (i == 1) Hero.SetMeleeHittingTrue();
			Run(i == 3 ? .4f : 0);
			MoveTo(L.Enemy, 0, 1);
			hp[i] = Hp(L.Enemy);
			MoveTo(L.Enemy, 0, 3);
		}
		Equal(new[] { 100f, 50f, 50f, 0f }, hp);
		Hero.SwordAttackSound();
		True(Hero.GetComponent<AudioSource>().isPlaying);
		// Combo C plays out whole: the hero is still attacking 2.5 s on and free 1 s later.
		Run(2.5f);
		True(InState("SwordAttackC") && Hero.isAttacking);
		Run(1);
		True(Free && !Hero.isAttacking);
	}

	// D7: Swim ramps to exactly 1 and 0, melee waits; blocked area
	[Fact]
	public void WaterAndBlockedArea()
	{
		Host.Start(1);
		// Water just below the feet and a blocked area named Closed Road are placed ahead. After
		// 0.5 s Swim is exactly 1, the swim line shows and the blocked text shows the area's name.
		// Melee is refused while swimming.
		Box("Water", 0, -.49f, 0);
		Box("blockedArea", 0, 1, .8f, n: "Closed Road");
		Run(.5f);
		var t = L.UI.blockedAreaText;
		var a = Hero.GetComponent<Animator>();
		True(Hero.swim_lineRenderer.activeSelf && a.GetFloat("Swim") == 1 && t.GetComponentInChildren<Text>().text == "Closed Road");
		Hero.Melee1Start();
		Step();
		False(Hero.isAttacking);
		MoveTo(Hero, -5, -5);
		Run(.5f);
		True(!Hero.swim_lineRenderer.activeSelf && a.GetFloat("Swim") == 0 && !t.activeSelf);
		Hero.Melee1Start();
		Step();
		True(Hero.isAttacking);
	}

	// D8: carry a crate, a human; drop in or out of delivery
	[Fact]
	public void Carry()
	{
		// Runs twice, with and without a DynamicObjectsZone trigger behind the hero. Inside the
		// zone the dropped human goes idle; outside it the level fails within 2.1 s.
		foreach (var z in new[] { true, false })
		{
			Host.Start(1);
			if (z)
				Box("Untagged", 0, 1, -.5f, true).AddComponent<DynamicObjectsZone>();
			var r = Box("Untagged", 0, .5f, 1.2f, n: "D_Crate").AddComponent<Rigidbody>();
			Run(.05f);
			Hero.DynamicActionButton();
			// Picking up parents the crate to the hips bone and makes it kinematic. Melee is
			// refused while carrying, and dropping unparents the crate and restores physics.
			True(r.transform.parent.name == "mixamorig:Hips" && r.isKinematic);
			Hero.Melee1Start();
			Step();
			False(Hero.isAttacking);
			Hero.DynamicActionButton();
			Run(.05f);
			True(!r.transform.parent && !r.isKinematic);
			// The crate is moved out of reach before the human is placed in the same spot, so the
			// action button picks up the human.
			MoveTo(r, 9, 9);
			var m = Box("Human", 0, .5f, 1.2f);
			m.AddComponent<Rigidbody>();
			var a = m.AddComponent<Animator>();
			m.AddComponent<PlayAnimationScript>().triggerAnimation = "Carried";
			Run(.05f);
			Hero.DynamicActionButton();
			True(a.GetBool("Carried"));
			Hero.DynamicActionButton();
			Run(2.1f);
			Equal(z, a.GetBool("idle"));
			Equal(!z, L.UI.LevelFailedPanel.activeSelf);
		}
	}

	// D9: sight wakes, sleeps enemies; spawns, drops pedestrians
	[Fact]
	public void Sight()
	{
		Host.Start(1);
		var e = EnemyAt(10, 0);
		var pf = new GameObject("Ped") { tag = "Pedestrian" };
		Prefab(pf);
		pf.AddComponent<BoxCollider>();
		pf.AddComponent<PedestrianBehaviour>();
		var pm = new GameObject("PedestrianManager").AddComponent<PedestrianManager>();
		pm.objectsToPool = new[] { pf };
		// Two pooled pedestrians and two nodes 20 apart; the first pedestrian must bind to the
		// node at x 10.
		pm.amountToPool = 2;
		var n = Box("PedestrianNode", 10, 1, 5);
		Box("PedestrianNode", -10, 1, 5);
		Run(.05f);
		var s = Hero.enemiesInSight;
		// An enemy moved out to x 40 leaves enemiesInSight, and it is disabled only when
		// playerDetected is false. Moving it back to x 10 brings it into sight and enabled again.
		foreach (var det in new[] { false, true })
		{
			True(e.enabled && s.Contains(e.gameObject));
			e.playerDetected = det;
			MoveTo(e, 40, 0);
			True(e.enabled == det && !s.Contains(e.gameObject));
			MoveTo(e, 10, 0);
		}
		var b = pm.pooledObjects[0].GetComponent<PedestrianBehaviour>();
		True(b.gameObject.activeSelf && b.ParentNode == n && pm.pooledObjects[1].activeSelf);
		// A pedestrian moved out to x 40 is deactivated and loses its node.
		MoveTo(b, 40, 0);
		True(!b.gameObject.activeSelf && !b.ParentNode);
	}

	// Rule: nearest target, none beyond 100
	[Fact]
	public void NearestWithin100()
	{
		Host.Start(1);
		var f = EnemyAt(10, -10);
		Step();
		Hero.Firing();
		// Enemies beyond 100 are ignored, so with L.Enemy 120 away the clone at (10, -10) is
		// chosen. Once the clone is 130 away there is no target, and the hero's yaw stays at 135,
		// the bearing of (10, -10).
		MoveTo(L.Enemy, 0, -120);
		Equal(f.gameObject, Hero.currentFireTarget);
		MoveTo(f, 0, 130);
		True(!Hero.currentFireTarget && (int)(Hero.transform.eulerAngles.y + .5f) == 135);
	}

	// Rule: knockout if the yaws are within 90 (across north too), else counter
	[Fact]
	public void BehindOrFront()
	{
		foreach (var (x, z, y, ko) in new[] { (0f, 1.2f, 0f, true), (0f, 1.2f, 180f, false), (1f, .58f, 140f, true), (-.33f, 1.15f, 10f, true) })
		{
			Host.Start(1);
			L.Enemy.transform.rotation = Quaternion.Euler(0, y, 0);
			MoveTo(L.Enemy, x, z);
			Hero.SpecialAttack();
			Step();
			True(InState(ko ? "Knockout" : "CounterKnockout"));
		}
	}

	// Rule: blade damage 200 if unaware, else its own
	[Fact]
	public void BladeByAwareness()
	{
		Host.Start(1);
		var u = EnemyAt(0, 5);
		// L.Enemy is alerted and the clone at (0, 5) is not. After two throws the unaware clone is
		// dead at 0, while the alerted enemy is left at 50.
		L.Enemy.playerDetected = true;
		Step();
		Hero.ThrowBladesFire();
		Run(.5f);
		Hero.ThrowBladesFire();
		Run(.5f);
		True(u.isDead && Hp(u) == 0 && Hp(L.Enemy) == 50);
	}
}
