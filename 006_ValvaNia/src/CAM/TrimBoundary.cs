/*
 * Builds a TrimBoundaryDialog for the given operation item and shows it, returning nothing to the
 * caller.
 */
using ValvaNia.Base;
using System.Security.Cryptography;

namespace ValvaNia.CAM
{
    public class TrimBoundary
    {
        public static void Main(OperationItemData item)
        {
            TrimBoundaryDialog theTrimBoundaryDialog = new TrimBoundaryDialog(item);
            theTrimBoundaryDialog.Show();
        }
    }
}
