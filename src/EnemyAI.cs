/*
 * Controls one enemy character. Start caches components and can lock onto the player at once. Once
 * playerDetected is set, FixedUpdate uses the nav agent's remaining distance to choose between two
 * modes: a repeating punch loop when there is no WeaponManagerScript, or aiming and burst fire
 * when there is one. GetHit applies damage, alerts partner characters and retargets the player. On
 * the first death it runs the level triggers that spawn, enable or disable objects depending on
 * kill counts, then shuts down movement and collision and deactivates the object after five
 * seconds.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.UI;
using UnityStandardAssets.Characters.ThirdPerson;
using UnityEngine.SceneManagement;
using UnityEngine.AI;

public class EnemyAI : MonoBehaviour
{

    public GameManager gameManager;
    private NavMeshAgent nma;
    private Animator animator;
    public bool playerDetected = false;									//Bool to say if the player was spotted
    /// <summary>
    /// Seconds waited before each step of StartPunching, so one Punch plus HitStick cycle lasts
    /// twice this value: 6 s at the default of 3.
    /// </summary>
    public float reHitTime = 3f;
    /// <summary>
    /// When true, Start marks the player as detected and sets the AICharacterControl target, so
    /// that component and gameManager must be present.
    /// </summary>
    public bool autoTargetPlayer = false;
    public bool detectedByPublic = false;
    /// <summary>
    /// Set true for 1.5 s by SetHittingTrue, and cleared straight away by GetHit and on death.
    /// </summary>
    public bool hitting = false;
    public GameObject bloodParticle;
    /// <summary>
    /// Must carry a BoxCollider and a HitCheck, both of which are disabled on death.
    /// </summary>
    public GameObject forearm;
    public bool isDead = false;

    private HealthManager hm;
    private WeaponManagerScript wms;
    /// <summary>
    /// Guards FixedUpdate so StartPunching is started only once per approach instead of every
    /// physics step.
    /// </summary>
    private bool inFightingStance;
    public AudioClip[] getHitAudio;
    /// <summary>
    /// Cleared for 0.4 s by SetCanBeHit through the CanBeHit coroutine.
    /// </summary>
    public bool canBeHit = true;

    /// <summary>
    /// First contact fires 3 shots, one per physics step while lookingAtEnemy holds. The shot taken
    /// at 1 starts ResetBurstLimit, which restores 1 after 5 s, so later fire is one shot about
    /// every 5 s.
    /// </summary>
    int bulletsPerBurst = 3;

    /// <summary>
    /// AllEnemiesKilled is -1, so ThisEnemyKilled is 0 and NumberOfEnemies is 1.
    /// </summary>
    public enum EnableAfter {AllEnemiesKilled=-1, ThisEnemyKilled, NumberOfEnemies}
    /// <summary>
    /// Works as parallel arrays with instantiateAfter and numberOfEnemies1. Entry i of each
    /// describes one spawn, so both arrays must be at least as long as instantiateObject.
    /// </summary>
    public GameObject[] instantiateObject;
    public EnableAfter[] instantiateAfter;
    public int[] numberOfEnemies1;
    /// <summary>
    /// Parallel to enableAfter and numberOfEnemies2 in the same way as the instantiate arrays.
    /// </summary>
    public GameObject[] enableObject;
    public EnableAfter[] enableAfter;
    public int[] numberOfEnemies2;
    public bool updateArrow;

    public EnableAfter updateAfter;
    public int numberOfEnemies3;

    public enum DisableAfter {AllEnemiesKilledDisableAfter=-1, ThisEnemyKilledDisableAfter, NumberOfEnemiesDisableAfter}
    /// <summary>
    /// Parallel to disableAfter and numberOfEnemies4. Unlike the other two trigger lists, GetHit
    /// checks these on every call made at zero health.
    /// </summary>
    public GameObject[] disableobject;
    public DisableAfter[] disableAfter;
    public int[] numberOfEnemies4;

    /// <summary>
    /// Killed and Both alert partners on the first GetHit call, whether or not that hit kills.
    /// PlayerDetected and Both alert them through AlertPartners.
    /// </summary>
    public enum AlertPartnersAfter {Killed, PlayerDetected, Both, None}
    public GameObject[] partners;
    public AlertPartnersAfter alertPartnersAfter = AlertPartnersAfter.None;
    /// <summary>
    /// Set by GetHit so its partner alert runs once. AlertPartners neither reads nor sets it.
    /// </summary>
    public bool partnersAlerted;

    /// <summary>
    /// If not empty, Start plays this animator state with StartAnim true. A hit or a partner alert
    /// sets StartAnim back to false.
    /// </summary>
    public string startAnim= string.Empty;
    /// <summary>
    /// When false, this enemy's death skips gameManager.EnemyKilled.
    /// </summary>
    public bool incrementEnemiesKilled=true;

    private SpriteRenderer[] sprites;



    // Use this for initialization
    void Start()
    {
        nma = GetComponent<NavMeshAgent>();
        animator = GetComponent<Animator>();
        hm = GetComponent<HealthManager>();
        // The WeaponManagerScript is optional. Leaving wms null selects melee behaviour in
        // FixedUpdate.
        if (GetComponent<WeaponManagerScript>())
        {
            wms = GetComponent<WeaponManagerScript>();
        }

        if (autoTargetPlayer)
        {
            playerDetected = true;
            GetComponent<AICharacterControl>().target = gameManager.player.transform;
        }

        // Comparing against string.Empty means a default enemy skips the intro animation.
        if (startAnim != string.Empty)
        {
            animator.SetBool("StartAnim", true);
            animator.Play(startAnim);
        }


    }

    IEnumerator ResetBurstLimit()
    {
        yield return new WaitForSeconds(5f);
        bulletsPerBurst = 1;
    }

    void FixedUpdate()
    {
        // Nothing happens until playerDetected is true. Being within stoppingDistance of the
        // agent's destination counts as in reach.
        if (nma.remainingDistance <= nma.stoppingDistance && playerDetected == true)	//check for sight If it is within nma.stoppingDistance...
        {
            if (!wms)
            {
                animator.SetBool("FightStance", true);
                // The flag is cleared when the player leaves reach, so the punch loop starts once
                // per approach.
                if (!inFightingStance)
                {
                    StartCoroutine("StartPunching");
                    inFightingStance = true;
                }
            }
            else
            {
                animator.SetBool("Aim", true);

                // Uses the enemy's own height for the target point, so it turns only around the
                // vertical axis and does not tilt.
                transform.LookAt(new Vector3(gameManager.player.transform.position.x, transform.position.y, gameManager.player.transform.position.z));

                if (wms.lookingAtEnemy)
                {
                    if (bulletsPerBurst > 0)
                    {
                        // The shot taken at count 1 schedules the refill before the count drops to
                        // 0, so each single later shot arms its own 5 s reset.
                        if (bulletsPerBurst == 1)
                        {
                            StartCoroutine(ResetBurstLimit());
                        }
                        bulletsPerBurst--;
                        wms.FireButton();
                    }
                }
            }

        }
        else if (nma.remainingDistance > nma.stoppingDistance && playerDetected == true)
        {
            if (!wms)
            {
                animator.SetBool("FightStance", false);
                // Stopped by name, so the running punch loop ends.
                StopCoroutine("StartPunching");
                inFightingStance = false;
            }
            else
            {
                animator.SetBool("Aim", false);
            }
        }
    }

    /// <summary>
    /// Clears canBeHit and schedules CanBeHit to restore it after 0.4 s.
    /// </summary>
    public void SetCanBeHit()
    {
        canBeHit=false;
        StartCoroutine("CanBeHit");
    }

    IEnumerator CanBeHit()
    {
        yield return new WaitForSeconds(0.4f);
        canBeHit=true;
    }

    /// <summary>
    /// Called when a blade's web lands: with false the enemy forgets the player and stops chasing.
    /// </summary>
    public void Reset(bool detected)
    {
        playerDetected = detected;
        // The target is changed only when an AICharacterControl exists; the detection flag is set
        // either way.
        if (GetComponent<AICharacterControl>())
        {
            GetComponent<AICharacterControl>().target = detected ? gameManager.player.transform : null;
        }
    }

    /// <summary>
    /// Each cycle waits reHitTime, fires Punch, waits again, fires HitStick, then starts itself
    /// again by name. isDead is checked only at the start of each cycle, and
    /// StopCoroutine("StartPunching") ends the chain.
    /// </summary>
    IEnumerator StartPunching()
    {
        if (!isDead)
        {
            yield return new WaitForSeconds(reHitTime);
            animator.SetTrigger("Punch");
            yield return new WaitForSeconds(reHitTime);
            animator.SetTrigger("HitStick");
            StartCoroutine("StartPunching");
        }
    }

    IEnumerator StartGettingHit()
    {
        yield return new WaitForSeconds(4f);
        animator.SetTrigger("GetHit");

        if (GetComponent<HealthManager>().health > 0)
        {
            GetComponent<HealthManager>().health -= 50;
        }

        if (GetComponent<HealthManager>().health <= 0)
        {
            animator.SetBool("Dead", true);
        }

        StartCoroutine(StartGettingHit());
    }

    /// <summary>
    /// Each call starts its own SetHittingFalse, so overlapping calls let the earliest timer clear
    /// the flag.
    /// </summary>
    public void SetHittingTrue()
    {
        hitting = true;
        StartCoroutine(SetHittingFalse());
    }

    IEnumerator SetHittingFalse()
    {
        yield return new WaitForSeconds(1.5f);
        hitting = false;
    }

    /// <summary>
    /// Runs only for the PlayerDetected and Both settings. NPCScript partners that are alive get
    /// StartAnim and PanicStand cleared. Living EnemyAI partners get the object tagged Player as
    /// their target and are marked as detected.
    /// </summary>
    public void AlertPartners()
    {
        if(alertPartnersAfter==AlertPartnersAfter.Both||alertPartnersAfter==AlertPartnersAfter.PlayerDetected)
        {
            for (int i = 0; i < partners.Length; i++)
            {
                if (partners[i].GetComponent<NPCScript>() != null)
                {
                    if (partners[i].GetComponent<NPCScript>().isDead == false)
                    {
                        partners[i].GetComponent<NPCScript>().animator.SetBool("StartAnim", false);
                        partners[i].GetComponent<NPCScript>().animator.SetBool("PanicStand", false);
                    }
                }
                else if (partners[i].GetComponent<EnemyAI>() != null)
                {
                    if (partners[i].GetComponent<EnemyAI>().isDead==false)
                    {
                        if(partners[i].GetComponent<AICharacterControl>())
                        partners[i].GetComponent<AICharacterControl>().target = GameObject.FindGameObjectWithTag("Player").transform;
                        partners[i].GetComponent<EnemyAI>().playerDetected = true;
                        partners[i].GetComponent<EnemyAI>().animator.SetBool("StartAnim", false);
                    }
                }
            }

        }

    }

    /// <summary>
    /// Called with damage from hits, and with 1000 and no blood from the animator event and car
    /// collisions. Every call retargets the player, even after death.
    /// </summary>
    public void GetHit(int damage, bool showBlood=true)	
    {
        animator.SetBool("StartAnim", false);
        // The partner alert here uses the same steps as AlertPartners, but partnersAlerted limits
        // it to the first hit.
        if (alertPartnersAfter==AlertPartnersAfter.Killed || alertPartnersAfter == AlertPartnersAfter.Both)
        {
            if (!partnersAlerted)
            {
                for (int i = 0; i < partners.Length; i++)
                {
                    if (partners[i].GetComponent<NPCScript>() != null)
                    {
                        if (partners[i].GetComponent<NPCScript>().isDead == false)
                        {
                            partners[i].GetComponent<NPCScript>().animator.SetBool("StartAnim", false);
                            partners[i].GetComponent<NPCScript>().animator.SetBool("PanicStand", false);
                        }
                    }
                    else if (partners[i].GetComponent<EnemyAI>() != null)
                    {
                        if (partners[i].GetComponent<EnemyAI>().isDead == false)
                        {
                            if (partners[i].GetComponent<AICharacterControl>())
                                partners[i].GetComponent<AICharacterControl>().target = gameManager.player.transform;
                            partners[i].GetComponent<EnemyAI>().playerDetected = true;
                            partners[i].GetComponent<EnemyAI>().animator.SetBool("StartAnim", false);
                        }
                    }
                }

                partnersAlerted = true;
            }
        }
       
        hitting = false;
        animator.SetTrigger("GetHit");	

        if(GetComponent<AICharacterControl>())
        GetComponent<AICharacterControl>().target = gameManager.player.transform;
        playerDetected = true;

        // Damage, blood and hurt sound happen only while health is above zero. Blood spawns at a
        // fixed offset from the enemy's position.
        if (hm.health > 0)
        {
            if (showBlood)
            {
                Instantiate(bloodParticle, new Vector3(transform.position.x + 0.007f, transform.position.y + 1.37f, transform.position.z - 0.13f), Quaternion.identity);
            }

            hm.health -= damage;
            // Random.Range with int bounds excludes the upper bound, so any clip in getHitAudio
            // can be picked.
            GetComponent<AudioSource>().PlayOneShot(getHitAudio[UnityEngine.Random.Range(0, getHitAudio.Length)]);
        }

        // This block runs on every call at zero health. The isDead guard limits the kill count and
        // the spawn and enable lists to the first death.
        if (hm.health <= 0)
        {
            StopCoroutine("StartPunching");
            hitting = false;
            // Clamps overkill to zero, so 30 health hit for 50 ends at 0 rather than -20.
            hm.health = 0;

            if (!isDead)
            {
                isDead = true;
                gameObject.tag = "Untagged";

                // EnemyKilled runs before the trigger loops, which then compare
                // gameManager.enemiesDefeated.
                if (incrementEnemiesKilled)
                {
                    gameManager.EnemyKilled();
                }

                // Example: with NumberOfEnemies and numberOfEnemies1[i] = 4, the object spawns
                // only if enemiesDefeated equals exactly 4 at this death. Spawns appear at the
                // enemy's position raised by 0.1.
                for (int i = 0; i < instantiateObject.Length; i++)
                {
                    if (instantiateAfter[i] == EnableAfter.AllEnemiesKilled)
                    {
                        if (gameManager.enemiesDefeated == gameManager.levelEnemies)
                        {
                            GameObject spawned = Instantiate(instantiateObject[i]);
                            spawned.transform.position = new Vector3(transform.position.x, transform.position.y + 0.1f, transform.position.z);
                            spawned.SetActive(true);
                        }
                    }
                    else if (instantiateAfter[i] == EnableAfter.NumberOfEnemies)
                    {
                        if (gameManager.enemiesDefeated == numberOfEnemies1[i])
                        {
                            GameObject spawned = Instantiate(instantiateObject[i]);
                            spawned.transform.position = new Vector3(transform.position.x, transform.position.y + 0.1f, transform.position.z);
                            spawned.SetActive(true);
                        }

                    }
                    else if(instantiateAfter[i]==EnableAfter.ThisEnemyKilled)
                    {
                        GameObject spawned = Instantiate(instantiateObject[i]);
                        spawned.transform.position = new Vector3(transform.position.x, transform.position.y + 0.1f, transform.position.z);
                        spawned.SetActive(true);
                    }
                }

                for (int i = 0; i < enableObject.Length; i++)
                {
                    if (enableAfter[i] == EnableAfter.AllEnemiesKilled)
                    {
                        if (gameManager.enemiesDefeated == gameManager.levelEnemies)
                        {
                            enableObject[i].SetActive(true);
                        }
                    }
                    else if (enableAfter[i] == EnableAfter.NumberOfEnemies)
                    {
                        if (gameManager.enemiesDefeated == numberOfEnemies2[i])
                        {
                            enableObject[i].SetActive(true);
                        }
                    }
                    else if (enableAfter[i] == EnableAfter.ThisEnemyKilled)
                    {
                        enableObject[i].SetActive(true);
                    }
                }
            }

            // This loop sits outside the isDead guard, so it is checked again on each later call
            // at zero health.
            for (int i = 0; i < disableobject.Length; i++)
            {
                if (disableAfter[i] == DisableAfter.AllEnemiesKilledDisableAfter)
                {
                    if (gameManager.enemiesDefeated == gameManager.levelEnemies)
                    {
                        disableobject[i].SetActive(false);
                    }
                }
                else if (disableAfter[i] == DisableAfter.NumberOfEnemiesDisableAfter)
                {
                    if (gameManager.enemiesDefeated == numberOfEnemies4[i])
                    {
                        disableobject[i].SetActive(false);
                    }
                }
                else if (disableAfter[i] == DisableAfter.ThisEnemyKilledDisableAfter)
                {
                    disableobject[i].SetActive(false);
                }
            }
            
            
            forearm.GetComponent<BoxCollider>().enabled = false;
            forearm.GetComponent<HitCheck>().enabled = false;
            animator.SetBool("Dead", true);

            if (GetComponent<RunCirclesNavMesh>())
            {
                GetComponent<RunCirclesNavMesh>().enabled = false;
            }
            if (GetComponent<AICharacterControl>())
            {
                GetComponent<AICharacterControl>().enabled = false;
            }
            if (GetComponent<NavMeshAgent>())
            {
                GetComponent<NavMeshAgent>().speed = 0;
            }
            if (GetComponent<CapsuleCollider>())
            {
                GetComponent<CapsuleCollider>().enabled = false;
            }
            // Disabling this component stops FixedUpdate, so no further punching or firing
            // happens.
            if (GetComponent<EnemyAI>())
            {
                GetComponent<EnemyAI>().enabled = false;
            }
            if (GetComponent<Rigidbody>())
            {
                GetComponent<Rigidbody>().isKinematic = true;
            }
            if (GetComponent<NavMeshAgent>())
            {
                GetComponent<NavMeshAgent>().enabled = false;
            }


            // Hides only children named radarSprite. Other sprites stay visible.
            sprites = gameObject.GetComponentsInChildren<SpriteRenderer>();
            foreach(SpriteRenderer sprite in sprites)
            {
                if (sprite.transform.name == "radarSprite")
                {
                    sprite.transform.gameObject.SetActive(false);
                }
            }                     
            // Leaves the body visible for 5 s before Disable deactivates the whole object.
            Invoke("Disable", 5f);
        } 
    }

    /// <summary>
    /// Meant for an animation event. 1000 damage with no blood empties any health pool this code
    /// sees.
    /// </summary>
    public void CallGetHitFromAnimator()
    {
        GetHit(1000,false);
    }

    public void Disable()
    {
        gameObject.SetActive(false);
    }

    /// <summary>
    /// Clicking the enemy turns the player to face it.
    /// </summary>
    void OnMouseDown()
    {
        gameManager.player.transform.LookAt(transform);
    }

    void OnCollisionEnter(Collision col)
    {
        // Any collision with an object tagged PlayerCar kills the enemy outright through GetHit.
        if (col.gameObject.CompareTag("PlayerCar"))
        {
            GetHit(1000,false);
        }
    }
}
