/*
 * Base for trigger volumes that affect the player. It forwards Unity's trigger enter, stay and
 * exit events to virtual hooks, but only when the collider's own GameObject has an Actor, and
 * passes the current Time.deltaTime.
 */
using UnityEngine;

namespace Game.PlayerComponents
{
    public class ActionZone : MonoBehaviour
    {
        private Collider _collider;

        void Start()
        {
            _collider = GetComponent<Collider>();
        }

        private void OnTriggerEnter(Collider other)
        {
            // TryGetComponent checks only the collider's own object, not its parents.
            if (other.TryGetComponent<Actor>(out var actor))
            {
                OnActorEnter(actor, Time.deltaTime);
            }
        }

        private void OnTriggerExit(Collider other)
        {
            if (other.TryGetComponent<Actor>(out var actor))
            {
                OnActorExit(actor, Time.deltaTime);
            }
        }

        /// <summary>
        /// Called once per physics step while the actor is inside, so subclasses add up deltaTime
        /// to measure seconds.
        /// </summary>
        private void OnTriggerStay(Collider other)
        {
            if (other.TryGetComponent<Actor>(out var actor))
            {
                OnActorStay(actor, Time.deltaTime);
            }
        }

        protected virtual void OnActorEnter(Actor actor, float deltaTime)
        {
            
        }

        protected virtual void OnActorExit(Actor actor, float deltaTime)
        {
            
        }

        protected virtual void OnActorStay(Actor actor, float deltaTime)
        {
            
        }
    }
}
