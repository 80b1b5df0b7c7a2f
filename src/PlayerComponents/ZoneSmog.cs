/*
 * Trigger zone that drains oxygen once per accumulated second while the actor stays inside, at 100
 * / howMannySecondsCanSurvive per tick, and drains health instead when the mask is off.
 */
using UnityEngine;

namespace Game.PlayerComponents
{
    public class ZoneSmog : ActionZone, IDamageSource
    {
        [SerializeField] private float howMannySecondsCanSurvive = 60;

        public string DamageSourceName => "Smog";

        private float timer;

        protected override void OnActorStay(Actor actor, float deltaTime)
        {
            timer += deltaTime;

            if (timer >= 1.0f)
            {
                timer -= 1.0f;
                float singleTickDamage = 100.0f / howMannySecondsCanSurvive;
                actor.TakeOxygen(singleTickDamage, this);
            }
        }
    }
}
