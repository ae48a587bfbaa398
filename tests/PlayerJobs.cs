using UnityEngine;
using UnityEngine.UI;
using Xunit;
using static UnityEngine.Engine;
using static Xunit.Assert;
using L = LevelScene;

public class PlayerJobs
{
    static PlayerScript H => L.Hero;
    static bool S(string s) => H.GetComponent<Animator>().GetCurrentAnimatorStateInfo(0).IsName(s);
    static bool Free => S("Free Movement") && L.Motor.receiveLeftStickInput;
    static EnemyAI E(float x, float z) => Object.Instantiate(L.Enemy, new Vector3(x, 0, z), Quaternion.identity);
    static float Hp(Component c) => c.GetComponent<HealthManager>().health;

    // Moves a body; physics steps
    static void M(Component c, float x, float z)
    {
        c.transform.position = new Vector3(x, 0, z); Run(.05f);
    }

    static GameObject O(string tag, float x, float y, float z, bool t = false, string n = null)
    {
        var g = new GameObject(n ?? tag) { tag = tag };
        g.transform.position = new Vector3(x, y, z);
        g.AddComponent<BoxCollider>().isTrigger = t;
        return g;
    }

    // D1: weapon modes, gun, UI off
    [Fact] public void WeaponModes()
    {
        Host.Start(1); Step();
        H.SelectNextWeapon();
        True(H.MeleeButton3.activeSelf && !H.Attack_Button.activeSelf);
        H.SelectNextWeapon();
        True(!H.MeleeWeaponMesh.activeSelf && H.Attack_Button.activeSelf);
        H.Equip_Unequip_Gun();
        True(H.GunMesh.activeSelf && !H.SpecialAttack_Button.activeSelf);
        H.Equip_Unequip_Gun();
        True(!H.GunMesh.activeSelf && H.SpecialAttack_Button.activeSelf);
        H.DisableUI(false);
        False(H.CrouchButton.activeSelf);
    }

    // D2: gun aims at the nearest live enemy, hits enemy and NPC
    [Fact] public void Gun()
    {
        Host.Start(1);
        var n = E(5, 5);
        var c = O("NPC", -5, 1.2f, 0);
        c.AddComponent<HealthManager>();
        c.AddComponent<NPCScript>().bloodParticle = L.BloodPrefab; Step();
        H.Firing(); Run(.05f);
        True(S("Firing") && H.currentFireTarget == n.gameObject);
        n.GetHit(1000); Run(.05f);
        True(H.currentFireTarget == L.Enemy.gameObject && !H.enemiesInSight.Contains(n.gameObject));
        H.WeaponFire();
        H.transform.Rotate(0, -90, 0);
        H.WeaponFire();
        True(Hp(L.Enemy) == 75 && Hp(c.transform) == 75);
    }

    // D3: blade throw: prop, enemy (web, reset), end
    [Fact] public void BladeThrow()
    {
        Host.Start(1);
        var d = O("ObjectHit", 0, 1.2f, 4).AddComponent<HitObjectDamage>(); Step();
        H.Firing(); Step();
        H.ThrowBladesStart();
        False(H.isAttacking);
        H.StopFiring(); Step();
        H.ThrowBladesStart(); Step();
        H.ThrowBladesFire(); Run(.3f);
        Equal(80f, d.Health);
        M(d, 9, -9);
        H.ThrowBladesFire(); Run(.5f);
        var w = L.Enemy.GetComponentInChildren<DisableMe>().gameObject;
        True(w.activeSelf && !L.Enemy.playerDetected);
        Run(1.2f);
        True(Free);
        H.ThrowBladesStart(); Run(.5f);
        H.ThrowBladesEnd(); Run(.5f);
        H.ThrowBladesStart(); Run(1.1f);
        True(S("ThrowBlades") && !w.activeSelf);
    }

    // D4: special attack: knockout, counter 2, ends
    [Fact] public void SpecialAttack()
    {
        Host.Start(1);
        var e = L.Enemy;
        var f = E(9, 9); Step();
        H.SpecialAttack();
        e.transform.Rotate(0, 180, 0);
        M(e, 0, 1.2f);
        True(L.Zone.currentTarget == e.gameObject && L.Zone.Special_button.interactable);
        H.SpecialAttack(); Step();
        True(S("Knockout") && !e.GetComponent<Rigidbody>() && !L.Motor.receiveLeftStickInput);
        Run(5);
        True(Free && !L.Zone.currentTarget);
        M(f, 0, 2);
        H.CounterKnockOutAttack2Start(); Step();
        True(S("CounterKnockout2") && !f.GetComponent<Rigidbody>());
        Run(2);
        True(Free && !L.Zone.currentTarget);
    }

    // D5: dance: blade rounds until DanceStop
    [Fact] public void Dance()
    {
        Host.Start(1); Step();
        string Y()
        {
            var y = "";
            for (GameObject b; b = GameObject.Find("Blade(Clone)"); b.name = "b")
                y += (int)(b.transform.eulerAngles.y + .5f) + " ";
            return y;
        }
        H.Dancestart(); Run(1.05f);
        True(S("Dance"));
        Equal("5 95 185 ", Y());
        Run(1);
        Equal("275 5 95 ", Y());
        H.DanceStop(); Run(1.5f);
        Empty(Y());
        True(Free);
    }

