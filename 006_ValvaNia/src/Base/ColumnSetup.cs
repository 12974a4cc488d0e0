/*
 * Attaches a right-click menu to a BlockStyler tree. The constructor registers both handlers, the
 * menu handler builds a menu with one Column Setting item labelled from BaseRes, and the selection
 * handler maps the chosen item ID back to MenuID.
 */
using GalnoZo;

using DormeTia;

using System;

namespace ValvaNia.Base
{
    public class ColumnSetup
    {
        private NXOpen.BlockStyler.Tree columnTree;

        public ColumnSetup(NXOpen.BlockStyler.Tree tree)
        {
            columnTree = tree;
            columnTree.SetOnMenuHandler(OnMenuCallback);
            columnTree.SetOnMenuSelectionHandler(OnMenuSelectionCallback);
        }

        // 處理選單建立
        public void OnMenuCallback(NXOpen.BlockStyler.Tree tree, NXOpen.BlockStyler.Node node, int columnID)
        {
            // A fresh menu is built on every right-click, whatever node or column was clicked.
            NXOpen.BlockStyler.TreeListMenu menuRoot = tree.CreateMenu();

            // 欄位設定
            menuRoot.AddMenuItem(Convert.ToInt32(MenuID.ColumnSetting), BaseRes.ColumnSetting);

            tree.SetMenu(menuRoot);
        }

        // 處理選單選擇
        public void OnMenuSelectionCallback(NXOpen.BlockStyler.Tree tree, NXOpen.BlockStyler.Node node, int menuItemID)
        {
            MenuID id = (MenuID)menuItemID;

            switch (id)
            {

            }
        }
    }
}
