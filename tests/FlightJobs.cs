/*
 * Drives the player's flight, aim and camera components with simulated input and fixed time runs,
 * then checks their state. Each test begins with Host.Start(1) and reads the player, camera and
 * motor through LevelScene. Input goes through the cross-platform manager's SetButtonDown and
 * SetAxis, or through Input.SetButton. Engine.Run advances simulated seconds before each
 * assertion. Fly is the shared toggle: one press starts flight and the next ends it, unless
 * LandHigh or another active override refuses it.
 */
using System.IO;
using Invector;
using UnityEngine;
using UnityStandardAssets.Utility;
using Xunit;
using static UnityStandardAssets.CrossPlatformInput.CrossPlatformInputManager;

public class FlightJobs
{
	/// <summary>
	/// Presses Fly once and runs 0.05 s so an update sees the press. It returns the player's
	/// FlyBehaviour whether or not flight began, so callers must check its fly flag. Because the
	/// press toggles, two calls turn flight on and then off.
	/// </summary>
	static FlyBehaviour Fly()
	{
		SetButtonDown("Fly");
		Engine.Run(0.05f);
		return LevelScene.Player.GetComponent<FlyBehaviour>();
	}

	// F1: jetpack (not under LandHigh), push, damage, landing
	[Fact]
	public void Jetpack()
	{
		Host.Start(1);
		var p = LevelScene.Player;
		var t = p.transform;
		var rb = p.GetComponent<Rigidbody>();
		var c = LevelScene.PlayerCam.GetComponent<ThirdPersonOrbitCam>();
		var m = p.GetComponent<vThirdPersonMotor>();
		var v3 = c.GetComponent<v3rdPersonCamera>();
		var an = p.GetComponent<Animator>();
		var f = p.GetComponent<FlyBehaviour>();
		var ab = f.AfterBurners[0];
		// With LandHigh set on the animator, the press is refused and fly stays false.
		an.SetBool("LandHigh", true);
		Assert.False(Fly().fly);
		an.SetBool("LandHigh", false);
		Fly();
		// Starting flight swaps controllers: gravity goes off, the orbit camera and afterburner
		// come on, and the ground motor and its camera go off. The landing below asserts the exact
		// reverse.
		Assert.True(f.fly && !rb.useGravity && c.enabled && ab.isPlaying && !m.enabled && !v3.enabled);
		LevelScene.Stick.SetAxis("Vertical", 1);
		Engine.Run(0.1f);
		// Full forward stick for 0.1 s must give more than 20 along z, a pitch above 10 degrees
		// and a thruster pitch of exactly 3.
		Assert.True(rb.velocity.z > 20 && t.eulerAngles.x > 10 && f.ThrusterAudio.GetComponent<AudioSource>().pitch == 3);
		t.position = Vector3.up * 5;
		// FlightDamage(true) at 5 m up must make the player lose height, so y is below 4.9 within
		// 0.2 s.
		f.FlightDamage(true);
		Engine.Run(0.2f);
		Assert.True(t.position.y < 4.9f);
		Fly();
		// Landing must also level the body, with pitch back to exactly 0.
		Assert.True(!f.fly && rb.useGravity && !c.enabled && !ab.isPlaying && m.enabled && v3.enabled && t.eulerAngles.x == 0);
	}

	// F2: a wall ends flight; falls of 9 and 40 m
	[Fact]
	public void FlyHelpers()
	{
		Host.Start(1);
		var p = LevelScene.Player.transform;
		var m = p.GetComponent<vThirdPersonMotor>();
		// The wall is put on layer 14, placed 4 m ahead and made 6 tall. Flying into it must end
		// flight after the player has passed z 2.
		var w = new GameObject("Wall") { layer = 14 };
		w.transform.position = new Vector3(0, 2, 4);
		w.AddComponent<BoxCollider>().size = new Vector3(4, 6, 2);
		var f = Fly();
		LevelScene.Stick.SetAxis("Vertical", 1);
		Engine.Run(0.3f);
		Assert.True(!f.fly && p.position.z > 2);
		// Each pair is a drop height and the health expected after it. Health isn't reset between
		// the two drops, so the expected 94 includes whatever the 9 m drop took.
		foreach (var (h, hp) in new[] { (9f, 99), (40f, 94) })
		{
			p.position = Vector3.up * h;
			Engine.Run(3f);
			Assert.Equal(hp, m.currentHealth);
		}
	}

