namespace ValvaNia.MouldDesign
{
    /// <summary>
    /// Side of the body the hanging desk (ledge) is built on. The dialog's direction list is cast
    /// straight to this enum, so the member order is the option order: +X, -X, +Y, -Y.
    /// </summary>
    public enum HangingDeskDirection
    {
        PositiveX = 0,
        NegativeX = 1,
        PositiveY = 2,
        NegativeY = 3
    }
}
