/*
 * Moves a projectile along direction at speed each frame and destroys it after a timer. On trigger
 * contact the outcome depends on the other object's layer number: one layer only destroys it, one
 * receives TakeDamage and destroys it, one receives TakeDamage and halts it with particles for a
 * final second; other layers are passed through.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class CProjectile : MonoBehaviour
{

    public Vector3 direction;
    public float speed;
    public float autoDestroyTimer = 5;
    public float damage;
    private int attackLayerMask;
    public ParticleSystem particles;

    bool stop;

    public GameObject damageSender;


    private void Awake()
    {
        attackLayerMask = LayerMask.GetMask("Attackable", "Obstacle");
        // Awake runs inside Instantiate, so the timer uses the prefab's autoDestroyTimer.
        StartCoroutine(AutoDestroy(autoDestroyTimer));
    }

    // Update is called once per frame
    void Update()
    {
        if (stop)
            return;

        // direction is not normalized, so its length scales the speed.
        transform.position += direction * Time.deltaTime * speed;
    }

	void OnTriggerEnter(Collider other)
	{
		if (other.gameObject.layer == 19)
		{
            Destroy(gameObject);
        }
		else if (other.gameObject.layer == 12)
		{
            other.gameObject.SendMessage("TakeDamage", new CDamage(damage, damageSender));
            Destroy(gameObject);
        }
		else if (other.gameObject.layer == 11)
		{
			other.gameObject.SendMessage("TakeDamage", new CDamage(damage,damageSender));
            particles.Play();
            transform.LookAt(other.transform);
            stop = true;
            StartCoroutine(AutoDestroy(1f));
		}
	}

    private IEnumerator AutoDestroy(float timer)
    {
        yield return new WaitForSeconds(timer);
        Destroy(gameObject);
    }
}
