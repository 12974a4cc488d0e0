/*
 * Wraps NX tabular note calls for one table. It sets default cell preferences, creates the table
 * at a point, and adds, removes, merges and addresses rows, columns and cells by index.
 * CreateTable records the new table's tag, yet the other methods take the table tag as an
 * argument.
 */
using ValvaNia.Utils;
using NXOpen;
using NXOpen.UF;
using NXOpen.Utilities;
using System.IO;

namespace ValvaNia.MouldDesign
{
    internal sealed class SheetTable
    {
        private readonly UFSession ufs = UFSession.GetUFSession();

        public Tag TableTag { get; private set; }

        /// <summary>
        /// Sets the default cell preferences: small character spacing, the given text height, left
        /// or centred text, fit within the cell and then fit to range, and zero skipping.
        /// </summary>
        public void SetCellPrefs(float textHeight, bool isMiddle)
        {
            ufs.Tabnot.AskDefaultCellPrefs(out var cellPrefs);
            cellPrefs.char_space_factor = 0.01;
            cellPrefs.text_height = textHeight;
            cellPrefs.fit_methods[0] = UFTabnot.FitMethod.FitWithinCell;
            cellPrefs.fit_methods[1] = UFTabnot.FitMethod.FitToRange;
            cellPrefs.horiz_just = isMiddle ?UFTabnot.Just.Center:UFTabnot.Just.Left;
            cellPrefs.zero_display = UFTabnot.ZeroDisplay.Zeroskip;
            ufs.Tabnot.SetDefaultCellPrefs(ref cellPrefs);
        }

        public Tag CreateTable(double[] point)
        {
            // The table is anchored by its bottom-left corner at the given point and may overflow
            // in both directions.
            var tableOptions = new UFTabnot.SectionPrefs
            {
                overflow_direction = UFTabnot.OverflowDirection.Both,
                attach_point = UFTabnot.AttachPoint.BottomLeft
            };

            ufs.Tabnot.Create(ref tableOptions, point, out Tag tableTag);
            TableTag = tableTag;

            return TableTag;
        }

        public void MergeCells(Tag tableTag, int row1, int column1, int row2, int column2)
        {
            // Both corners are looked up as cells by row and column index.
            var startCell = this.GetCell(tableTag, row1, column1);
            var endCell = this.GetCell(tableTag, row2, column2);
            this.ufs.Tabnot.MergeCells(startCell, endCell);
        }

        public void SetCellText(Tag tableTag, int row, int column, string text)
        {
            Tag cellTag = this.GetCell(tableTag, row, column);
            // A missing cell is skipped, and null text is written as an empty string.
            if (cellTag == Tag.Null)
            {
                return;
            }

            this.ufs.Tabnot.SetCellText(cellTag, text ?? string.Empty);
        }

        /// <summary>
        /// Resolves the row and column tags by index, then the cell where they cross.
        /// </summary>
        public Tag GetCell(Tag tableTag, int row, int column)
        {
            this.ufs.Tabnot.AskNthRow(tableTag, row, out Tag tagRow);
            this.ufs.Tabnot.AskNthColumn(tableTag, column, out Tag tagColumn);

            this.ufs.Tabnot.AskCellAtRowCol(tagRow, tagColumn, out Tag cellTag);

            return cellTag;
        }

        public void SetRow(Tag tableTag, int rowCount)
        {
            // Default row height is 7.
            SetRow(tableTag, rowCount, 7);
        }

        public void SetRow(Tag tableTag, int rowCount, double height)
        {
            this.ufs.Tabnot.AskNmRows(tableTag, out int nRows);
            // Rows are appended at indices nRows up to rowCount - 1. Surplus rows are removed by
            // deleting index rowCount repeatedly, since each removal shifts later rows up; going
            // from 5 rows to 3 removes row 3 twice.
            if (rowCount > nRows)
            {
                for (int i = nRows; i < rowCount; i++)
                {
                    this.AddRow(tableTag, i, height);
                }
            }
            else if (rowCount < nRows)
            {
                for (int i = rowCount; i < nRows; i++)
                {
                    this.RemoveRow(tableTag, rowCount);
                }
            }
        }

        public void AddRow(Tag tableTag, int index, double height)
        {
            this.ufs.Tabnot.CreateRow(height, out Tag row);
            this.ufs.Tabnot.AddRow(tableTag, row, index);
        }

        public void AddColumn(Tag tableTag)
        {
            // New columns are 30 wide and are inserted at index 0, before the existing columns.
            this.ufs.Tabnot.CreateColumn(30, out Tag column);
            this.ufs.Tabnot.AddColumn(tableTag, column, 0);
        }

        public void RemoveRow(Tag tableTag, int rowIndex)
        {
            ufs.Tabnot.AskNthRow(tableTag, rowIndex, out Tag row);
            ufs.Tabnot.RemoveRow(row);
        }

        public void RemoveColumn(Tag tableTag, int columnIndex)
        {
            ufs.Tabnot.AskNthColumn(tableTag, columnIndex, out Tag column);
            ufs.Tabnot.RemoveColumn(column);
        }
    }
}
