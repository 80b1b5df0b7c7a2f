/*
 * Pickup that restores the mask to full durability with no cracks or dirt, then destroys itself.
 */
using Game.PlayerComponents;
using UnityEngine;

namespace Game.ItemComponents
{
    public class ItemMask : ItemBase
    {
        public override void OnPickup(Actor actor)
        {
            actor.MaskController.ChangeMask();
            Destroy(gameObject);
        }
    }
}
