/*
 * main creates a DrawingTemplateDialog and shows it, with no check on the work part or
 * application.
 */
using ValvaNia.Utils;
using NXOpen;

namespace ValvaNia.Config
{
    public class DrawingTemplateEntrance
    {
        public static void main() 
        {
            
            DrawingTemplateDialog tagCutoolLibraryDialog = new DrawingTemplateDialog();
            tagCutoolLibraryDialog.Show();
        }
    }
}
