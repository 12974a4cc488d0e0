// Stand-in for the CAD host's API (not the host): only what the add-in calls.
using System.Collections.Generic;
using NXOpen.Utilities;

namespace NXOpen.UF
{
    /// <summary>
    /// Tabular notes (drawing tables), kept in memory: a table holds rows and columns, and every
    /// row/column pair has a cell with its text and preferences. Rows, columns and cells are
    /// objects of the work part found by their tags.
    /// </summary>
    public partial class UFTabnot
    {
        public enum FitMethod { None, FitWithinCell, FitToRange, AutoSizeRow, AutoSizeColumn }

        public enum Just { Left, Center, Right }

        public enum ZeroDisplay { Zero, Zeroskip }

        public enum OverflowDirection { None, Right, Down, Both }

        public enum AttachPoint { TopLeft, TopRight, BottomLeft, BottomRight }

        public struct CellPrefs
        {
            public double char_space_factor;
            public double text_height;
            public FitMethod[] fit_methods;
            public Just horiz_just;
            public ZeroDisplay zero_display;
        }

        public struct SectionPrefs
        {
            public OverflowDirection overflow_direction;
            public AttachPoint attach_point;
        }

        private sealed class Table : NXObject
        {
            internal double[] Origin;
            internal SectionPrefs Prefs;
            internal readonly List<Row> Rows = new List<Row>();
            internal readonly List<Column> Columns = new List<Column>();
        }

        private sealed class Row : NXObject
        {
            internal double Height;
            internal Table Owner;
            internal readonly Dictionary<Column, Cell> Cells = new Dictionary<Column, Cell>();
        }

        private sealed class Column : NXObject
        {
            internal double Width;
            internal Table Owner;
        }

        private sealed class Cell : NXObject
        {
            internal string Text = string.Empty;
            internal CellPrefs Prefs;
            internal Cell MergedInto;
        }

        private CellPrefs defaultCellPrefs = new CellPrefs { text_height = 3.5, fit_methods = new FitMethod[2] };

        private static T Get<T>(Tag tag) where T : class { return NXObjectManager.Get(tag) as T; }

        private CellPrefs CopyDefault()
        {
            CellPrefs p = defaultCellPrefs;
            p.fit_methods = (FitMethod[])(defaultCellPrefs.fit_methods ?? new FitMethod[2]).Clone();
            return p;
        }

        public void AskDefaultCellPrefs(out CellPrefs prefs) { prefs = CopyDefault(); }

        public void SetDefaultCellPrefs(ref CellPrefs prefs) { defaultCellPrefs = prefs; defaultCellPrefs.fit_methods = (FitMethod[])(prefs.fit_methods ?? new FitMethod[2]).Clone(); }

        /// <summary>A table of one row and one column at the point.</summary>
        public void Create(ref SectionPrefs prefs, double[] origin, out Tag table)
        {
            Table t = new Table { OwningPart = Session.GetSession().Parts.Work, Origin = (double[])origin?.Clone(), Prefs = prefs };
            table = t.Tag;
            CreateRow(7, out Tag row);
            AddRow(table, row, 0);
            CreateColumn(30, out Tag column);
            AddColumn(table, column, 0);
        }

        public void CreateRow(double height, out Tag row) { row = new Row { OwningPart = Session.GetSession().Parts.Work, Height = height }.Tag; }

        public void CreateColumn(double width, out Tag column) { column = new Column { OwningPart = Session.GetSession().Parts.Work, Width = width }.Tag; }

        public void AddRow(Tag table, Tag row, int index)
        {
            Table t = Get<Table>(table); Row r = Get<Row>(row);
            if (t == null || r == null) return;
            r.Owner = t;
            t.Rows.Insert(System.Math.Max(0, System.Math.Min(index, t.Rows.Count)), r);
            foreach (Column c in t.Columns) r.Cells[c] = new Cell { OwningPart = t.OwningPart, Prefs = CopyDefault() };
        }

