/*
 * Models the breathing mask: durability taken by damage, oxygen drained by smog and refilled by
 * spending filters, and dirt, each pushed to a crack or dirt effect. Actor forwards harm here only
 * while IsMaskOn is true. A broken mask, or an empty one with no filter left, turns itself off,
 * and the same harm then falls on Actor's health.
 */
using UnityEngine;

namespace Game.PlayerComponents
{
    public class MaskController : MonoBehaviour
    {
        [SerializeField] private Actor actor;
        [SerializeField] private float oxygenDrainRatePerSeconds = 1.0f;
        [SerializeField] private MaskCrackEffect maskCrackEffect;
        [SerializeField] private MaskDirtEffect maskDirtEffect;
        [SerializeField] private Transform maskModel;

        public float Durability { get; private set; } = 100.0f;
        public bool IsMaskOn { get; private set; } = true;
        /// <summary>
        /// The mask starts with one filter but Oxygen defaults to 0, so the first smog tick spends
        /// that filter.
        /// </summary>
        public int Filters { get; private set; } = 1;
        public float Oxygen { get; private set; }
        public float Dirt { get; private set; }

        public void Start()
        {
            // InputActions comes from Actor.Awake, which runs before this Start.
            actor.InputActions.Player.Mask.performed += ctx => ToggleMask(!IsMaskOn);
        }

        /// <summary>
        /// Taking the mask off also wipes dirt; a broken mask (durability 0) stays off.
        /// </summary>
        public void ToggleMask(bool value)
        {
            IsMaskOn = value && Durability > 0.0f;
            maskModel.gameObject.SetActive(IsMaskOn);

            // This tests the request rather than the result, so a refused put-on keeps its dirt:
            // with Durability 0, ToggleMask(true) leaves IsMaskOn false and skips ClearDirt.
            if (!value)
            {
                ClearDirt();
            }

            Debug.Log($"Mask is now {IsMaskOn}");
        }

        public bool ChangeFilter()
        {
            if (Filters > 0)
            {
                RemoveFilter();
                
                // Each filter refills oxygen to 60, which lasts about 36 ticks at ZoneSmog's
                // default of 100/60 per tick.
                Oxygen = 60.0f;
                Debug.Log($"Filter changed: {Filters} filters remaining");
                return true;
            }
            else
            {
                Debug.Log("Cannot change filter, none available");
            }

            return false;
        }

        public void AddFilter()
        {
            Filters++;
            Debug.Log($"Filters added: {Filters}");
        }

        public void RemoveFilter()
        {
            if (Filters > 0)
            {
                Filters--;
                Debug.Log($"Filters removed: {Filters}");
            }
            else
            {
                Debug.Log("Cannot remove filter, none available");
            }
        }

        public void ChangeMask()
        {
            // Restores durability but leaves IsMaskOn as it is, so a mask that broke off must be
            // toggled back on.
            Durability = 100.0f;
            maskCrackEffect.ClearEffect();
            ClearDirt();
            Debug.Log("Mask changed");
        }

        public void TakeDamage(float damage, IDamageSource damageSource)
        {
            Durability -= damage;
            
            // Breaking clamps durability to 0 and forces the mask off; at ZoneRadiation's default
            // of 100/30 per tick, a full mask lasts about 30 ticks.
            if (Durability <= 0.0f)
            {
                Durability = 0.0f;
                ToggleMask(false);
                Debug.Log("Maska rozwalona i nie można już jej nosić");
            }
            
            // Cracks grow as durability falls: 70 durability gives 0.3, which MaskCrackEffect with
            // its default cap of 8 turns into round(2.4) = 2 cracks.
            maskCrackEffect.ApplyEffect(1.0f - (Durability / 100.0f));
        }

        public void TakeOxygen(float damage, IDamageSource damageSource)
        {
            Oxygen -= damage;
            
            Debug.Log($"damage = {damage} Oxygen = {Oxygen}");
            
            // Empty oxygen first tries a fresh filter, and only when none is left does the mask
            // switch off and clear its dirt.
            if (Oxygen <= 0)
            {
                Oxygen = 0;

                if (!ChangeFilter())
                {
                    ToggleMask(false);
                    Debug.Log("Nie ma już tlenu więc maska została wyłączona");
                }
            }
        }

        public void ApplyDirt(float dirtAmount)
        {
            Dirt += dirtAmount;
            // Dirt is capped at 1, the top of the effect's range.
            if (Dirt > 1.0f)
                Dirt = 1.0f;
            
            maskDirtEffect.ApplyEffect(Dirt);
        }

        public void ClearDirt()
        {
            Dirt = 0.0f;
            maskDirtEffect.ClearEffect();
        }
    }
}
