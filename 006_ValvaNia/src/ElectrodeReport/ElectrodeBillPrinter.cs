/*
 * Lays out and prints an electrode material bill as a paged table, with labels placed by a
 * template, using a WinForms PrintDocument. ApplyPageSettings sets the paper, the margins and the
 * content rectangle. Print or ShowPreview then scale the template's columns to that width before
 * the document's print events fire. On the first PrintPage of each job, BuildPages measures every
 * row and splits the rows into pages, repeating the header row on each page. Each PrintPage call
 * then draws the labels, the current page's table and the footer, and moves currentPage on. Column
 * totals are collected into each column's Values during layout and drawn below the rows on the
 * last page.
 */
namespace ElectrodeReport
{
	using System;
	using System.Collections.Generic;
	using System.Data;
	using System.Drawing;
	using System.Drawing.Printing;
	using System.Globalization;
	using System.Linq;
	using System.Reflection;
	using System.Text.RegularExpressions;
	using System.Threading;
	using System.Windows.Forms;

	using GalnoZo.Config;
	using GalnoZo.Config.Report;

	using DormeTia.Server;

	using ReportAlignment = GalnoZo.Config.Report.StringAlignment;

	class ElectrodeBillPrinter
	{
		/// <summary>
		/// One laid-out page: its table rows plus the height they take up below the top of the
		/// content area.
		/// </summary>
		private class PrintedPage
		{
			public float Height { get; set; }

			public List<PrintedRow> Rows { get; set; }

			public PrintedPage()
			{
				this.Rows = new List<PrintedRow>();
			}
		}

		private class PrintedRow
		{
			public List<PrintedCell> Cells { get; set; }

			public PrintedRow()
			{
				this.Cells = new List<PrintedCell>();
			}
		}

		/// <summary>
		/// A measured cell with its final position; Style supplies the text alignment when the cell
		/// is drawn.
		/// </summary>
		private class PrintedCell
		{
			public Rectangle Bounds { get; set; }

			public String Text { get; set; }

			public Font Font { get; set; }

			public FontStyleBase Style { get; set; }

			public PrintedCell(Rectangle bounds, String text, Font font, FontStyleBase style)
			{
				this.Bounds = bounds;
				this.Text = text;
				this.Font = font;
				this.Style = style;
			}
		}

		public PrintDocument Document { get; set; }

		public ElectrodeMaterialBill MaterialBill { get; set; }

		public ElectrodeReportTemplate Template { get; set; }

		/// <summary>
		/// Hooks this printer's handlers to the document's events, so printing and preview both run
		/// through OnBeginPrint and OnPrintPage.
		/// </summary>
		public ElectrodeBillPrinter(ElectrodeReportTemplate template)
		{
			this.Template = template;
			this.Document = new PrintDocument();
			Document.PrintPage += new PrintPageEventHandler(this.OnPrintPage);
			Document.BeginPrint += new PrintEventHandler(this.OnBeginPrint);
			Document.EndPrint += new PrintEventHandler(this.OnEndPrint);
			Document.QueryPageSettings += new QueryPageSettingsEventHandler(this.OnQueryPageSettings);
		}

		/// <summary>
		/// contentBounds is set only here, so call this before Print or ShowPreview; otherwise its
		/// width is zero and every scaled column width becomes zero.
		/// </summary>
		public void ApplyPageSettings()
		{
			PaperSize qPaperSize = null;
			// A paper is chosen only when the printer's paper name equals the template enum's text
			// exactly; if none matches, the printer's default paper stays.
			foreach (PaperSize qPs in Document.PrinterSettings.PaperSizes)
			{
				if (qPs.PaperName == Template.PaperSize.ToString())
				{
					qPaperSize = qPs;
					break;
				}
			}
			if (qPaperSize != null)
				Document.DefaultPageSettings.PaperSize = qPaperSize;
			Document.DefaultPageSettings.Margins = new Margins(
				Template.LeftMargin, Template.RightMargin,
				Template.TopMargin, Template.BottomMargin);
			Document.DefaultPageSettings.Landscape =
				Template.PaperOrientation == PaperOrientationEnum.Landscape;
			qPaperSize = Document.DefaultPageSettings.PaperSize;
			// The table starts at Template.Header rather than TopMargin. Its height is the page
			// height minus header and footer, and its width is the page width minus both side
			// margins.
			contentBounds = new Rectangle(Template.LeftMargin, Template.Header,
				Document.DefaultPageSettings.Bounds.Width
				- Template.RightMargin - Template.LeftMargin,
				Document.DefaultPageSettings.Bounds.Height
				- Template.Header - Template.Footer);
		}

