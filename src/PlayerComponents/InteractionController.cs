/*
 * Finds what the player is looking at and lets them use it. Each frame Look casts a 5-unit ray
 * from hitScanPoint, keeps CurrentLookHandler on the ILookHandler it hits, and fires start, stay
 * and end callbacks as the target changes. Interact then calls OnInteract when the Interact action
 * is pressed.
 */
using UnityEngine;
using UnityEngine.InputSystem;

namespace Game.PlayerComponents
{
    public class InteractionController : MonoBehaviour
    {
        public delegate void InteractionDelegate(Actor actor, float deltaTime);

        public Actor Actor;

        public ILookHandler CurrentLookHandler { get; private set; }
        
        private RaycastHit[] _hits = new RaycastHit[10];
        [SerializeField] private Transform hitScanPoint;

        private void Update()
        {
            // Look runs first so that Interact acts on this frame's target.
            Look();

            Interact();
        }

        private void Interact()
        {
            if (CurrentLookHandler == null) 
                return;

            if (Actor.InputActions.Player.Interact.WasPressedThisFrame())
            {
                // Look handlers that are not also interaction handlers are ignored.
                if (CurrentLookHandler is IInteractionHandler interactable)
                {
                    interactable.OnInteract(Actor, Time.deltaTime);
                }
            }
        }

        public void ClearLookHandler()
        {
            CurrentLookHandler = null;
        }

        private void Look()
        {
            var deltaTime = Time.deltaTime;

            Ray ray = new Ray(hitScanPoint.position, hitScanPoint.forward);
            // Only the nearest hit counts, so a collider without a handler in front of an item
            // hides the item.
            if (!Physics.Raycast(ray, out var hit, 5.0f)) // sprawdzamy czy nic NIE trafilismy
            {
                CurrentLookHandler?.OnLookEnd(Actor, deltaTime);
                CurrentLookHandler = null;
                return;
            }

            if (!hit.collider.TryGetComponent<ILookHandler>(out var newLookHandler)) // sprawdzamy czy nie ma handlera na tym co trafilismy
            {
                CurrentLookHandler?.OnLookEnd(Actor, deltaTime);
                CurrentLookHandler = null;
                return;
            }

            // Compares target objects: with no current handler this ends nothing, and a new object
            // ends the old handler before the new one starts.
            if (CurrentLookHandler?.InstancedObject != newLookHandler.InstancedObject) // czy nie gapimy sie juz na cos innego
            {
                CurrentLookHandler?.OnLookEnd(Actor, deltaTime);
            }

            // When the object is the same as last frame, only OnLook fires and the handler is
            // kept.
            if (CurrentLookHandler?.InstancedObject == newLookHandler.InstancedObject) // dalej gapimy się na to samo?
            {
                CurrentLookHandler?.OnLook(Actor, deltaTime);
                return;
            }

            CurrentLookHandler = newLookHandler; // wybieramy nowego handlera
            CurrentLookHandler?.OnLookStart(Actor, deltaTime);
        }
    }
}
