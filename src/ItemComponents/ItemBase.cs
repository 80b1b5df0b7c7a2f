/*
 * Base for pickups that InteractionController looks at and interacts with. Interacting calls
 * PickUp, which records the owner, runs the subclass OnPickup hook and then clears the actor's
 * look target.
 */
using Game.PlayerComponents;
using UnityEngine;

namespace Game.ItemComponents
{
    public class ItemBase : MonoBehaviour, ILookHandler, IInteractionHandler
    {
        public Actor Owner { get; set; }
        
        public void PickUp(Actor actor)
        {
            Owner = actor;
            OnPickup(actor);
            // Cleared after OnPickup so the controller stops pointing at an item that the hook may
            // have destroyed.
            actor.Interaction.ClearLookHandler();
        }
        
        public virtual void OnPickup(Actor actor) { }

        /// <summary>
        /// InteractionController compares this to tell whether the ray still hits the same item.
        /// </summary>
        public Object InstancedObject => gameObject;
        
        public virtual void OnLookStart(Actor actor, float deltaTime)
        {
            Debug.Log("Gapimy się na: " + gameObject.name, gameObject);
        }

        public virtual void OnLook(Actor actor, float deltaTime)
        {
        }

        public virtual void OnLookEnd(Actor actor, float deltaTime)
        {
            // Unity's bool check is false once the object is destroyed, so the log never touches a
            // destroyed object.
            if (!gameObject)
            {
                return;
            }
            
            Debug.Log("Już nie gapimy się na: " + gameObject.name, gameObject);
        }

        public virtual void OnInteract(Actor actor, float deltaTime)
        {
            Debug.Log("Interakcja z przedmiotem: " + gameObject.name, gameObject);
            
            PickUp(actor);
        }
    }
}