		public void ShowPreview()
		{
			pagesBuilt = false;
			PrepareColumns();
			PrintPreviewDialog qPreviewDialog = new PrintPreviewDialog();
			qPreviewDialog.ShowIcon = false;
			qPreviewDialog.MouseWheel += new MouseEventHandler(OnPreviewMouseWheel);
			qPreviewDialog.Document = Document;
			// The preview is rendered through the same Document, so it raises BeginPrint and
			// PrintPage just like a real print.
			qPreviewDialog.ClientSize = new Size(768, 768);
			qPreviewDialog.StartPosition = FormStartPosition.CenterParent;
			qPreviewDialog.ShowDialog();
		}

		private void OnPreviewMouseWheel(Object sender, MouseEventArgs e)
		{
			PrintPreviewControl qControl = (sender as PrintPreviewDialog).PrintPreviewControl;
			// Zoom changes only while Ctrl is held, in steps of 0.1, and is kept between 0.1 and
			// 5.
			if (Control.ModifierKeys == Keys.Control)
			{
				if (e.Delta > 0)
					qControl.Zoom = Math.Min(qControl.Zoom + 0.1, 5);
				else
					qControl.Zoom = Math.Max(qControl.Zoom - 0.1, 0.1);
			}
		}

		public void Print()
		{
			pagesBuilt = false;
			PrepareColumns();
			Document.Print();
		}

		public void ShowPageSetup()
		{
			// The dialog edits Document's page settings directly; nothing else runs after OK.
			PageSetupDialog qPs = new PageSetupDialog();
			qPs.Document = Document;
			if (qPs.ShowDialog() == System.Windows.Forms.DialogResult.OK) { }
		}

		/// <summary>
		/// Scales each column's width so the widths fill contentBounds.Width. For example, a
		/// content width of 700 and template widths 100, 200 and 50 (total 350) give a scale of 2,
		/// so the widths become 200, 400 and 100. The cast to int truncates, so the sum can fall a
		/// little short of the content width.
		/// </summary>
		private void PrepareColumns()
		{
			TableColumnComparable qTableColumnComparable = new TableColumnComparable();
			Template.TableColumns.Sort(qTableColumnComparable);
			double qTotalWidth = 0;
			foreach (TableColumn qC in Template.TableColumns)
				qTotalWidth += qC.Width;
			double qScale = contentBounds.Width / qTotalWidth;
			columns = new List<TableColumn>();
			foreach (TableColumn qC in Template.TableColumns)
			{
				TableColumn qC1 = qC.Clone() as TableColumn;
				qC1.Width = (int)(qC1.Width * qScale);
				columns.Add(qC1);
			}
		}

		private void OnBeginPrint(Object sender, PrintEventArgs e)
		{
			pagesBuilt = false;
		}

		/// <summary>
		/// pagesBuilt guards BuildPages; pageCount and currentPage drive the page-number labels,
		/// the totals on the last page and HasMorePages.
		/// </summary>
		private bool pagesBuilt;
		private int pageCount, currentPage;
		private Rectangle contentBounds;
		private List<PrintedPage> pages;
		private List<TableColumn> columns;

		private void OnPrintPage(Object sender, PrintPageEventArgs e)
		{
			// Pages are laid out once per print job on the first PrintPage call, because layout
			// needs a Graphics to measure text; each print job resets the flag in OnBeginPrint so
			// each run rebuilds.
			if (!pagesBuilt)
			{
				BuildPages(e);
				pagesBuilt = true;
			}
			DrawLabels(e);
			DrawTable(e);
		}

		private void OnEndPrint(Object sender, PrintEventArgs e)
		{
		}

		private void OnQueryPageSettings(Object sender, QueryPageSettingsEventArgs e)
		{
		}

