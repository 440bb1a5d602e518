/*
 * Obstacle that damages the Player through its HealthScript on contact, at most once every two
 * seconds. When its own tag is "Drum", it also shows Explosion and deactivates itself three
 * seconds later.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class ProbesDamage : MonoBehaviour {

    GameObject Player;

    public float damage = 5;

    public GameObject Explosion;

    bool isCollision;
    // Use this for initialization
    void Start () {
		
	}
	
	// Update is called once per frame
	void Update () {
		
	}
    void OnCollisionEnter(Collision collision)
    {
        if (collision.gameObject.tag == "Player" && !isCollision)
        {
            // Blocks further hits until CollisionEnable clears the flag two seconds later, so
            // repeated bumps cause at most one hit per two seconds.
            isCollision = true;
            collision.gameObject.GetComponent<HealthScript>().Damage(damage);
            if (this.gameObject.tag == "Drum")
            {
               Explosion.SetActive(true);
               StartCoroutine(HideGameObject());
            }

            StartCoroutine(CollisionEnable());
        }
    }

    IEnumerator HideGameObject() {
        yield return new WaitForSeconds(3f);
        gameObject.SetActive(false);
    }

    IEnumerator CollisionEnable() {
        yield return new WaitForSeconds(2f);
        isCollision = false;
    }


}
