/*
 * Turns particle collisions on this object's particle system into bursts from a separate explosion
 * system placed at each hit point; Start caches the colliding system before collisions use it.
 */
using UnityEngine;

using System.Collections.Generic;

namespace DigitalRuby.WeatherMaker
{
    [RequireComponent(typeof(ParticleSystem))]
    public class WeatherMakerParticleCollisionScript : MonoBehaviour
    {
        private ParticleSystem collisionParticleSystem;
        /// <summary>
        /// Reused across collisions so GetCollisionEvents refills one buffer instead of allocating
        /// a new list each call.
        /// </summary>
        private readonly List<ParticleCollisionEvent> collisionEvents = new List<ParticleCollisionEvent>();

        [Tooltip("Explosion particle system")]
        public ParticleSystem ExplosionParticleSystem;

        // Use this for initialization
        void Start()
        {
            collisionParticleSystem = GetComponent<ParticleSystem>();
        }

        // Update is called once per frame
        void Update()
        {
        }

        private void OnParticleCollision(GameObject obj)
        {
            if (ExplosionParticleSystem != null)
            {
                int count = collisionParticleSystem.GetCollisionEvents(obj, collisionEvents);

                ParticleSystem.EmissionModule emission = ExplosionParticleSystem.emission;
                ParticleSystem.MinMaxCurve rate = emission.rateOverTime;
                for (int i = 0; i < count; i++)
                {
                    ParticleCollisionEvent hit = collisionEvents[i];
                    Vector3 p = hit.intersection;
                    // The explosion system is moved before each Emit so every burst appears at its
                    // own hit point.
                    ExplosionParticleSystem.transform.position = p;
                    // Burst size comes from the explosion's rate-over-time constants; the int
                    // Range excludes its max, so with +1 a rate of 2 to 5 emits 2 to 5 particles.
                    ExplosionParticleSystem.Emit(Random.Range((int)rate.constantMin, (int)rate.constantMax + 1));
                }
            }
        }
    }
}
