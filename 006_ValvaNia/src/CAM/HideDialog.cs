/*
 * Shows a dialog whose layout comes from an embedded resource, and opens it again for as long as
 * the static confirmation flag is true after Show returns. Each pass builds a new instance and
 * disposes it in the finally block. Any exception is written to the NX listing window and ends the
 * loop. initialize_cb looks up the button block, and dialogShown_cb clears RestoreClicked each
 * time the dialog appears.
 */
using System;
using System.Linq;
using NXOpen;
using BlockStyler = NXOpen.BlockStyler;
using NXOpen.BlockStyler;
using NXOpen.Utilities;
using System.Security.Cryptography;
using System.Windows.Forms;
using NXOpen.UF;
using ValvaNia.Base;
using System.CodeDom;
using GalnoZo.CAM;

namespace ValvaNia.CAM
{
    /// <summary>
    /// Represents the HideDialog class which inherits from DialogBase.
    /// </summary>
    public class HideDialog : DialogBase
    {
        #region Data
        private BlockStyler.Button buttonOpen;
        /// <summary>
        /// Static so the static Main loop can read it after the instance's Show returns. It is
        /// reset to false before every show, so the loop stops unless something sets it to true
        /// during that show.
        /// </summary>
        private static bool dialogConfirmed = false;
        #endregion

        #region Deriving Properties

        protected override byte[] DlxResource => PelvaLio.Properties.Resources.HideDiolog;

        protected override System.Resources.ResourceManager DlxLableResource => ElectrodeProgramRes.ResourceManager;

        public bool RestoreClicked { get; private set; } = false;

        #endregion

        #region Deriving Methods

        public override void dialogShown_cb()
        {
            // Cleared on every appearance so a value from an earlier showing of the dialog does
            // not carry over.
            RestoreClicked = false;
        }

        public override int apply_cb()
        {
            
            return 0;
        }

        #endregion

        #region Main Methods

        /// <summary>
        /// Shows the HideDialog and handles user interactions.
        /// </summary>
        public static void Main()
        {
            while (true)
            {
                HideDialog customDialog = null;
                try
                {
                    dialogConfirmed = false;
                    customDialog = new HideDialog();
                    // Show blocks until the dialog closes, and only then is the flag checked.
                    customDialog.Show();               
                    if (!dialogConfirmed) break;        
                }
                catch (Exception ex)              
                {
                    // Nested try so that a failure while writing to the listing window cannot
                    // escape Main. That second error is dropped, and the loop still ends.
                    try 
                    {
                        UFSession.GetUFSession().Ui.OpenListingWindow();
                        UFSession.GetUFSession().Ui.WriteListingWindow($"[HideDialog Error] {ex}\n");
                    }
                    catch (Exception) { }
                    break;                           
                }
                finally
                {
                    // The finally block also runs on break, so the instance is disposed whether
                    // the loop repeats, stops normally or stops on an exception.
                    if (customDialog != null)
                        customDialog.Dispose();
                    customDialog = null;
                }
            }
        }
        #endregion

        #region UI
        public override void initialize_cb()
        {
            try
            {
                // A failed lookup is ignored and leaves buttonOpen null.
                buttonOpen = (BlockStyler.Button)theDialog.TopBlock.FindBlock("buttonOpen");
            }
            catch (Exception)
            {
                // Ignore exceptions during initialization
            }
        }

        public override int update_cb(UIBlock block)
        {
            return 0;
        }
        #endregion
    }
}