	// F3: aim, sprint veto, shoulder swap, release
	[Fact]
	public void Aim()
	{
		Host.Start(1);
		var b = LevelScene.Player.GetComponent<BasicBehaviour>();
		var a = b.GetComponent<AimBehaviour>();
		var c = b.camScript;
		c.enabled = true;
		Input.SetButton("Aim", true);
		Input.SetButton("Fire3", true);
		Engine.Run(0.1f);
		// Holding Aim together with Fire3 must make aim the current behaviour, refuse sprint and
		// put the camera offset at -0.8 on x.
		Assert.True(b.IsCurrentBehaviour(a.GetBehaviourCode()) && !b.CanSprint() && a.aimCamOffset.x == -0.8f);
		// LocalFixedUpdate is called directly once. Half a second later the pivot must be within
		// 0.05 of aimPivotOffset.
		a.LocalFixedUpdate();
		Engine.Run(0.5f);
		Assert.True(c.getCurrentPivotMagnitude(a.aimPivotOffset) < 0.05f);
		Input.SetButton("Aim", false);
		Engine.Run(0.5f);
		// Releasing Aim returns the player to behaviour code 0, allows sprint again and moves the
		// pivot more than 0.5 away from the aim offset.
		Assert.True(b.IsCurrentBehaviour(0) && b.CanSprint() && c.getCurrentPivotMagnitude(a.aimPivotOffset) > 0.5f);
	}

	// F4: orbit camera pull-in and mouse turn
	[Fact]
	public void OrbitCam()
	{
		Host.Start(1);
		var c = LevelScene.PlayerCam.transform;
		Fly();
		// Mouse Y of -1 during flight pulls the camera back past z -2.7. The thin wall placed
		// next, at z -1.5, sits between player and camera and must pull the camera in front of
		// -0.5.
		SetAxis("Mouse Y", -1);
		Engine.Run(0.5f);
		Assert.True(c.position.z < -2.7f);
		var w = new GameObject("Wall");
		w.transform.position = new Vector3(0, 2, -1.5f);
		w.AddComponent<BoxCollider>().size = new Vector3(4, 4, 0.2f);
		Engine.Run(0.5f);
		Assert.True(c.position.z > -0.5f);
		SetAxis("Mouse X", 1);
		Engine.Run(0.25f);
		// Mouse X of 1 for 0.25 s must leave the camera yaw at 100, compared to zero decimal
		// places.
		Assert.Equal(100f, c.eulerAngles.y, 0);
	}

	// F5: touch axes turn the camera
	[Fact]
	public void TouchLook()
	{
		Host.Start(1);
		var t = LevelScene.PlayerCam.GetComponent<v3rdPersonCamera>();
		SetAxis("Mouse X", 3);
		SetAxis("Mouse Y", 2);
		Engine.Run(0.03f);
		Assert.True(t.yaw == 6 && t.pitch == 16);
	}

	// F6: shake settles in 2 s; slow-mo camera follows a blade
	[Fact]
	public void FollowAndShake()
	{
		Host.Start(1);
		var s = new GameObject("Cam").AddComponent<HDK_CameraShake>();
		s.gameObject.AddComponent<Camera>();
		s.originalPosition = Vector3.up;
		// A shake of 4 must decay to about 2 after 1 s. After a further 1.1 s it must be exactly
		// 0, with the camera back on originalPosition.
		s.Shake(4);
		Engine.Run(1f);
		Assert.True(s.transform.localPosition != Vector3.up && Mathf.Abs(s.shake - 2) < 0.1f);
		Engine.Run(1.1f);
		Assert.True(s.shake == 0 && s.transform.localPosition == Vector3.up);
		var w = LevelScene.Weapon;
		// With slowmoa_active set, a thrown blade turns on the slow-motion camera. Its
		// SmoothFollow target must be past z 2, with the camera held 10 behind it on z to within
		// 0.01.
		w.slowmoa_active = true;
		w.ThrowBladeAttack();
		var c = LevelScene.GM.slowmoCamera.transform;
		Engine.Run(1f);
		var z = c.GetComponent<SmoothFollow>().target.position.z;
		Assert.True(c.gameObject.activeSelf && z > 2 && Mathf.Abs(z - 10 - c.position.z) < 0.01f);
	}

