namespace Game.PlayerComponents
{
    /// <summary>
    /// A look target that reacts to the interact key.
    /// </summary>
    public interface IInteractionHandler
    {
        void OnInteract(Actor actor, float deltaTime);
    }
}
