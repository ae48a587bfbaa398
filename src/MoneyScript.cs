/*
 * Cash pickup: when an object tagged Player enters its trigger, it adds amount to the GameManager
 * named GameManager, plays its sound, hides its renderer, disables its collider, and destroys
 * itself after 2 s.
 */
using UnityEngine;

public class MoneyScript : MonoBehaviour
{

    public float amount;
    GameManager gm;

    // Use this for initialization
    void Start()
    {
        gm = GameObject.Find("GameManager").GetComponent<GameManager>();
    }

    void OnTriggerEnter(Collider col)
    {
        if (col.gameObject.CompareTag("Player"))
        {
            gm.AddCash(amount);
            gameObject.GetComponent<AudioSource>().Play();
            gameObject.GetComponent<Renderer>().enabled = false;
            gameObject.GetComponentInParent<Collider>().enabled = false;

            Destroy(gameObject, 2f);
        }
    }
}