		/// <summary>
		/// Draws the current page's rows, then the grid lines and totals, then the footer, and
		/// finally sets HasMorePages. currentPage is advanced here, after everything on the page
		/// has been drawn.
		/// </summary>
		private void DrawTable(PrintPageEventArgs e)
		{
			float qWidth = 0;
			float qBottom = 0;
			e.Graphics.DrawLine(Pens.Black,
				new PointF(contentBounds.X, contentBounds.Y),
				new PointF(contentBounds.X + contentBounds.Width, contentBounds.Y));
			PrintedPage qPage = pages[currentPage];
			foreach (PrintedRow qRow in qPage.Rows)
			{
				foreach (PrintedCell qItem in qRow.Cells)
				{
					DrawCell(e, qItem);
				}
				// qBottom ends as the bottom edge of the last row drawn, which is where the totals
				// row goes.
				qBottom = qRow.Cells[0].Bounds.Y
					+ qRow.Cells[0].Bounds.Height;
				e.Graphics.DrawLine(Pens.Black,
					new PointF(contentBounds.X, qBottom),
					new PointF(contentBounds.X + contentBounds.Width, qBottom));
			}
			// The vertical lines run the full qPage.Height. With no electrodes that height stays
			// 0, so only the horizontal lines appear.
			qWidth = contentBounds.X;
			e.Graphics.DrawLine(Pens.Black,
				new PointF(qWidth, contentBounds.Y),
				new PointF(qWidth, contentBounds.Y + qPage.Height));
			// 绘制表格纵切线
			for (int qI = 0; qI < columns.Count; qI++)
			{
				// The last divider snaps to the right edge, so the width lost to truncated column
				// widths does not leave a gap.
				if (qI == columns.Count - 1)
					qWidth = contentBounds.X + contentBounds.Width;
				else
					qWidth += columns[qI].Width;
				e.Graphics.DrawLine(Pens.Black,
					new PointF(qWidth, contentBounds.Y),
					new PointF(qWidth, contentBounds.Y + qPage.Height));
				// Totals are drawn only on the last page, one row height tall, just below the
				// final row. The rectangle ends at the divider just drawn.
				if (currentPage == pageCount - 1 &&
					columns[qI].TotalType != TotalTypeEnum.None)
				{
					Rectangle qRect = new Rectangle(
						(int)(qWidth - columns[qI].Width),
						(int)qBottom, (int)columns[qI].Width,
						Template.ProgramTableRowHeight);
					Object qObj = ComputeTotal(columns[qI]);
					String qText = FormatValue(qObj, columns[qI].FormatString);
					DrawTotal(e, qText, columns[qI], qRect);
				}
			}
			DrawFooter(e);
			if (currentPage < pages.Count - 1)
			{
				currentPage++;
				e.HasMorePages = true;
			}
			else
			{
				e.HasMorePages = false;
			}
		}

		/// <summary>
		/// Works on the Values gathered during BuildPages. Count counts every entry, nulls
		/// included. Average divides by all entries, unparsed ones included, so an empty column
		/// gives 0/0, which is NaN. Any exception leaves the result null.
		/// </summary>
		private Object ComputeTotal(TableColumn column)
		{
			Object qObj = null;
			int qInt32 = 0;
			double qDouble = 0;
			try
			{
				switch (column.TotalType)
				{
					case TotalTypeEnum.Count:
						qInt32 = 0;
						foreach (Object qObj1 in column.Values)
							qInt32++;
						qObj = qInt32;
						break;
					case TotalTypeEnum.Sum:
						qDouble = 0;
						foreach (Object qObj1 in column.Values)
						{
							Double qDouble1 = 0;
							// Values that do not parse as numbers, or are null, are skipped.
							if (qObj1 != null && Double.TryParse(qObj1.ToString(), out qDouble1))
								qDouble += qDouble1;
						}
						qObj = qDouble;
						break;
					case TotalTypeEnum.Average:
						qDouble = 0;
						foreach (Object qObj1 in column.Values)
						{
							Double qDouble1 = 0;
							if (qObj1 != null && Double.TryParse(qObj1.ToString(), out qDouble1))
								qDouble += qDouble1;
						}
						Double qVal = qDouble / column.Values.Count;
						qObj = qVal;
						break;
					default:
						qObj = 0;
						break;
				}
			}
			catch (Exception) { }
			return qObj;
		}

		/// <summary>
		/// The cell's font and alignment were fixed at layout time, so the text is drawn in the
		/// same box it was measured in.
		/// </summary>
		private void DrawCell(PrintPageEventArgs e, PrintedCell cell)
		{
			SolidBrush qBrush = new SolidBrush(Color.Black);
			StringFormat qStrF = CreateStringFormat(cell.Style.Alignment);
			e.Graphics.DrawString(cell.Text, cell.Font, qBrush, cell.Bounds, qStrF);
		}

