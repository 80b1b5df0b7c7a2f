using UnityEngine;

namespace Game.PlayerComponents
{
    /// <summary>
    /// Something the interaction ray can target; handlers on one object share its InstancedObject.
    /// </summary>
    public interface ILookHandler
    {
        Object InstancedObject { get; }

        void OnLookStart(Actor actor, float deltaTime);

        void OnLook(Actor actor, float deltaTime);

        void OnLookEnd(Actor actor, float deltaTime);
    }
}
