/*
 * The player entity, holding health, the mask and interaction controllers, and the input actions
 * that other components read. It registers itself with GameLogic when it wakes and routes incoming
 * harm. With the mask on, damage wears the mask and smog drains its oxygen; with the mask off,
 * both cut health. Reaching zero reports the death once.
 */
using Game.ItemComponents;
using UnityEngine;

namespace Game.PlayerComponents
{
    /// <summary>
    /// A higher order value makes this run after components that use the default order in each
    /// phase.
    /// </summary>
    [DefaultExecutionOrder(123)]
    public class Actor : MonoBehaviour
    {
        /// <summary>
        /// Health starts at 20 while the mask uses a 100 scale, so harm the mask does not absorb
        /// kills far sooner.
        /// </summary>
        public float Health { get; set; } = 20;
        public MaskController MaskController;
        public InteractionController Interaction;
        
        public bool IsDead => Health <= 0;
        public InputSystem_Actions InputActions { get; set; }
        
        /// <summary>
        /// The copy's Awake reports the spawn through HandleSpawnPlayer.
        /// </summary>
        public static Actor Create() // spawner
        {
            // The prefab must sit under a Resources folder at Prefabs/Actor for Load to find it.
            var prefab = Resources.Load<Actor>("Prefabs/Actor");
            var actor = Instantiate(prefab);
            return actor;
        }

        private void Awake()
        {
            // The spawn is announced before InputActions exists, so OnSpawnPlayer listeners must
            // not read input yet.
            GameLogic.HandleSpawnPlayer(this);
            
            // Created here, before OnEnable and any Start, so OnEnable and MaskController.Start
            // find it.
            InputActions = new InputSystem_Actions();
            InputActions.Enable();

            if (this.MaskController is null)
            {
                this.MaskController = GetComponent<MaskController>();
            }
        }

        private void OnEnable()
        {
            InputActions.Enable();
        }

        private void OnDisable()
        {
            InputActions.Disable();
        }

        private void OnDestroy()
        {
            InputActions.Dispose();
        }

        public void DecreaseHealth(float amount, IDamageSource damageSource)
        {
            // Once dead, later hits do nothing, so HandlePlayerDeath runs only once.
            if (IsDead)
                return;
            
            Health -= amount;
            // Overshoot is clamped: 20 health and 25 damage leave 0 and trigger the death.
            if (Health <= 0)
            {
                Health = 0;
                GameLogic.HandlePlayerDeath(this, damageSource);
            }
        }

        public void TakeDamage(float damage, IDamageSource damageSource)
        {
            if (this.MaskController.IsMaskOn)
            {
                this.MaskController.TakeDamage(damage, damageSource);
            }
            else
            {
                DecreaseHealth(damage, damageSource);
            }
        }

        public void TakeOxygen(float damage, IDamageSource damageSource)
        {
            if (this.MaskController.IsMaskOn)
            {
                this.MaskController.TakeOxygen(damage, damageSource);
            }
            else
            {
                DecreaseHealth(damage, damageSource);
            }
        }

        public void ApplyDirt(float dirtAmount)
        {
            this.MaskController.ApplyDirt(dirtAmount);
        }
    }
}
