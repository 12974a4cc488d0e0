using System.Text;
using NXOpen.BlockStyler;
using ValvaNia.Base;

namespace ValvaNia.ElectrodeInfo
{
    /// <summary>
    /// Asks which data of the selected electrodes is to be deleted: the server's data, the local
    /// files, or both. The choice is read from the two toggles when the dialog is closed with OK.
    /// </summary>
    public class FileDataDialog : DialogBase
    {
        private const string Layout =
            "<?xml version=\"1.0\" encoding=\"UTF-8\"?>\n" +
            "<BlockStyler>\n" +
            "  <Dialog BlockID=\"FileDataDialog\" Title=\"删除电极关联数据\">\n" +
            "    <Block BlockID=\"toggleDeleteServerData\" Type=\"Toggle\">\n" +
            "      <Property name=\"Label\" value=\"删除服务端数据\" />\n" +
            "      <Property name=\"Value\" value=\"true\" />\n" +
            "    </Block>\n" +
            "    <Block BlockID=\"toggleDeleteLocalData\" Type=\"Toggle\">\n" +
            "      <Property name=\"Label\" value=\"删除本地数据\" />\n" +
            "      <Property name=\"Value\" value=\"false\" />\n" +
            "    </Block>\n" +
            "  </Dialog>\n" +
            "</BlockStyler>\n";

        private Toggle toggleDeleteServerData;
        private Toggle toggleDeleteLocalData;

        /// <summary>Delete the electrodes' check points, coordinates, drawings and exports on the server.</summary>
        public bool DeleteServerData { get; private set; }

        /// <summary>Delete the electrodes' local files.</summary>
        public bool DeleteLocalData { get; private set; }

        protected override byte[] DlxResource => Encoding.UTF8.GetBytes(Layout);

        protected override System.Resources.ResourceManager DlxLableResource => null;

        public NXOpen.Selection.Response Show()
        {
            return Show(null);
        }

        public override void initialize_cb()
        {
            toggleDeleteServerData = (Toggle)theDialog.TopBlock.FindBlock("toggleDeleteServerData");
            toggleDeleteLocalData = (Toggle)theDialog.TopBlock.FindBlock("toggleDeleteLocalData");
        }

        public override void dialogShown_cb()
        {
        }

        public override int update_cb(UIBlock block)
        {
            return 0;
        }

        public override int apply_cb()
        {
            DeleteServerData = toggleDeleteServerData.GetProperties().GetLogical("Value");
            DeleteLocalData = toggleDeleteLocalData.GetProperties().GetLogical("Value");
            return 0;
        }
    }
}
