namespace ValvaNia.CAM
{
    /// <summary>
    /// How far the programming of one electrode of the list has got.
    /// </summary>
    public enum ElectrodeState
    {
        NotExecuted,
        Success,
        Failed
    }
}
