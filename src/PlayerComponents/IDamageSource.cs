namespace Game.PlayerComponents
{
    /// <summary>
    /// Anything that hurts the actor; its name is saved as the death source.
    /// </summary>
    public interface IDamageSource
    {
        string DamageSourceName { get; }
    }
}