		private void DrawTotal(PrintPageEventArgs e, String text, TableColumn column, Rectangle bounds)
		{
			// Uses the column's font made bold, matching the header style.
			Font qF = CreateFont(column);
			qF = new Font(qF, FontStyle.Bold);
			SolidBrush qBrush = new SolidBrush(Color.Black);
			StringFormat qStrF = CreateStringFormat(column.Alignment);
			e.Graphics.DrawString(text, qF, qBrush, bounds, qStrF);
		}

		/// <summary>
		/// Drawn in a fixed 300×20 box, measured up from the paper height by the footer size. The
		/// zh-CN culture picks the first string; any other culture picks the second.
		/// </summary>
		private void DrawFooter(PrintPageEventArgs e)
		{
			SolidBrush qBrush = new SolidBrush(Color.Black);
			StringFormat qStrF = CreateStringFormat(ReportAlignment.Near);
			Rectangle qRect = new Rectangle(
				Template.LeftMargin,
				Document.DefaultPageSettings.PaperSize.Height - Template.Footer,
				300, 20);
			CultureInfo qCi = Thread.CurrentThread.CurrentCulture;
			String qStr;
			if (qCi.Name == "zh-CN")
				qStr = "示例公司";
			else
				qStr = "Sample Company";
			e.Graphics.DrawString(qStr, SystemFonts.DefaultFont,
				qBrush, qRect, qStrF);
		}

		private void DrawQRCode(PrintPageEventArgs e, ReportLabel label)
		{
			// The bill property named by label.Name is encoded into an image, which is stretched
			// to fill label.Bounds; a null value or a null image draws nothing.
			if (label.LabelType == LabelTypeEnum.QRCode)
			{
				Object qObj = GetPropertyValue(MaterialBill, label.Name);
				if (qObj != null)
				{
					Image qImg = GalnoZo.Utils.QRCodeTool.GetQRCode(qObj.ToString());
					if (qImg != null)
					{
						e.Graphics.DrawImage(qImg, label.Bounds);
					}
				}
			}
		}

		/// <summary>
		/// This writes defaults back into the style itself: an empty font name becomes the system
		/// default font, and any size below 1 becomes 9.
		/// </summary>
		private Font CreateFont(FontStyleBase style)
		{
			if (String.IsNullOrEmpty(style.FontName))
				style.FontName = SystemFonts.DefaultFont.Name;
			if (style.FontSize < 1.0f)
				style.FontSize = 9;
			if (style.Bold)
				return new Font(style.FontName, style.FontSize, FontStyle.Bold);
			else
				return new Font(style.FontName, style.FontSize);
		}

		/// <summary>
		/// Horizontal alignment follows the template, and text is always centred vertically.
		/// LineLimit shows only whole lines, so text taller than the box is cut at a line boundary.
		/// </summary>
		private StringFormat CreateStringFormat(ReportAlignment alignment)
		{
			StringFormat qStrF = new StringFormat();
			switch (alignment)
			{
				case ReportAlignment.Near:
					qStrF.Alignment = System.Drawing.StringAlignment.Near;
					break;
				case ReportAlignment.Center:
					qStrF.Alignment = System.Drawing.StringAlignment.Center;
					break;
				case ReportAlignment.Far:
					qStrF.Alignment = System.Drawing.StringAlignment.Far;
					break;
			}
			qStrF.LineAlignment = System.Drawing.StringAlignment.Center;
			qStrF.Trimming = StringTrimming.None;
			qStrF.FormatFlags = StringFormatFlags.LineLimit;
			return qStrF;
		}

		/// <summary>
		/// Runs on every page, so each label repeats on each page. Label types not listed here are
		/// skipped.
		/// </summary>
		private void DrawLabels(PrintPageEventArgs e)
		{
			foreach (ReportLabel qLb in Template.ReportLabels)
			{
				switch (qLb.LabelType)
				{
					case LabelTypeEnum.Text:
						DrawTextLabel(e, qLb);
						break;
					case LabelTypeEnum.Title:
						DrawTextLabel(e, qLb);
						break;
					case LabelTypeEnum.Field:
						DrawTextLabel(e, qLb);
						break;
					case LabelTypeEnum.QRCode:
						DrawQRCode(e, qLb);
						break;
					case LabelTypeEnum.PageNumber:
						DrawTextLabel(e, qLb);
						break;
				}
			}
		}

