using UnityEngine;
using System.Collections;

/// <summary>
/// A civilian: takes hits like an enemy and dies once. A protected one's death fails the level.
/// </summary>
public class NPCScript : MonoBehaviour
{

    public Animator animator;
    public bool isDead = false;
    public bool canBeHit = true;
    public bool levelFailIfKilled = true;
    public GameObject bloodParticle;

    private HealthManager hm;
    private GameManager gameManager;

    // Use this for initialization
    void Start()
    {
        animator = GetComponent<Animator>();
        hm = GetComponent<HealthManager>();
        gameManager = GameObject.Find("GameManager").GetComponent<GameManager>();
    }

    public void SetCanBeHit()
    {
        canBeHit = false;
        StartCoroutine("CanBeHit");
    }

    IEnumerator CanBeHit()
    {
        yield return new WaitForSeconds(0.4f);
        canBeHit = true;
    }

    public void GetHit(int damage, bool showBlood = true)
    {
        if (hm.health > 0)
        {
            if (showBlood)
            {
                Instantiate(bloodParticle, new Vector3(transform.position.x + 0.007f, transform.position.y + 1.37f, transform.position.z - 0.13f), Quaternion.identity);
            }

            hm.health -= damage;
        }

        // The guard makes the death, and the level failure, happen once.
        if (hm.health <= 0 && !isDead)
        {
            hm.health = 0;
            isDead = true;
            animator.SetBool("Dead", true);

            if (levelFailIfKilled)
            {
                gameManager.StartCoroutine("LevelFailed", 2);
            }
        }
    }
}