        public void AddColumn(Tag table, Tag column, int index)
        {
            Table t = Get<Table>(table); Column c = Get<Column>(column);
            if (t == null || c == null) return;
            c.Owner = t;
            t.Columns.Insert(System.Math.Max(0, System.Math.Min(index, t.Columns.Count)), c);
            foreach (Row r in t.Rows) r.Cells[c] = new Cell { OwningPart = t.OwningPart, Prefs = CopyDefault() };
        }

        public void RemoveRow(Tag row)
        {
            Row r = Get<Row>(row);
            if (r?.Owner == null) return;
            r.Owner.Rows.Remove(r);
            r.Owner = null;
        }

        public void RemoveColumn(Tag column)
        {
            Column c = Get<Column>(column);
            if (c?.Owner == null) return;
            foreach (Row r in c.Owner.Rows) r.Cells.Remove(c);
            c.Owner.Columns.Remove(c);
            c.Owner = null;
        }

        public void AskNmRows(Tag table, out int count) { count = Get<Table>(table)?.Rows.Count ?? 0; }

        public void AskNmColumns(Tag table, out int count) { count = Get<Table>(table)?.Columns.Count ?? 0; }

        public void AskNthRow(Tag table, int index, out Tag row) { Table t = Get<Table>(table); row = t != null && index >= 0 && index < t.Rows.Count ? t.Rows[index].Tag : Tag.Null; }

        public void AskNthColumn(Tag table, int index, out Tag column) { Table t = Get<Table>(table); column = t != null && index >= 0 && index < t.Columns.Count ? t.Columns[index].Tag : Tag.Null; }

        public void AskCellAtRowCol(Tag row, Tag column, out Tag cell)
        {
            Row r = Get<Row>(row); Column c = Get<Column>(column);
            cell = r != null && c != null && r.Cells.TryGetValue(c, out Cell x) ? x.Tag : Tag.Null;
        }

        public void SetColumnWidth(Tag column, double width) { Column c = Get<Column>(column); if (c != null) c.Width = width; }

        public void SetCellText(Tag cell, string text) { Cell c = Get<Cell>(cell); if (c != null) (c.MergedInto ?? c).Text = text ?? string.Empty; }

        public void AskCellText(Tag cell, out string text) { Cell c = Get<Cell>(cell); text = c == null ? string.Empty : (c.MergedInto ?? c).Text; }

        public void AskCellPrefs(Tag cell, out CellPrefs prefs) { Cell c = Get<Cell>(cell); prefs = c != null ? c.Prefs : CopyDefault(); }

        public void SetCellPrefs(Tag cell, ref CellPrefs prefs) { Cell c = Get<Cell>(cell); if (c != null) c.Prefs = prefs; }

        /// <summary>Merges the rectangle of cells between the two corners into the first corner's cell.</summary>
        public void MergeCells(Tag startCell, Tag endCell)
        {
            Cell a = Get<Cell>(startCell), b = Get<Cell>(endCell);
            if (a == null || b == null) return;
            foreach (Table t in FindTables(a))
            {
                int r1 = -1, c1 = -1, r2 = -1, c2 = -1;
                for (int i = 0; i < t.Rows.Count; i++)
                    for (int j = 0; j < t.Columns.Count; j++)
                    {
                        Cell x = t.Rows[i].Cells[t.Columns[j]];
                        if (x == a) { r1 = i; c1 = j; }
                        if (x == b) { r2 = i; c2 = j; }
                    }
                if (r1 < 0 || r2 < 0) continue;
                for (int i = System.Math.Min(r1, r2); i <= System.Math.Max(r1, r2); i++)
                    for (int j = System.Math.Min(c1, c2); j <= System.Math.Max(c1, c2); j++)
                    {
                        Cell x = t.Rows[i].Cells[t.Columns[j]];
                        if (x != a) x.MergedInto = a;
                    }
            }
        }

        private static IEnumerable<Table> FindTables(Cell cell)
        {
            foreach (TaggedObject o in NXObjectManager.All())
                if (o is Table t) yield return t;
        }
    }
}
