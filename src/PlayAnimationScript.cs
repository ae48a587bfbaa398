/*
 * Drives a character or prop through an Animator or a legacy Animation, preferring the Animator
 * when both exist. On each enable it plays stateName and makes child colliders triggers and child
 * rigidbodies kinematic, so the body stays under animation control. Fall can later turn that
 * physics back on. The other methods set named Animator bools such as Cheering, Fall, Smoking,
 * Destroy and stab.
 */
using UnityEngine;
using System.Collections;

public class PlayAnimationScript : MonoBehaviour {

    public Animator animator;
    public Animation animation;
    public GameObject BloodSplash;
    public string triggerAnimation;
    public string stateName;
    public bool isrigid;

    void OnEnable(){
      
        if (GetComponent<Animator>())
        {
            animator = GetComponent<Animator>();
            
        }
        else if (GetComponent<Animation>())
        {
            animation = GetComponent<Animation>();
        }
        if (animator)
        {
            animator.Play(stateName);
        }
        else if (animation)
        {
            animation.Play(stateName);
        }

        foreach (Collider col in transform.GetComponentsInChildren<Collider>())
        {
            // The root object's own collider and rigidbody are left as they are.
            if (col.gameObject != gameObject)
            {
                col.isTrigger = true;
                Debug.Log(col.gameObject.name);
            }
        }
        foreach (Rigidbody rb in transform.GetComponentsInChildren<Rigidbody>())
        {
            if (rb.gameObject != gameObject)
            {
                rb.isKinematic = true;
            }
        }

    }

	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
	   
	}

    public void StartCheering()
    {
        GetComponent<Animator>().SetBool("Cheering", true);
    }

    /// <summary>
    /// Uses the cached animator field, which OnEnable fills when an Animator is present, unlike the
    /// methods that fetch the component directly.
    /// </summary>
    public void CallIdle()
    {
        animator.SetBool("idle", true);
        animator.SetBool("Carried", false);
        return;
    }

    public void Fall(bool act)
    {
        // For rigged bodies, act false makes colliders solid, lets rigidbodies simulate and
        // disables the Animator, giving a ragdoll; act true reverses this, and here the root is
        // included too.
        if (isrigid)
        {
            foreach (Collider col in transform.GetComponentsInChildren<Collider>())
            {
                col.isTrigger = act;
            }
            foreach (Rigidbody rb in transform.GetComponentsInChildren<Rigidbody>())
            {
                rb.isKinematic = act;
            }
            animator.enabled = act;
            return;
        }
        animator.SetBool("Fall",true);
        return;
    }
    public void CAllAnimation(bool anim)
    {        
        animator.SetBool(triggerAnimation, anim);
    }

    public void Destroy()
    {
        GetComponent<Animator>().SetBool("Destroy", true);
        GetComponent<AudioSource>().Play();
    }

    public void Smoking()
    {
         GetComponent<Animator>().SetBool("Smoking", true);
    }

    public void Stab_Death(float delay)
    {
        // The coroutine is started by name, with the delay in seconds passed through as its
        // argument.
        StartCoroutine("deathcall", delay);
    }


   public  IEnumerator deathcall(float delay)
    {
        yield return new WaitForSeconds(delay);

        GetComponent<Animator>().SetBool("stab", true);
        yield break;
    
    }
}
