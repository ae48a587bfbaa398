/*
 * Gives a scene object hit points that fall by DamageAmount on each ApplyDamageObject call,
 * turning on smoke and fire effects as health drops and playing a hit sound. Once a call finds
 * health already at or below zero, it plays the explosion and destroy sound and starts
 * DestroyObject. DestroyObject reports the loss to the GameManager, switches linked objects on or
 * off, waits, then removes the object. The GameManager is looked up by name in Start.
 */
using UnityEngine;
using System.Collections;

public class HitObjectDamage : MonoBehaviour {
    /// <summary>
    /// DestroyObject skips the -1 value, acts at once on this object's destruction for 0, and for 1
    /// waits for an exact destroyed count.
    /// </summary>
    public enum DisableAfter{RequiredObjectsDestroyed = -1, ThisObjectDestroyed = 0, NumberOfObjectsDestroyed = 1};
    public enum EnableAfter{RequiredObjectsDestroyed = -1, ThisObjectDestroyed = 0, NumberOfObjectsDestroyed = 1};
    GameManager GM;

    public float Health = 100f;
    public float DamageAmount = 20f;
    private float TempHealth;

    public AudioClip Hit_SFX;
    public AudioClip Destroy_SFX;

    public bool useFX; //to show visual effects when damaged to 2/3rd and 2/5th health
    public GameObject PS_Smoke;  //PS=particle system
    public GameObject PS_Fire;
    public GameObject PS_Explosion;
    public bool isIncrementDestroyedObjects;
    public int IncrementVal = 1;


    /// <summary>
    /// enableAfter and numberOfObjects1 are read at the same index as enableObjects, so they need
    /// at least as many entries; the disable arrays below follow the same rule.
    /// </summary>
    public GameObject[] enableObjects;
    public EnableAfter[] enableAfter;
    public int[] numberOfObjects1;

    public GameObject[] disableObjects;
    public DisableAfter[] disableAfter;
    public int[] numberOfObjects2;


    // Use this for initialization
    void Start () {
        GM = GameObject.Find("GameManager").GetComponent<GameManager>();
	    TempHealth = Health;
    }
	
    public void ApplyDamageObject()
    {
        // Destruction only happens on the call after health reaches zero: with 100 health and 20
        // damage, five hits bring it to 0 and the sixth hit destroys it.
        if (Health > 0)
        {
            Health -= DamageAmount;
            // TempHealth keeps the starting health, so at 100 smoke starts at or below about 66.7
            // (reached at 60 after the second hit) and fire at or below 40 (the third hit).
            if(Health <= TempHealth/1.5f)
			{
				if(useFX)
				{
                    if(PS_Smoke != null)
                    {
                        PS_Smoke.SetActive(true);
                    }

                    if(Health <= (TempHealth/2.5f))
                    {
                        if(PS_Fire != null)
                        {
                            PS_Fire.SetActive(true);
                            PS_Fire.GetComponent<ParticleSystem>().Play();
                        }
                    }
				}            			
			}

            if (Hit_SFX)
            {
                // Each sound gets a newly added AudioSource on this object.
                AudioSource aSource = gameObject.AddComponent<AudioSource>();
                aSource.PlayOneShot(Hit_SFX);
            }
        }
        else
        {
            if (PS_Explosion != null)
            {
                PS_Explosion.SetActive(true);
            }

            if (Destroy_SFX)
            {
                AudioSource aSource = gameObject.AddComponent<AudioSource>();
                aSource.PlayOneShot(Destroy_SFX);
            }

            StartCoroutine("DestroyObject");
        }        
    }

    IEnumerator DestroyObject()
    {
        // Turning the collider off first stops further trigger hits while the coroutine waits.
        GetComponent<BoxCollider>().enabled = false;

        if (isIncrementDestroyedObjects == true)
        {
            GM.AddDestroyedObjects(IncrementVal);
        }
        for (int i = 0; i < enableObjects.Length; i++)
        {
            if (enableAfter[i] == EnableAfter.RequiredObjectsDestroyed)
                continue;
            if (enableAfter[i] == EnableAfter.NumberOfObjectsDestroyed)
            {
                // The count is read after this object's own increment, and only an exact match
                // acts, so a count that skips past the target never enables the object.
                if (GM.ObjectsDestroyedCount == numberOfObjects1[i])
                {
                    enableObjects[i].SetActive(true);
                }
            }
            else
            {
                if (enableAfter[i] == EnableAfter.ThisObjectDestroyed)
                {
                    enableObjects[i].SetActive(true);
                }
            }
        }

        for (int i = 0; i < disableObjects.Length; i++)
        {
            if (disableAfter[i] == DisableAfter.RequiredObjectsDestroyed)
                continue;
            if (disableAfter[i] == DisableAfter.NumberOfObjectsDestroyed)
            {
                if (GM.ObjectsDestroyedCount == numberOfObjects2[i])
                {
                    disableObjects[i].SetActive(false);
                }
            }
            else
            {
                if (disableAfter[i] == DisableAfter.ThisObjectDestroyed)
                {
                    disableObjects[i].SetActive(false);
                }
            }
        }

        // The added AudioSources belong to this object, so the 1.5 second wait gives the clips
        // that long to play before Destroy removes them.
        yield return new WaitForSeconds(1.5f);

        if(PS_Smoke)
        {
            PS_Smoke.SetActive(false);
        }
        if(PS_Fire)
        {
            PS_Fire.SetActive(false);
        }

        Destroy(gameObject);
    }
}
