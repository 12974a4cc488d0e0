namespace ValvaNia.CAM
{
    /// <summary>
    /// The outcome of generating one operation: made and checked, skipped, or the step that failed.
    /// </summary>
    public enum OperationGenerationStateV2
    {
        Success,
        ExistingValidated,
        Skipped,
        InvalidInput,
        InitializationFailed,
        ToolFailed,
        CreateFailed,
        CopyFailed,
        ConfigureFailed,
        ToolpathFailed,
        UnexpectedFailure
    }
}