	// F7: K saves Screenshot1, then 2 in the next run
	[Fact]
	public void Screenshots()
	{
		Host.Start(1);
		// Two full reloads check that the file number advances from Screenshot1 to Screenshot2
		// across separate loads. Each file is deleted once it has been found.
		for (int i = 1; i < 3; i++)
		{
			Engine.Reset();
			Engine.Load(1);
			new GameObject("Shot").AddComponent<CaptureScreen>();
			// One step lets the new component start before K is pressed; the next step handles the
			// key and writes the file.
			Engine.Step();
			Input.PressKey(KeyCode.K);
			Engine.Step();
			var n = "Screenshot" + i + ".png";
			Assert.True(File.Exists(n));
			File.Delete(n);
		}
	}

	// F8: fog, meshes hidden, colour ping-pong and disable
	[Fact]
	public void DisplayHelpers()
	{
		Host.Start(1);
		var g = new GameObject("Fx");
		var ch = new GameObject("Child");
		ch.transform.parent = g.transform;
		var r = new[] { g.AddComponent<MeshRenderer>(), ch.AddComponent<MeshRenderer>() };
		g.AddComponent<DisableAllMeshes>();
		g.AddComponent<Camera>();
		// With FogInScene set, fog is on after the run, and DisableAllMeshes has turned off the
		// renderers on both the object and its child.
		g.AddComponent<DisableFog>().FogInScene = true;
		var u = new GameObject("Ui");
		var im = u.AddComponent<UnityEngine.UI.Image>();
		var cc = u.AddComponent<colourchange>();
		cc.disable = true;
		cc.disableDelay = 2;
		Engine.Run(1.5f);
		Assert.True(RenderSettings.fog && !r[0].enabled && !r[1].enabled);
		// The image's green channel follows Mathf.PingPong(Time.time, 1) to three places. With
		// disableDelay 2, the object is still active at 1.5 s and inactive by 2.1 s.
		Assert.Equal(Mathf.PingPong(Time.time, 1), im.color.g, 3);
		Engine.Run(0.6f);
		Assert.False(u.activeSelf);
	}

	// Rule: fall damage bands
	[Fact]
	public void FallBands()
	{
		Host.Start(1);
		var m = LevelScene.Player.GetComponent<vThirdPersonMotor>();
		// Each pair is a vertical landing velocity and the damage taken from 100. Below 12 nothing
		// is lost, from 12 one point, from 14 two and at 25 five. The edges are inclusive, so
		// -13.9 still costs 1 and -24.9 still costs 2.
		foreach (var (v, d) in new[] { (-11.9f, 0), (-12f, 1), (-13.9f, 1), (-14f, 2), (-24.9f, 2), (-25f, 5) })
		{
			// Health and height are reset on each pass, so every band is measured on its own.
			m.currentHealth = 100;
			m.transform.position = Vector3.up * 0.22f;
			m.GetComponent<Rigidbody>().velocity = Vector3.up * v;
			Engine.Run(0.1f);
			Assert.Equal(100 - d, m.currentHealth);
		}
	}

	// Rule: one override at a time
	[Fact]
	public void SingleOverride()
	{
		Host.Start(1);
		Input.SetButton("Aim", true);
		Engine.Step();
		// With Aim already active, Fly must be refused: gravity stays on, the motor stays enabled
		// and the orbit camera stays off.
		var f = Fly();
		Assert.True(!f.fly && f.GetComponent<Rigidbody>().useGravity && f.GetComponent<vThirdPersonMotor>().enabled && !f.GetComponent<BasicBehaviour>().camScript.enabled);
		Input.SetButton("Aim", false);
		Engine.Step();
		Fly();
		// Once flight is running, pressing and releasing Aim must not take over, and flight stays
		// the current behaviour.
		Input.SetButton("Aim", true);
		Engine.Step();
		Input.SetButton("Aim", false);
		Engine.Step();
		Assert.True(f.fly && f.GetComponent<BasicBehaviour>().IsCurrentBehaviour(f.GetBehaviourCode()));
	}

	// Rule: camera's vertical clamp
	[Fact]
	public void VerticalClamp()
	{
		Host.Start(1);
		var c = LevelScene.PlayerCam.GetComponent<ThirdPersonOrbitCam>();
		Fly();
		// Each triple is a Mouse Y input, a run time and the expected angleV, and angleV carries
		// over between passes. A 0.01 s run gives 400/60. A 1 s run is held at the upper limit of
		// 60, and a downward input for 1 s stops at -20.
		foreach (var (y, s, a) in new[] { (5f, 0.01f, 400f / 60), (5f, 1f, 60f), (-1f, 1f, -20f) })
		{
			SetAxis("Mouse Y", y);
			Engine.Run(s);
			Assert.Equal(a, c.angleV, 3);
		}
	}
}
