/*
 * A thrown blade that hits an Enemy or ObjectHit trigger, damages it, can pin a web to it, runs
 * the GameManager's Slowmofalse coroutine with 3, and destroys itself; it also destroys itself on
 * the IgnoreWallClipping layer.
 */
using UnityEngine;

public class NinjaBlades : MonoBehaviour {
    public int damageAmnt;
    GameManager gm;
    public GameObject web;
	// Use this for initialization
	void Start () {
        gm = GameObject.Find("GameManager").GetComponent<GameManager>();
	}

    void OnTriggerEnter(Collider col)
    {
        if (col.gameObject.CompareTag("Enemy"))
        {
            if (!col.gameObject.GetComponent<EnemyAI>().isDead)
            {
                // An enemy that has not detected the player takes a fixed 200 instead of
                // damageAmnt.
                if (col.gameObject.GetComponent<EnemyAI>().playerDetected)
                {
                    col.gameObject.GetComponent<EnemyAI>().GetHit(damageAmnt, true);
                }
                else
                {
                    col.gameObject.GetComponent<EnemyAI>().GetHit(200, true);
                }
            }
            // The web is attached even when the enemy is already dead.
            if (web)
            {
                GameObject g = Instantiate(web);
                // Parenting to the hips bone before setting a fixed local offset keeps the web on
                // the moving body.
                g.transform.parent = col.gameObject.transform.FindChild("mixamorig:Hips");

                col.gameObject.GetComponent<EnemyAI>().Reset(false);
                g.GetComponent<DisableMe>().enabled = true;

                g.transform.localEulerAngles = new Vector3(0, 0, 0);
                g.transform.localPosition = new Vector3(0, 0.109f, 0.022f);

            }
            gm.StartCoroutine("Slowmofalse", 3);
            Destroy(gameObject);
        }
        else 
        {
            if (col.gameObject.CompareTag("ObjectHit"))
            {
                col.gameObject.GetComponent<HitObjectDamage>().ApplyDamageObject();

                if (web)
                {
                    GameObject g = Instantiate(web);
                    g.transform.parent = col.gameObject.transform;

                    g.transform.localEulerAngles = new Vector3(0, 0, 0);
                    g.transform.localPosition = new Vector3(0, 0.109f, 0.022f);
                }
                gm.StartCoroutine("Slowmofalse", 3);
                Destroy(gameObject);
            }
        }

        // This check runs for every collider, including ones that matched neither tag.
        if (col.gameObject.layer == LayerMask.NameToLayer("IgnoreWallClipping"))
        {
            Destroy(gameObject);
        }       
    }

}
