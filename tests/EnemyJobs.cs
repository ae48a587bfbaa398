/*
 * Tests for enemy, civilian and prop scripts in a hosted level. Each fact calls Host.Start(1),
 * changes the level's objects, moves time forward with Run or Step, and then checks animator
 * flags, health, clone counts and whether objects are active. The helpers build what the level
 * lacks: Copy clones the level's enemy at a chosen x, Npc puts a civilian together and Spawned
 * counts clones by name. Settings are made before the first Step, or while the object is inactive,
 * so the scripts start with them. Spawned renames each clone it counts, so every count covers only
 * clones made since the previous one.
 */
using System.Linq;
using UnityEngine;
using UnityEngine.AI;
using UnityStandardAssets.Characters.ThirdPerson;
using Xunit;
using static UnityEngine.Engine;
using static Xunit.Assert;
using A = EnemyAI;
using L = LevelScene;

public class EnemyJobs
{
	static A Enemy => L.Enemy;
	static float Hp => L.Motor.currentHealth;
	static Vector3 At(float x, float z) => new Vector3(x, 0, z);
	/// <summary>
	/// Places the clone at (x, 0, 8) with no rotation; for example, Copy(6) stands at (6, 0, 8).
	/// </summary>
	static A Copy(float x) => Object.Instantiate(Enemy, At(x, 8), Quaternion.identity);
	static bool Flag(Component c, string n) => c.GetComponent<Animator>().GetBool(n);

	static GameObject Go(string n, bool on = true)
	{
		var g = new GameObject(n);
		g.SetActive(on);
		return g;
	}

	// Counts the copies of a prefab made since the last count (each is renamed once counted)
	static int Spawned(string n)
	{
		int c = 0;
		// GameObject.Find returns one matching clone at a time. Renaming that clone to "" keeps it
		// from matching again, so the loop ends once every clone has been counted.
		for (GameObject g; (g = GameObject.Find(n + "(Clone)")) != null; c++)
			g.name = "";
		return c;
	}

	static NPCScript Npc()
	{
		var g = Go("NPC");
		g.AddComponent<Animator>();
		g.AddComponent<HealthManager>();
		var n = g.AddComponent<NPCScript>();
		n.bloodParticle = L.BloodPrefab;
		return n;
	}

	// E1: melee enemy chases, fight stance, punches every reHitTime, a landed punch hurts
	[Fact]
	public void E1_Melee()
	{
		Host.Start(1);
		Enemy.autoTargetPlayer = true;
		Run(2.5f);
		True(Flag(Enemy, "FightStance") && !Flag(Enemy, "Punch"));
		Run(3);
		True(Flag(Enemy, "Punch") && !Flag(Enemy, "HitStick"));
		Run(3);
		True(Flag(Enemy, "HitStick"));
		var f = Enemy.forearm.transform;
		// The forearm touches and leaves the target before SetHittingTrue and health stays at 100.
		// After SetHittingTrue, moving it to (0, 0, 9) and away again takes 10, leaving 90.
		f.position = Vector3.up;
		Run(0.1f);
		Equal(100f, Hp);
		Enemy.SendMessage("SetHittingTrue");
		f.position = At(0, 9);
		Run(0.1f);
		f.position = Vector3.up;
		Run(0.1f);
		Equal(90f, Hp);
		// Out of reach the punch loop stops; back in reach it starts again
		var an = Enemy.GetComponent<Animator>();
		// The hero goes to z = 30 and the punch flags are cleared, so the flags after 7 s show
		// whether the punch loop set them again. Nothing moves the hero back before the last check
		// 8 s later.
		L.Hero.transform.position = At(0, 30);
		an.SetBool("Punch", false);
		an.SetBool("HitStick", false);
		Run(7);
		True(!Flag(Enemy, "FightStance") && !Flag(Enemy, "Punch") && !Flag(Enemy, "HitStick"));
		Run(8);
		True(Flag(Enemy, "FightStance") && Flag(Enemy, "Punch"));
	}

	// E2: armed enemy in front aims, fires a burst of three, then single shots
	[Fact]
	public void E2_Armed()
	{
		Host.Start(1);
		var t = Enemy.transform;
		t.position = At(0, 10);
		var w = Enemy.gameObject.AddComponent<WeaponManagerScript>();
		w.muzzleFlash = Go("Flash", false);
		var o = w.fireRaycastOrigin = Go("Muzzle").transform;
		o.parent = t;
		o.localPosition = new Vector3(0, 1.2f, 0.5f);
		o.localRotation = Quaternion.identity;
		Enemy.GetComponent<NavMeshAgent>().stoppingDistance = 10;
		Enemy.autoTargetPlayer = true;
		Run(1.5f);
		True(Flag(Enemy, "Aim") && w.muzzleFlash.activeSelf);
		// Each hit here costs 10. At 1.5 s health has fallen from 100 to 70, which is the burst of
		// three. After each further 5 s only one more shot has landed: 60, then 50.
		Equal(70f, Hp);
		Run(5);
		Equal(60f, Hp);
		Run(5);
		Equal(50f, Hp);
	}

