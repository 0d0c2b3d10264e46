/*
 * Two components that remove their game object: one after a fixed delay, the other once its
 * particle system has no live particles left.
 */
using UnityEngine;

public class DestroyAfterTime : MonoBehaviour
{
    public float Lifetime;

    private void Awake()
    {
        // The delay starts in Awake, so a Lifetime changed after the object wakes has no effect.
        Destroy(gameObject, Lifetime);
    }
}

public class DestroyPatricleAtLifetime : MonoBehaviour
{
    private ParticleSystem _particleSystem;

    // Use this for initialization
	void Start ()
    {
       _particleSystem = GetComponent<ParticleSystem>();
	}
	
	// Update is called once per frame
	void Update ()
    {
        if (!_particleSystem.IsAlive())
        {
            Destroy(this.gameObject);
        }
	}
}
