namespace ValvaNia.CAM.Data
{
    /// <summary>
    /// Where a dragged tree item lands relative to the item it is dropped on.
    /// </summary>
    public enum DropPosition
    {
        Before,
        After
    }
}