		private void DrawTextLabel(PrintPageEventArgs e, ReportLabel label)
		{
			Font qF = CreateFont(label);
			SolidBrush qBrush = new SolidBrush(Color.Black);
			RectangleF qRectF = label.Bounds;
			StringFormat qStrF = CreateStringFormat(label.Alignment);
			String qStr = GetLabelText(label);
			e.Graphics.DrawString(qStr, qF, qBrush, qRectF, qStrF);
		}

		/// <summary>
		/// Title appends a colon, Field reads the named bill property and formats it, and
		/// PageNumber gives "current/total", for example 2/5. QRCode yields empty text because it
		/// is drawn as an image.
		/// </summary>
		private String GetLabelText(ReportLabel label)
		{
			String qText = String.Empty;
			switch (label.LabelType)
			{
				case LabelTypeEnum.Text:
					qText = label.DisplayText;
					break;
				case LabelTypeEnum.Title:
					qText = label.DisplayText + ":";
					break;
				case LabelTypeEnum.Field:
					qText = GetFormattedValue(MaterialBill, label.Name, label.FormatString);
					break;
				case LabelTypeEnum.QRCode:
					break;
				case LabelTypeEnum.PageNumber:
					qText = $"{currentPage + 1}/{pageCount}";
					break;
			}
			return qText;
		}

		/// <summary>
		/// Resets each column's Values, then builds the header row. Each cell's height is the
		/// running maximum of the measured text heights and ProgramTableRowHeight, so a second pass
		/// sets every cell to the final maximum.
		/// </summary>
		private void BuildPages(PrintPageEventArgs e)
		{
			pages = new List<PrintedPage>();
			foreach (TableColumn qC in columns)
				qC.Values.Clear();
			PrintedPage qPage = new PrintedPage();
			pages.Add(qPage);
			// 先创建表头
			PrintedRow qRow = new PrintedRow();
			qPage.Rows.Add(qRow);
			float qHeiAll = Template.ProgramTableRowHeight, qHeight = 0;
			float qX = contentBounds.X, qY = contentBounds.Y;
			foreach (TableColumn qC in columns)
			{
				Font qF = CreateFont(qC);
				qF = new Font(qF, FontStyle.Bold);
				SizeF qSizeF = e.Graphics.MeasureString(qC.DisplayText, qF, (int)qC.Width);
				qHeiAll = Math.Max(qHeiAll, qSizeF.Height);
				qRow.Cells.Add(new PrintedCell(
					new Rectangle((int)qX, (int)qY, (int)qC.Width, (int)qHeiAll),
					qC.DisplayText, qF, qC));
				qX += qC.Width;
			}
			foreach (PrintedCell qItem in qRow.Cells)
			{
				qItem.Bounds = new Rectangle(qItem.Bounds.X,
					qItem.Bounds.Y, qItem.Bounds.Width, (int)qHeiAll);
			}
			qHeight = qHeiAll;
			// qRow1 keeps the header row so the same row object can be repeated at the top of each
			// later page.
			PrintedRow qRow1 = qRow;
			qY += qHeiAll;
			// 创建内容，流水排序，支持跨页
			for (int qI = 0; qI < MaterialBill.Electrodes.Count; qI++)
			{
				qX = contentBounds.X;
				qRow = new PrintedRow();
				qHeiAll = Template.ProgramTableRowHeight;
				ElectrodeMaterialBillList qMbl = MaterialBill.Electrodes[qI];
				foreach (TableColumn qC in columns)
				{
					Object qObj = GetColumnValue(qC, qMbl);
					String qStr = FormatValue(qObj, qC.FormatString);
					Font qF = CreateFont(qC);
					SizeF qSizeF = e.Graphics.MeasureString(qStr, qF, (int)qC.Width);
					qHeiAll = Math.Max(qHeiAll, qSizeF.Height);
					qRow.Cells.Add(new PrintedCell(
						new Rectangle((int)qX, (int)qY, (int)qC.Width, (int)qHeiAll),
						qStr, qF, qC));
					qX += qC.Width;
					// Values are cleared at the start of each build, so a print started from the
					// preview counts every row once in the column totals.
					qC.Values.Add(qObj);
				}
				foreach (PrintedCell qItem in qRow.Cells)
				{
					qItem.Bounds = new Rectangle(qItem.Bounds.X,
						qItem.Bounds.Y, qItem.Bounds.Width, (int)qHeiAll);
				}
				// If a row would overflow, a new page starts with the header, and the row moves to
				// just below it. For example, with a content height of 1000, a header of 30 and
				// rows of 40, the first page holds 24 rows (30+24×40=990); the 25th row would
				// reach 1030, so it opens page two.
				if (qHeight + qHeiAll > contentBounds.Height)
				{
					qPage = new PrintedPage();
					pages.Add(qPage);
					qPage.Rows.Add(qRow1);
					qHeight = qRow1.Cells[0].Bounds.Height;
					qY = contentBounds.Y + qRow1.Cells[0].Bounds.Height;
					foreach (PrintedCell qItem in qRow.Cells)
					{
						qItem.Bounds = new Rectangle(qItem.Bounds.X, (int)qY,
							qItem.Bounds.Width, qItem.Bounds.Height);
					}
				}
				qPage.Rows.Add(qRow);
				qY += qHeiAll;
				qHeight += qHeiAll;
				qPage.Height = qHeight;
			}
			// currentPage is reset only here, so each job starts drawing from page one.
			pageCount = pages.Count;
			currentPage = 0;
		}

