namespace Game.PlayerComponents
{
    /// <summary>
    /// A visual effect on the mask glass, driven by a 0–1 strength.
    /// </summary>
    public interface IMaskEffect
    {
        void ApplyEffect(float value);

        void ClearEffect();
    }
}
