/*
 * Runs the player's actions that come from UI buttons and physics callbacks, working with a
 * vTopDownController (vtdc), a SpecialAttackZoneScript (saz) that supplies the current target and
 * interaction type, the weapon script and the Animator. Most timed actions follow one pattern. A
 * Start method checks that the base Animator layer is in "Free Movement" or "Free Crouch", turns
 * off left-stick input and tells vtdc to start. It then schedules its matching End method with
 * Invoke, and that method restores input. Shared flags such as isAttacking, inDynamicAction and
 * swimAnimatorValue decide which actions may start. Water collisions ramp the Animator "Swim"
 * float by coroutine, and pickups parent the target to the hips bone.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using UnityStandardAssets.Characters.ThirdPerson;
using UnityEngine.UI;
using UnityEngine.AI;
using Invector.CharacterController;

public class PlayerScript : MonoBehaviour {

	/// <summary>
	/// Overwritten in Start by the vTopDownController on this object, so a value set in the
	/// Inspector does not survive.
	/// </summary>
	public vTopDownController vtdc;
	/// <summary>
	/// Running minimum used by CheckDistance. It is reset to 100 after every scan and in
	/// StopFiring, so an enemy 100 units or more away is never chosen as the fire target.
	/// </summary>
	public float closestDistance = 100f;
	public PlayerWeaponScript player_weapon;
	public SpecialAttackZoneScript saz;
	public bool isGunEquipped,isFiring;
	public bool meleeHitting;
	public bool isAttacking;
	public GameObject Attack_Button,SpecialAttack_Button,CrouchButton,FireButton;
	public GameObject MeleeButton1,MeleeButton2,MeleeButton3,switchMelee;
	public GameObject GunMesh;
	public GameObject MeleeWeaponMesh;
	public AudioClip[] meleeAttackAudios;
	/// <summary>
	/// CheckDistance removes entries whose EnemyAI reports isDead, so the list shrinks as enemies
	/// die while firing.
	/// </summary>
	public List<GameObject> enemiesInSight;
	public GameObject currentFireTarget;
	/// <summary>
	/// Cycled by SelectNextWeapon and read by Equip_Unequip_Gun, which uses it to bring back the
	/// right melee controls when the gun is put away.
	/// </summary>
	public WeaponState weaponState;
	private AudioSource audioSource;
	private Animator animator;
	/// <summary>
	/// True while carrying a picked object. It blocks Melee1Start and makes DynamicActionButton
	/// drop instead of pick.
	/// </summary>
	public bool inDynamicAction;
	public GameObject swim_lineRenderer;
	public GameManager gm;
	[HideInInspector]
	public bool dontdrop;
	UIController uicontroller;
	/// <summary>
	/// Set when a "Human" is picked up, so the drop branch can call the same script later.
	/// </summary>
	PlayAnimationScript targetAnimation;
	/// <summary>
	/// Copy of the Animator "Swim" float kept by the swim coroutines. Melee1Start runs only while
	/// it is exactly 0.
	/// </summary>
	float swimAnimatorValue;

	public enum WeaponState{
		None,
		Melee,

	}
	/// <summary>
	/// Finds UIController and GameManager by object name, so objects with exactly those names must
	/// exist in the scene when this runs.
	/// </summary>
	void Start () {

		vtdc = GetComponent<vTopDownController> ();
		audioSource = GetComponent<AudioSource> ();
		animator = GetComponent<Animator> ();

		uicontroller= GameObject.Find("UIController").GetComponent<UIController>();
		gm = GameObject.Find("GameManager").GetComponent<GameManager>();

	}

	/// <summary>
	/// Flips canfly on this object's FlyBehaviour: false becomes true and true becomes false.
	/// </summary>
	public void Fly(){
		//check if its flying
		if (!GetComponent<FlyBehaviour>().canfly) {
			//Its not so lets fly
			GetComponent<FlyBehaviour>().canfly = true;
		}else if (GetComponent<FlyBehaviour>().canfly) {
			//Its already flying
			GetComponent<FlyBehaviour>().canfly = false;
			
		}

	}

	/// <summary>
	/// While the player's health is 0 or less and saz holds a target with health above 0, that
	/// target is crossfaded to "Alert" on every physics step. While isFiring is set, the fire
	/// target is chosen again on every step.
	/// </summary>
	void FixedUpdate () {
		if (saz.currentTarget && vtdc.currentHealth <= 0f && saz.currentTarget.GetComponent<HealthManager> ().health > 0) {
			saz.currentTarget.GetComponent<Animator> ().CrossFade ("Alert", 0.07f);
		}
		if (isFiring) {
			CheckDistance ();
		}

	}

	/// <summary>
	/// dis goes straight to SetActive, so true shows the attack and crouch buttons and false hides
	/// them.
	/// </summary>
	public void DisableUI(bool dis){
		Attack_Button.SetActive (dis);
		CrouchButton.SetActive (dis);
	}

	/// <summary>
	/// weaponState++ moves to the next enum value, and Melee, the last value, wraps back to None,
	/// so the cycle runs None, Melee, None.
	/// </summary>
	public void SelectNextWeapon(){
		if(weaponState == WeaponState.Melee){
			weaponState = WeaponState.None;
		}else{
			weaponState ++;
		}

		// Each branch sets all eight buttons and meshes, so nothing is left visible from the
		// previous state.
		if(weaponState == WeaponState.None){
			Attack_Button.SetActive (true);
			CrouchButton.SetActive (true);
			MeleeButton1.SetActive (false);
			MeleeButton2.SetActive (false);
			MeleeButton3.SetActive (false);
			MeleeWeaponMesh.SetActive (false);
			FireButton.SetActive (false);
			GunMesh.SetActive (false);
		}else if(weaponState == WeaponState.Melee){
			Attack_Button.SetActive (false);
			CrouchButton.SetActive (true);
			MeleeButton1.SetActive (true);
			MeleeButton2.SetActive (true);
			MeleeButton3.SetActive (true);
			MeleeWeaponMesh.SetActive (true);
			FireButton.SetActive (false);
			GunMesh.SetActive (false);


		}
	}
	/// <summary>
	/// Equipping hides every melee control, shows the fire button and gun, and clears vtdc.crouch.
	/// Unequipping rebuilds the melee controls from weaponState, so the weapon chosen before the
	/// gun comes back.
	/// </summary>
	public void Equip_Unequip_Gun()
	{

		if (!isGunEquipped) 
		{
			isGunEquipped = true;
			SpecialAttack_Button.SetActive (false);
			Attack_Button.SetActive (false);
			switchMelee.SetActive (false);
			MeleeButton1.SetActive (false);
			MeleeButton2.SetActive (false);
			MeleeButton3.SetActive (false);
			MeleeWeaponMesh.SetActive (false);
			FireButton.SetActive (true);
			CrouchButton.SetActive (false);
			GunMesh.SetActive (true);

			vtdc.crouch = false;
		}
		else if (isGunEquipped) 
		{
			isGunEquipped = false;
			SpecialAttack_Button.SetActive (true);
			Attack_Button.SetActive (weaponState == WeaponState.None);
			CrouchButton.SetActive (true);
			switchMelee.SetActive (true);
			MeleeButton1.SetActive (weaponState == WeaponState.Melee);
			MeleeButton2.SetActive (weaponState == WeaponState.Melee);
			MeleeButton3.SetActive (weaponState == WeaponState.Melee);
			MeleeWeaponMesh.SetActive (weaponState == WeaponState.Melee);
			FireButton.SetActive (false);
			GunMesh.SetActive (false);
		}
	}
	/// <summary>
	/// Picks the nearest living enemy as currentFireTarget. For example, living enemies at 12 and 7
	/// units set the minimum to 12 and then 7, so the enemy at 7 is chosen. With none alive the
	/// target stays null and the player does not turn.
	/// </summary>
	public void CheckDistance(){
		currentFireTarget = null;
		// Looping over a ToArray copy lets dead enemies be removed from the list inside the loop
		// without breaking the enumeration.
		foreach (GameObject enemy in enemiesInSight.ToArray()) {
			if (!enemy.GetComponent<EnemyAI> ().isDead) {
				float distance= Vector3.Distance (enemy.transform.position, transform.position);
				if (distance < closestDistance) {
					closestDistance = distance;
					currentFireTarget = enemy;
				}
			} else {
				enemiesInSight.RemoveAt (enemiesInSight.IndexOf (enemy));
			}
		}
		if (currentFireTarget) {
			// Using the player's own y keeps the turn on the horizontal plane, so the player never
			// tilts toward a higher or lower enemy.
			transform.LookAt (new Vector3 (currentFireTarget.transform.position.x, transform.position.y, currentFireTarget.transform.position.z));

		}
		closestDistance = 100f;
	}

	public void Firing(){
		// FixedUpdate keeps choosing a new target while this flag is set, until StopFiring clears
		// it.
		isFiring = true;
		vtdc.SetFiringStart ();
	}
	public void StopFiring(){
		isFiring = false;
		// Clearing the minimum and the target as well lets a later Firing start with a fresh
		// nearest-enemy search.
		closestDistance = 100f;
		currentFireTarget = null;
		vtdc.SetFiringStop ();
	}
	public void WeaponFire(){
		player_weapon.Fire ();
	}

	public void ThrowBladesFire(){
		// Choosing a target first turns the player toward the nearest enemy before the weapon
		// throws.
		CheckDistance();
		player_weapon.ThrowBladeAttack ();
	}
	public void ThrowBladesStart(){
		if (!isAttacking) {
			if(animator.GetCurrentAnimatorStateInfo(0).IsName("Free Movement") || animator.GetCurrentAnimatorStateInfo(0).IsName("Free Crouch")){
				isAttacking = true;
				vtdc.receiveLeftStickInput = false;
				vtdc.ThrowBladesAnimationStart();
				// ThrowBladesEnd runs after 2 seconds to clear isAttacking and give input back.
				Invoke ("ThrowBladesEnd", 2f);
			}
		}
	}
	public void ThrowBladesEnd(){
		// Cancelling its own pending Invoke means an early call is not followed by a second one
		// from the timer, which could end a later attack.
		CancelInvoke ("ThrowBladesEnd");
		isAttacking = false;
		vtdc.ThrowBladesAnimationEnd();
		vtdc.receiveLeftStickInput = true;
	}
	public void SpecialAttack(){
		if(vtdc.currentHealth > 0){
			if (saz.currentTarget) {			
				// Turning to the target first means the yaw comparison below uses the player's new
				// heading.
				gameObject.transform.LookAt (saz.currentTarget.transform);
				// Yaw angles are compared by their wrapped difference in degrees. With the hero at
				// 100 and the target at 150, or at 344 and 10, they are within 90, so the hero is
				// behind the target and a knockout runs; otherwise the counter move runs.
				if (Mathf.Abs (Mathf.DeltaAngle (transform.localEulerAngles.y, saz.currentTarget.transform.localEulerAngles.y)) <= 90){
					KnockOutAttackStart ();
				} else {
					CounterKnockOutAttack ();
				}
			}
		}
	}

	/// <summary>
	/// Both characters turn to face each other. The player then steps forward by the flat distance
	/// between them (y ignored) minus 0.6. For example, local positions (0,0,0) and (3,0,4) give a
	/// distance of 5, so the player moves 4.4 and stops 0.6 short. Both stances use the same
	/// offset. The knockout ends after 5 seconds.
	/// </summary>
	public void KnockOutAttackStart()
	{
		if (saz.currentTarget && saz.currentTarget.GetComponent<HealthManager> ().health > 0) {
			if (GetComponent<Animator> ().GetCurrentAnimatorStateInfo (0).IsName ("Free Movement") || GetComponent<Animator> ().GetCurrentAnimatorStateInfo (0).IsName ("Free Crouch")) {
				vtdc.receiveLeftStickInput = false;
				gameObject.transform.LookAt (saz.currentTarget.transform);
				saz.currentTarget.transform.LookAt (gameObject.transform);
				if (saz.currentTarget.transform.FindChild ("EnemyVision")) {
					saz.currentTarget.transform.FindChild ("EnemyVision").gameObject.SetActive (false);
				}
				// After its LookAt the target faces the player, so taking 180 from its yaw turns
				// its back to the player.
				saz.currentTarget.transform.localEulerAngles = new Vector3 (saz.currentTarget.transform.localEulerAngles.x, saz.currentTarget.transform.localEulerAngles.y - 180, saz.currentTarget.transform.localEulerAngles.z);

				if (GetComponent<Animator> ().GetCurrentAnimatorStateInfo (0).IsName ("Free Movement")) {
					transform.Translate (0, 0, Vector3.Distance (new Vector3 (gameObject.transform.localPosition.x, 0f, gameObject.transform.localPosition.z), new Vector3 (saz.currentTarget.transform.localPosition.x, 0f, saz.currentTarget.transform.localPosition.z)) - 0.6f);
				} else if (GetComponent<Animator> ().GetCurrentAnimatorStateInfo (0).IsName ("Free Crouch")) {
					transform.Translate (0, 0, Vector3.Distance (new Vector3 (gameObject.transform.localPosition.x, 0f, gameObject.transform.localPosition.z), new Vector3 (saz.currentTarget.transform.localPosition.x, 0f, saz.currentTarget.transform.localPosition.z)) - 0.6f);
				}
				// Stopping the agent and destroying the control, collider and rigidbody components
				// leaves the target unable to walk or collide. Destroy takes effect at the end of
				// the frame, so the components still exist during the rest of this call.
				saz.currentTarget.GetComponent<NavMeshAgent> ().speed = 0f;
				Destroy (saz.currentTarget.GetComponent<AICharacterControl> ());
				Destroy (saz.currentTarget.GetComponent<ThirdPersonCharacter> ());
				Destroy (saz.currentTarget.GetComponent<CapsuleCollider> ());
				Destroy (saz.currentTarget.GetComponent<Rigidbody> ());
				saz.currentTarget.GetComponent<Animator> ().applyRootMotion = false;
				saz.currentTarget.GetComponent<Animator> ().Play ("GetKnockOutAnim1");
				vtdc.SetKnockoutStart ();

				Invoke ("KnockOutAttackEnd", 5f);



			}
		}
	}
	public void KnockOutAttackEnd()
	{
		vtdc.SetKnockoutEnd();
		vtdc.receiveLeftStickInput = true;
		// Clearing the target keeps SpecialAttack from acting on the knocked-out enemy until saz
		// assigns another one.
		if (saz.currentTarget) {
			saz.currentTarget = null;
		}
	}
	public void Dancestart()
	{
		if (vtdc.currentHealth > 0) 
		{

			if (GetComponent<Animator> ().GetCurrentAnimatorStateInfo (0).IsName ("Free Movement") || GetComponent<Animator> ().GetCurrentAnimatorStateInfo (0).IsName ("Free Crouch"))
		   {
				vtdc.SetDanceStart();
				vtdc.receiveLeftStickInput = false;
				// The coroutine is started by name on player_weapon, and DanceStop ends it with
				// StopAllCoroutines, which also stops any other coroutine on that script.
				player_weapon.StartCoroutine ("ThorwBladesOnDance");
			}
		}

	}

	public void DanceStop()
	{   
		Debug.Log ("DanceStop");
		vtdc.SetDanceEnd ();
		vtdc.receiveLeftStickInput = true;
		player_weapon.StopAllCoroutines ();
	}
	public void CounterKnockOutAttack()
	{
		CounterKnockOutAttack1Start ();
	}

	/// <summary>
	/// Same setup as the knockout, but the target is turned only 30 degrees after facing the
	/// player. The approach uses the full 3D local distance and stops 0.5932034 short when standing
	/// or 0.3 short when crouched. It ends after 3 seconds.
	/// </summary>
	public void CounterKnockOutAttack1Start()
	{
		if (saz.currentTarget && saz.currentTarget.GetComponent<HealthManager> ().health > 0) {
			if (GetComponent<Animator> ().GetCurrentAnimatorStateInfo (0).IsName ("Free Movement") || GetComponent<Animator> ().GetCurrentAnimatorStateInfo (0).IsName ("Free Crouch")) {
				vtdc.receiveLeftStickInput = false;
				gameObject.transform.LookAt (saz.currentTarget.transform);
				saz.currentTarget.transform.LookAt (gameObject.transform);
				if (saz.currentTarget.transform.FindChild ("EnemyVision")) {
					saz.currentTarget.transform.FindChild ("EnemyVision").gameObject.SetActive (false);
				}
				saz.currentTarget.transform.localEulerAngles = new Vector3 (saz.currentTarget.transform.localEulerAngles.x, saz.currentTarget.transform.localEulerAngles.y - 30, saz.currentTarget.transform.localEulerAngles.z);
				if (GetComponent<Animator> ().GetCurrentAnimatorStateInfo (0).IsName ("Free Movement")) {
					transform.Translate (0, 0, Vector3.Distance (gameObject.transform.localPosition, saz.currentTarget.transform.localPosition) -0.5932034f);
				} else if (GetComponent<Animator> ().GetCurrentAnimatorStateInfo (0).IsName ("Free Crouch")) {
					transform.Translate (0, 0, Vector3.Distance (gameObject.transform.localPosition, saz.currentTarget.transform.localPosition) - 0.3f);
				}


				saz.currentTarget.GetComponent<NavMeshAgent> ().speed = 0f;
				Destroy (saz.currentTarget.GetComponent<AICharacterControl> ());
				Destroy (saz.currentTarget.GetComponent<ThirdPersonCharacter> ());
				Destroy (saz.currentTarget.GetComponent<CapsuleCollider> ());
				Destroy (saz.currentTarget.GetComponent<Rigidbody> ());
				saz.currentTarget.GetComponent<Animator> ().applyRootMotion = false;
				saz.currentTarget.GetComponent<Animator> ().CrossFade ("GetCounterKnockOutAnim1", 0.3f);
				vtdc.SetCounterKnockoutStart ();
				Invoke ("CounterKnockOutAttack1End", 3f);



			}
		}
	}
	public void CounterKnockOutAttack1End()
	{
		vtdc.SetCounterKnockoutEnd();
		vtdc.receiveLeftStickInput = true;
		if (saz.currentTarget) {
			saz.currentTarget = null;
		}
	}
	/// <summary>
	/// Here the target keeps facing the player. The approach stops 1 unit short when standing or
	/// 0.8 when crouched, and the 0-second crossfade switches the target's animation at once. It
	/// ends after 2 seconds.
	/// </summary>
	public void CounterKnockOutAttack2Start()
	{
		if (saz.currentTarget && saz.currentTarget.GetComponent<HealthManager> ().health > 0) {
			if (GetComponent<Animator> ().GetCurrentAnimatorStateInfo (0).IsName ("Free Movement") || GetComponent<Animator> ().GetCurrentAnimatorStateInfo (0).IsName ("Free Crouch")) {
				vtdc.receiveLeftStickInput = false;
				gameObject.transform.LookAt (saz.currentTarget.transform);
				saz.currentTarget.transform.LookAt (gameObject.transform);
				if (saz.currentTarget.transform.FindChild ("EnemyVision")) {
					saz.currentTarget.transform.FindChild ("EnemyVision").gameObject.SetActive (false);
				}
				if (GetComponent<Animator> ().GetCurrentAnimatorStateInfo (0).IsName ("Free Movement")) {
					transform.Translate (0, 0, Vector3.Distance (gameObject.transform.localPosition, saz.currentTarget.transform.localPosition) - 1f);

				} else if (GetComponent<Animator> ().GetCurrentAnimatorStateInfo (0).IsName ("Free Crouch")) {
					transform.Translate (0, 0, Vector3.Distance (gameObject.transform.localPosition, saz.currentTarget.transform.localPosition) - 0.8f);
				}
				saz.currentTarget.GetComponent<NavMeshAgent> ().speed = 0f;
				Destroy (saz.currentTarget.GetComponent<AICharacterControl> ());
				Destroy (saz.currentTarget.GetComponent<ThirdPersonCharacter> ());
				Destroy (saz.currentTarget.GetComponent<CapsuleCollider> ());
				Destroy (saz.currentTarget.GetComponent<Rigidbody> ());
				saz.currentTarget.GetComponent<Animator> ().applyRootMotion = false;
				saz.currentTarget.GetComponent<Animator> ().CrossFade ("GetCounterKnockOut2Anim1", 0f);
				vtdc.SetCounterKnockout2Start ();
				Invoke ("CounterKnockOutAttack2End", 2f);



			}
		}
	}
	public void CounterKnockOutAttack2End()
	{
		vtdc.SetCounterKnockout2End();
		vtdc.receiveLeftStickInput = true;
		if (saz.currentTarget) {
			saz.currentTarget = null;
		}
	}
	public void SpecialMeleeAttack(){
		if(vtdc.currentHealth > 0){
			if (!isAttacking){
				Melee1Start ();
			}
		}
	}

	/// <summary>
	/// Does nothing while the Swim value is not 0 or while carrying. From a free-movement state it
	/// starts attack 1 and schedules Melee1End at 2 s. If the base layer is already in
	/// "SwordAttackA", it starts attack 2, cancels that timer and schedules Melee2End at 3 s. In
	/// "SwordAttackB" it starts attack 3 and replaces the timer with Melee3End at 4 s.
	/// </summary>
	public void Melee1Start()
	{
		if (swimAnimatorValue == 0 && !inDynamicAction) {
			CheckDistance ();
			if(!isAttacking){
				if(animator.GetCurrentAnimatorStateInfo(0).IsName("Free Movement") || animator.GetCurrentAnimatorStateInfo(0).IsName("Free Crouch")){
					isAttacking = true;
					vtdc.receiveLeftStickInput = false;
					vtdc.SetMelee1Start();
					Invoke ("Melee1End", 2f);
				}
			}
			if (animator.GetCurrentAnimatorStateInfo (0).IsName ("SwordAttackA")) {
				isAttacking = true;
				vtdc.receiveLeftStickInput = false;
				vtdc.SetMelee2Start();
				CancelInvoke ("Melee1End");

				Invoke ("Melee2End", 3f);
			} else if (animator.GetCurrentAnimatorStateInfo (0).IsName ("SwordAttackB")) {
				isAttacking = true;
				vtdc.receiveLeftStickInput = false;
				vtdc.SetMelee3Start();
				CancelInvoke ("Melee2End");
				Invoke ("Melee3End", 4f);
			}

		}
	}
	/// <summary>
	/// Each End method cancels its own timer, so an early call is not followed by a second one.
	/// Clearing isAttacking lets the next press start the combo again.
	/// </summary>
	public void Melee1End()
	{	
		CancelInvoke ("Melee1End");
		isAttacking = false;
		vtdc.SetMelee1End();
		vtdc.receiveLeftStickInput = true;
	}
	public void Melee2End()
	{	
		CancelInvoke ("Melee2End");
		isAttacking = false;
		vtdc.SetMelee2End();
		vtdc.receiveLeftStickInput = true;
	}
	public void Melee3End()
	{	
		CancelInvoke ("Melee3End");
		isAttacking = false;
		vtdc.SetMelee3End();
		vtdc.receiveLeftStickInput = true;
	}
	public void SetMeleeHittingTrue(){
		meleeHitting = true;
	}
	public void SetMeleeHittingFalse(){
		meleeHitting = false;
	}
	public void SwordAttackSound(){
		// The Length check keeps an empty array from being indexed. The int overload of
		// Random.Range excludes its upper bound, so three clips give index 0, 1 or 2.
		if(meleeAttackAudios.Length > 0){
			GetComponent<AudioSource>().PlayOneShot(meleeAttackAudios[Random.Range(0,meleeAttackAudios.Length)]);
		}
	}
	void OnCollisionEnter(Collision col){
		if (col.gameObject.CompareTag ("blockedArea")) {
			uicontroller.blockedAreaText.SetActive (true);  
			uicontroller.blockedAreaText.transform.FindChild("Text").GetComponent<Text>().text = col.gameObject.name;
		}
		// Both swim coroutines are stopped before the ramp up starts, so two ramps never run at
		// once and fight over the value.
		if (col.gameObject.CompareTag ("Water")) {
			vtdc.crouch= false;
			swim_lineRenderer.SetActive (true);
			StopCoroutine ("SetSwimTo0");
			StopCoroutine ("SetSwimTo1");
			StartCoroutine ("SetSwimTo1");


		}




	}

	void OnCollisionExit(Collision col){
		if (col.gameObject.CompareTag ("blockedArea")) {
			uicontroller.blockedAreaText.SetActive (false);  
			uicontroller.blockedAreaText.transform.FindChild("Text").GetComponent<Text>().text = string.Empty ;

		}
		if (col.gameObject.CompareTag ("Water")) {

			vtdc.crouch= false;
			swim_lineRenderer.SetActive (false);
			StopCoroutine ("SetSwimTo0");
			StopCoroutine ("SetSwimTo1");
			// Ramps Swim back down the same way, stopping any ramp still in progress first.
			StartCoroutine ("SetSwimTo0");
		
		}

	}



	/// <summary>
	/// Starting from the Animator's current value lets an interrupted ramp carry on instead of
	/// jumping. Each wait lasts at least one frame, so from 0 it takes ten steps of 0.1. Float
	/// steps can pass 1, and the clamp then sets exactly 1. isWalkOnly is cleared only if the loop
	/// runs at least once.
	/// </summary>
	IEnumerator SetSwimTo1(){
		swimAnimatorValue = animator.GetFloat ("Swim");
		while (swimAnimatorValue < 1f) {
			yield return new WaitForSeconds (0.01f);
			swimAnimatorValue += 0.1f;
			animator.SetFloat ("Swim", swimAnimatorValue);
			vtdc.isWalkOnly = false;
		}
		if (swimAnimatorValue > 1f) {
			swimAnimatorValue = 1f;
			animator.SetFloat ("Swim", swimAnimatorValue);

		}


	}
	/// <summary>
	/// Mirrors SetSwimTo1 going down. The clamp makes the value end at exactly 0, which
	/// Melee1Start's equality test needs.
	/// </summary>
	IEnumerator SetSwimTo0(){
		swimAnimatorValue = animator.GetFloat ("Swim");
		while (swimAnimatorValue > 0f) {
			yield return new WaitForSeconds (0.01f);
			swimAnimatorValue -= 0.1f;
			animator.SetFloat ("Swim", swimAnimatorValue);
		}
		if (swimAnimatorValue < 0f) {
			swimAnimatorValue = 0f;
			animator.SetFloat ("Swim", swimAnimatorValue);

		}
				
	}

	/// <summary>
	/// Acts only when saz reports allowPick: without a load it picks up, with one it drops.
	/// Dropping needs saz to still report allowPick, and other interaction types do nothing.
	/// </summary>
	public void DynamicActionButton(){
		if (!inDynamicAction) {
			if (saz.interactionType == SpecialAttackZoneScript.InteractionType.allowPick) {
				CratePickDrop (true);
				return;
			}
		} else if(inDynamicAction && saz.interactionType == SpecialAttackZoneScript.InteractionType.allowPick){
				CratePickDrop (false);
			return;
		}
	}




	/// <summary>
	/// Pickup makes the target's rigidbody kinematic and turns off its collider so physics cannot
	/// move it. It then parents the target to the "mixamorig:Hips" child so it follows the player,
	/// at a fixed local pose that differs for "Human"-tagged objects. Drop turns physics back on,
	/// unparents it and turns the collider on last.
	/// </summary>
	void CratePickDrop(bool isPicked)
	{
		if (isPicked) {//to pick
			saz.currentTarget_Dynamic.GetComponent<Rigidbody> ().isKinematic = true;
			saz.currentTarget_Dynamic.GetComponent<Collider> ().enabled = false;
			saz.currentTarget_Dynamic.transform.parent = transform.FindChild ("mixamorig:Hips").transform;
			if(saz.currentTarget_Dynamic.GetComponent<AudioSource> ()){
				saz.currentTarget_Dynamic.GetComponent<AudioSource> ().Play ();
			}		
		
			if (saz.currentTarget_Dynamic.tag == "Human") {
				saz.currentTarget_Dynamic.transform.localPosition = new Vector3 (-0.273f, -0.022f, 0.19f);
				saz.currentTarget_Dynamic.transform.localRotation = Quaternion.Euler (-12.25232f, -75.07068f, 14.18266f);
				targetAnimation = saz.currentTarget_Dynamic.GetComponent<PlayAnimationScript> ();
				targetAnimation.CAllAnimation (true);
				targetAnimation.Fall (true);
			} 
			else 
			{
				saz.currentTarget_Dynamic.transform.localPosition = new Vector3 (-0.049f, 0.309f, 0.572f);
				saz.currentTarget_Dynamic.transform.localRotation = Quaternion.Euler (-12f, 0f, 0f);
			}

			inDynamicAction = true;
			animator.SetBool ("InDynamicAction", true);
			animator.SetFloat ("PickCrate", 1f);
			// Set while carrying and cleared on drop. SetSwimTo1 also clears it while ramping up.
			vtdc.isWalkOnly = true;
		}
		else{
			saz.currentTarget_Dynamic.GetComponent<Rigidbody> ().isKinematic = false;
			saz.currentTarget_Dynamic.transform.parent = null;
			inDynamicAction = false;
			if(saz.currentTarget_Dynamic.GetComponent<AudioSource> ()){
				saz.currentTarget_Dynamic.GetComponent<AudioSource> ().Stop();
			}
			if (saz.currentTarget_Dynamic.tag == "Human") 
			{
				// Renaming the human to "Drop" and untagging it means a later pickup takes the
				// non-human branch. The GameManager's LevelFailed coroutine is started by name
				// with argument 2.
				if (!dontdrop) {
					targetAnimation.Fall (false);
					saz.currentTarget_Dynamic.gameObject.name = "Drop";
					saz.currentTarget_Dynamic.gameObject.tag = "Untagged";
					GameObject.Find("GameManager").GetComponent<GameManager>().StartCoroutine("LevelFailed",2);
				}
				else
				{
					targetAnimation.CallIdle ();
				}
			}

			saz.currentTarget_Dynamic.GetComponent<Collider>().enabled = true;
			animator.SetBool ("InDynamicAction", false);
			animator.SetFloat ("PickCrate", 0f);
			vtdc.isWalkOnly = false;
		}
	}

}
