namespace ValvaNia.CAM
{
    /// <summary>
    /// Entry point of the cut-direction dialog, called by the electrode programming dialogs with
    /// the name of the selected operation.
    /// </summary>
    public class SetCutDirection
    {
        /// <summary>
        /// Opens the cut-direction dialog for the named operation.
        /// </summary>
        public static void Main(string operationName)
        {
            SetCutDirectionDialog dialog = new SetCutDirectionDialog(operationName);
            dialog.Show();
        }
    }
}
