namespace ValvaNia.MouldDesign
{
    /// <summary>
    /// Kind of pin hole list (order as in the hole-type enumeration of PartDrawSelectHoleDialog).
    /// The name is also the face attribute title that marks a face's role for this list.
    /// </summary>
    public enum PinHoleTypeEnum
    {
        /// <summary>顶针孔</summary>
        EjectorPinHole,
        /// <summary>镶针孔</summary>
        InsertPinHole,
        /// <summary>顶针避空孔</summary>
        EmptyEjPinHole
    }
}
