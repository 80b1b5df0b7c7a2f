/*
 * Pickup that gives the actor one more mask filter, then destroys itself.
 */
using Game.PlayerComponents;
using UnityEngine;

namespace Game.ItemComponents
{
    public class ItemFilter : ItemBase
    {
        public override void OnPickup(Actor actor)
        {
            actor.MaskController.AddFilter();
            Destroy(gameObject);
        }
    }
}