	// E3: hit, blood, alert, one death, parts off, hidden after 5 s; click; car
	[Fact]
	public void E3_Death()
	{
		Host.Start(1);
		var p = Copy(6);
		var q = Copy(-6);
		// Because q is marked dead, the alert on the first hit reaches only p.
		q.isDead = true;
		Enemy.partners = new[] { p.gameObject, q.gameObject };
		Enemy.alertPartnersAfter = A.AlertPartnersAfter.Killed;
		Step();
		var h = Enemy.GetComponent<HealthManager>();
		Enemy.GetHit(40);
		Equal(60f, h.health);
		Equal(1, Spawned("Blood"));
		True(p.playerDetected && !q.playerDetected);
		p.SendMessage("OnMouseDown");
		// p stands at (6, 0, 8), so its normalized position is (0.6, 0, 0.8). The check passes
		// when the player's forward is within 0.01 of that direction.
		True((L.Player.transform.forward - p.transform.position.normalized).magnitude < 0.01f);
		// Health goes 60 → -10 → 0, clamped at 0. The extra hit after death must add no second
		// blood clone and no second defeat.
		Enemy.GetHit(70);
		Enemy.GetHit(70);
		Equal(0f, h.health);
		Equal(1, Spawned("Blood"));
		Equal(1, L.GM.enemiesDefeated);
		True(Enemy.CompareTag("Untagged") && Flag(Enemy, "Dead"));
		False(Enemy.enabled || Enemy.forearm.GetComponent<HitCheck>().enabled || Enemy.GetComponent<NavMeshAgent>().enabled || Enemy.transform.Find("radarSprite").gameObject.activeSelf);
		// The body is still active at 4.9 s and gone by 5.1 s, which brackets the 5 s delay.
		Run(4.9f);
		True(Enemy.gameObject.activeSelf);
		Run(0.2f);
		False(Enemy.gameObject.activeSelf);
		// A PlayerCar-tagged box is put 1 unit above p. The 0.1 s run lets the physics step find
		// the contact, and that must kill p and raise the count to 2.
		new GameObject("Car") { tag = "PlayerCar", transform = { position = p.transform.position + Vector3.up } }.AddComponent<BoxCollider>();
		Run(0.1f);
		True(p.isDead);
		Equal(2, L.GM.enemiesDefeated);
	}

	// E4: patrol: waypoints in order, wrapping, a stop point, the route's end
	[Fact]
	public void E4_Patrol()
	{
		for (int m = 0; m < 3; m++)
		{
			Host.Start(1);
			var g = Enemy.gameObject;
			g.SetActive(false);
			var r = g.AddComponent<RunCirclesNavMesh>();
			r.nma = g.GetComponent<NavMeshAgent>();
			r.aicc = g.GetComponent<AICharacterControl>();
			r.speed = 3;
			r.repeatWaypoints = m == 0;
			r.isStop(m == 1);
			r.SetStopPoint(2);
			// The expected indices per mode are m = 0, repeating, which wraps to "01201"; m = 1,
			// with isStop set, which gives "0"; and m = 2, which ends at "012".
			r.waypoint = new[] { At(0, 8), At(6, 8), At(6, 14) }.Select(v => new GameObject("W") { transform = { position = v } }).ToArray();
			g.SetActive(true);
			var s = "";
			for (int i = 0; i < 480; i++, Step())
				if (!s.EndsWith(r.currentWaypoint + "")) s += r.currentWaypoint;
			Equal(new[] { "01201", "0", "012" }[m], s);
			// Because == binds tighter than &&, this reads: in modes 1 and 2 the script is
			// disabled, aicc keeps a target only in mode 1, and the body is kinematic only in mode
			// 2.
			True(m == 0 || !r.enabled && m == 1 == (r.aicc.target != null) && m == 2 == g.GetComponent<Rigidbody>().isKinematic);
		}
	}

	// E5: civilians: hit, one death; a protected one's fails the level
	[Fact]
	public void E5_Civilians()
	{
		Host.Start(1);
		var a = Npc();
		var b = Npc();
		var h = a.GetComponent<HealthManager>();
		var f = L.UI.LevelFailedPanel;
		a.levelFailIfKilled = false;
		Step();
		// Health goes 100 → 40. Three hits give two blood clones in all, and a dies.
		a.GetHit(60);
		Equal(40f, h.health);
		a.GetHit(60);
		a.GetHit(60);
		True(a.isDead && Flag(a, "Dead"));
		Equal(2, Spawned("Blood"));
		// a has levelFailIfKilled off, so the panel stays hidden. b keeps its default, and 2.1 s
		// after b dies the panel shows.
		Run(3);
		False(f.activeSelf);
		b.GetHit(200);
		Run(2.1f);
		True(f.activeSelf);
	}