    // D6: melee combo; the sword hurts in a hit, once per .4 s
    [Fact] public void Melee()
    {
        Host.Start(1); Step();
        H.SelectNextWeapon();
        foreach (var s in new[] { "SwordAttackA", "SwordAttackB", "SwordAttackC" })
        {
            H.Melee1Start(); Step();
            True(S(s) && H.isAttacking);
        }
        var hp = new float[4];
        for (int i = 0; i < 4; i++)
        {
            if (i == 1) H.SetMeleeHittingTrue();
            Run(i == 3 ? .4f : 0);
            M(L.Enemy, 0, 1);
            hp[i] = Hp(L.Enemy);
            M(L.Enemy, 0, 3);
        }
        Equal(new[] { 100f, 50f, 50f, 0f }, hp);
        H.SwordAttackSound();
        True(H.GetComponent<AudioSource>().isPlaying);
        Run(3.5f);
        True(Free && !H.isAttacking);
    }

    // D7: Swim ramps to exactly 1 and 0, melee waits; blocked area
    [Fact] public void WaterAndBlockedArea()
    {
        Host.Start(1);
        O("Water", 0, -.49f, 0);
        O("blockedArea", 0, 1, .8f, n: "Closed Road"); Run(.5f);
        var t = L.UI.blockedAreaText;
        var a = H.GetComponent<Animator>();
        True(H.swim_lineRenderer.activeSelf && a.GetFloat("Swim") == 1 && t.GetComponentInChildren<Text>().text == "Closed Road");
        H.Melee1Start(); Step();
        False(H.isAttacking);
        M(H, -5, -5); Run(.5f);
        True(!H.swim_lineRenderer.activeSelf && a.GetFloat("Swim") == 0 && !t.activeSelf);
        H.Melee1Start(); Step();
        True(H.isAttacking);
    }

    // D8: carry a crate, a human; drop in or out of delivery
    [Fact] public void Carry()
    {
        foreach (var z in new[] { true, false })
        {
            Host.Start(1);
            if (z)
                O("Untagged", 0, 1, -.5f, true).AddComponent<DynamicObjectsZone>();
            var r = O("Untagged", 0, .5f, 1.2f, n: "D_Crate").AddComponent<Rigidbody>(); Run(.05f);
            H.DynamicActionButton();
            True(r.transform.parent.name == "mixamorig:Hips" && r.isKinematic);
            H.Melee1Start(); Step();
            False(H.isAttacking);
            H.DynamicActionButton(); Run(.05f);
            True(!r.transform.parent && !r.isKinematic);
            M(r, 9, 9);
            var m = O("Human", 0, .5f, 1.2f);
            m.AddComponent<Rigidbody>();
            var a = m.AddComponent<Animator>();
            m.AddComponent<PlayAnimationScript>().triggerAnimation = "Carried"; Run(.05f);
            H.DynamicActionButton();
            True(a.GetBool("Carried"));
            H.DynamicActionButton(); Run(2.1f);
            Equal(z, a.GetBool("idle"));
            Equal(!z, L.UI.LevelFailedPanel.activeSelf);
        }
    }

    // D9: sight wakes, sleeps enemies; spawns, drops pedestrians
    [Fact] public void Sight()
    {
        Host.Start(1);
        var e = E(10, 0);
        var pf = new GameObject("Ped") { tag = "Pedestrian" };
        Prefab(pf);
        pf.AddComponent<BoxCollider>();
        pf.AddComponent<PedestrianBehaviour>();
        var pm = new GameObject("PedestrianManager").AddComponent<PedestrianManager>();
        pm.objectsToPool = new[] { pf };
        pm.amountToPool = 2;
        var n = O("PedestrianNode", 10, 1, 5);
        O("PedestrianNode", -10, 1, 5); Run(.05f);
        var s = H.enemiesInSight;
        foreach (var det in new[] { false, true })
        {
            True(e.enabled && s.Contains(e.gameObject));
            e.playerDetected = det;
            M(e, 40, 0);
            True(e.enabled == det && !s.Contains(e.gameObject));
            M(e, 10, 0);
        }
        var b = pm.pooledObjects[0].GetComponent<PedestrianBehaviour>();
        True(b.gameObject.activeSelf && b.ParentNode == n && pm.pooledObjects[1].activeSelf);
        M(b, 40, 0);
        True(!b.gameObject.activeSelf && !b.ParentNode);
    }

    // Rule: nearest target, none beyond 100
    [Fact] public void NearestWithin100()
    {
        Host.Start(1);
        var f = E(10, -10); Step();
        H.Firing();
        M(L.Enemy, 0, -120);
        Equal(f.gameObject, H.currentFireTarget);
        M(f, 0, 130);
        True(!H.currentFireTarget && (int)(H.transform.eulerAngles.y + .5f) == 135);
    }

    // Rule: knockout if the yaws are within 90, else counter
    [Fact] public void BehindOrFront()
    {
        foreach (var (x, z, y, ko) in new[] { (0f, 1.2f, 0f, true), (0f, 1.2f, 180f, false), (1f, .58f, 140f, true) })
        {
            Host.Start(1);
            L.Enemy.transform.rotation = Quaternion.Euler(0, y, 0);
            M(L.Enemy, x, z);
            H.SpecialAttack(); Step();
            True(S(ko ? "Knockout" : "CounterKnockout"));
        }
    }

    // Rule: blade damage 200 if unaware, else its own
    [Fact] public void BladeByAwareness()
    {
        Host.Start(1);
        var u = E(0, 5);
        L.Enemy.playerDetected = true; Step();
        H.ThrowBladesFire(); Run(.5f);
        H.ThrowBladesFire(); Run(.5f);
        True(u.isDead && Hp(u) == 0 && Hp(L.Enemy) == 50);
    }
}
