/*
 * Trigger zone that deals mask-or-health damage once per accumulated second while the actor stays
 * inside, sized so that a full 100-durability mask lasts howMenySecondsCanSurvive ticks.
 */
using UnityEngine;

namespace Game.PlayerComponents
{
    public class ZoneRadiation : ActionZone, IDamageSource
    {
        [SerializeField] private float howMenySecondsCanSurvive = 30;

        public string DamageSourceName => "Radiation";

        private float timer;

        protected override void OnActorStay(Actor actor, float deltaTime)
        {
            timer += deltaTime;

            if (timer >= 1.0f)
            {
                timer -= 1.0f;
                float singleTickDamage = 100.0f / howMenySecondsCanSurvive;
                actor.TakeDamage(singleTickDamage, this);
            }
        }
    }
}