	// E6: animated props (PlayAnimationScript, StartAnimation)
	[Fact]
	public void E6_Props()
	{
		Host.Start(1);
		var g = Go("Prop", false);
		var an = g.AddComponent<Animator>();
		g.AddComponent<AudioSource>();
		var c = Go("Arm");
		c.transform.parent = g.transform;
		var cc = c.AddComponent<BoxCollider>();
		var cr = c.AddComponent<Rigidbody>();
		var s = g.AddComponent<PlayAnimationScript>();
		s.stateName = "Sit";
		var st = g.AddComponent<StartAnimation>();
		st.StartAnimeBool = "Wave";
		st.SecondAnimBool = "Run";
		g.SetActive(true);
		Step();
		// A single Step is enough for the props to apply their start state: the Sit state, a
		// trigger arm collider, a kinematic arm body and the Wave flag.
		True(an.GetCurrentAnimatorStateInfo(0).IsName("Sit") && cc.isTrigger && cr.isKinematic && Flag(s, "Wave"));
		st.NextAnimation();
		True(!Flag(s, "Wave") && Flag(s, "Run"));
		s.Fall(true);
		s.StartCheering();
		True(Flag(s, "Fall") && Flag(s, "Cheering"));
		// With isrigid set, Fall(false) makes the arm solid and dynamic and switches the animator
		// off.
		s.isrigid = true;
		s.Fall(false);
		False(cc.isTrigger || cr.isKinematic || an.enabled);
		s.Stab_Death(1);
		// stab is still unset 0.9 s after Stab_Death(1) and set by 1.1 s.
		Run(0.9f);
		False(Flag(s, "stab"));
		Run(0.2f);
		s.Destroy();
		True(Flag(s, "stab") && Flag(s, "Destroy"));
	}

	// Rules: Enable/DisableAfter: This on each kill, NumberOfEnemies 1 on the 1st, All (of 2) on the 2nd
	[Fact]
	public void KillRules()
	{
		Host.Start(1);
		L.GM.levelEnemies = 2;
		// The loops below expect three rules. The cast to DisableAfter depends on the two enums
		// sharing numeric values.
		var r = System.Enum.GetValues<A.EnableAfter>();
		var on = r.Select(x => Go("O" + x, false)).ToArray();
		var off = r.Select(x => Go("F")).ToArray();
		Enemy.instantiateObject = Enemy.enableObject = on;
		Enemy.disableobject = off;
		Enemy.instantiateAfter = Enemy.enableAfter = r;
		Enemy.disableAfter = r.Select(x => (A.DisableAfter)x).ToArray();
		Enemy.numberOfEnemies1 = Enemy.numberOfEnemies2 = Enemy.numberOfEnemies4 = new[] { 0, 1, 0 };
		var b = Copy(6);
		Step();
		for (int k = 0; k < 2; k++)
		{
			(k == 0 ? Enemy : b).GetHit(1000);
			for (int i = 0; i < 3; i++)
			{
				// Rule 0 fires on every kill. Rule 1 fires after the 1st of levelEnemies = 2, and
				// rule 2 after the 2nd. Objects are re-armed after each check.
				bool f = i == 0 || i == k + 1;
				True(Spawned("O" + r[i]) == (f ? 1 : 0) && on[i].activeSelf == f && off[i].activeSelf != f);
				on[i].SetActive(false);
				off[i].SetActive(true);
			}
		}
	}

	// Rules: alertPartnersAfter: alerts on detection or the first hit, once
	[Fact]
	public void AlertRules()
	{
		for (int j = 0; j < 4; j++)
		{
			Host.Start(1);
			var p = Copy(6);
			var n = Npc();
			Enemy.partners = new[] { p.gameObject, n.gameObject };
			Enemy.alertPartnersAfter = (A.AlertPartnersAfter)j;
			Step();
			for (int k = 0; k < 3; k++)
			{
				p.playerDetected = false;
				n.animator.SetBool("PanicStand", true);
				if (k == 0) Enemy.AlertPartners();
				else Enemy.GetHit(10);
				// Round k = 0 is a direct AlertPartners call, k = 1 the first hit and k = 2 the
				// second. Mode 2 alerts in rounds 0 and 1, mode 1 only in round 0, mode 0 only in
				// round 1 and mode 3 never. An alerted civilian shows it by dropping PanicStand.
				bool y = k < 2 && (j == 2 || j == 1 - k);
				True(p.playerDetected == y && Flag(n, "PanicStand") != y);
			}
		}
	}
}