		private String GetFormattedValue(Object source, String propertyName, String format)
		{
			Object qObj = GetPropertyValue(source, propertyName);
			return FormatValue(qObj, format);
		}

		/// <summary>
		/// A non-empty Expression takes precedence over reading the property named by the column.
		/// </summary>
		private Object GetColumnValue(TableColumn column, Object row)
		{
			if (!String.IsNullOrEmpty(column.Expression))
			{
				return EvaluateExpression(column.Expression, row);
			}
			else
				return GetPropertyValue(row, column.Name);
		}

		/// <summary>
		/// Null gives empty text. The format is applied only to the listed date and numeric types;
		/// any other type, or a format that throws, falls back to ToString.
		/// </summary>
		private String FormatValue(Object value, String format)
		{
			if (value == null)
				return String.Empty;
			if (String.IsNullOrEmpty(format))
				return value.ToString();
			try
			{
				if (value.GetType() == typeof(DateTime))
					return ((DateTime)value).ToString(format);
				else if (value.GetType() == typeof(int))
					return ((int)value).ToString(format);
				else if (value.GetType() == typeof(long))
					return ((long)value).ToString(format);
				else if (value.GetType() == typeof(Int16))
					return ((Int16)value).ToString(format);
				else if (value.GetType() == typeof(double))
					return ((double)value).ToString(format);
				else if (value.GetType() == typeof(float))
					return ((float)value).ToString(format);
				else if (value.GetType() == typeof(decimal))
					return ((decimal)value).ToString(format);
			}
			catch (Exception) { }
			return value.ToString();
		}

		/// <summary>
		/// Each {Name} placeholder is replaced by that row property's text, and the result is
		/// evaluated with DataTable.Compute. For example, "{Length}*{Width}" with values 10 and 2
		/// becomes "10*2", which gives 20. Placeholders whose property is null stay in the text,
		/// and any Compute failure returns null.
		/// </summary>
		private Object EvaluateExpression(String expression, Object row)
		{
			Object qObj = null;
			DataTable qDT = new DataTable();
			String qText1 = expression;
			String qStr = @"\{([^}]+)\}";
			Regex qReg = new Regex(qStr);
			MatchCollection qMC = qReg.Matches(qText1);
			String qText2 = expression;
			foreach (Match qM in qMC)
			{
				Object qObj1 = GetPropertyValue(row, qM.Groups[1].Value);
				if (qObj1 != null)
				{
					qText2 = qText2.Replace(qM.Groups[0].Value, qObj1.ToString());
				}
			}
			try
			{
				qObj = qDT.Compute(qText2, "");
			}
			catch (Exception) { }
			return qObj;
		}

		/// <summary>
		/// Looks up a public instance property by exact name via reflection; a null source, an
		/// empty name or an unknown property gives null.
		/// </summary>
		private static Object GetPropertyValue(Object source, String propertyName)
		{
			if (source == null)
				return null;
			if (String.IsNullOrEmpty(propertyName))
				return null;
			Type qT = source.GetType();
			PropertyInfo qProp = qT.GetProperty(propertyName);
			if (qProp == null)
				return null;
			return qProp.GetValue(source);
		}
	}
}
