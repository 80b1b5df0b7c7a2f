/*
 * Trigger zone that adds a fixed amount of dirt to the mask each time the actor enters.
 */
using UnityEngine;

namespace Game.PlayerComponents
{
    public class ZoneTrapDirt : ActionZone
    {
        [Range(0.0f,1.0f)]
        [SerializeField] private float dirtOnEnter;

        protected override void OnActorEnter(Actor actor, float deltaTime)
        {
            actor.ApplyDirt(dirtOnEnter);
            Debug.Log("Dirt applied to player");
        }
    }
}
