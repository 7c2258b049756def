namespace Zaltanix.RPG.Stats
{
    /// <summary>
    /// The layers of a stat's value, lowest first: each layer starts from the one below it and adds
    /// its own modifiers; the top layer is the current value.
    /// </summary>
    public enum EStatValueType
    {
        Base,
        Modified,
        Equipped
    }
}
