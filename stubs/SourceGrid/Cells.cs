// Stand-in for the SourceGrid/DevAge grid library, written from the program's calls
// (not from the library's source): the cells, their views and their controllers.
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;
using Alignment = DevAge.Drawing.ContentAlignment;

namespace SourceGrid.Cells
{
	/// <summary>A text cell. Its value is shown as text and changes are told to its controllers.</summary>
	public class Cell
	{
		internal const int Pad = 3;
		internal const TextFormatFlags TextFlags =
			TextFormatFlags.SingleLine | TextFormatFlags.NoPrefix | TextFormatFlags.VerticalCenter | TextFormatFlags.NoPadding;

		private object value;

		public Cell(object value)
		{
			this.value = value;
			View = new Views.Cell();
		}

		public object Tag { get; set; }
		public Views.Cell View { get; set; }
		public Controllers.ControllerContainer Controller { get; } = new Controllers.ControllerContainer();

		/// <summary>Where the cell sits, set by the grid that holds it.</summary>
		internal Grid Grid { get; set; }
		internal Position Position { get; set; } = new Position(-1, -1);

		/// <summary>Setting repaints the grid; a different value is told to every controller.</summary>
		public object Value
		{
			get { return value; }
			set {
				bool changed = !Equals(this.value, value);
				this.value = value;
				Grid?.Invalidate();
				if (changed)
					foreach (Controllers.CheckBox controller in Controller.ToArray())
						controller.OnValueChanged(new CellContext(Position), EventArgs.Empty);
			}
		}

		public override string ToString()
		{
			return value == null ? "" : value.ToString();
		}

		/// <summary>The width the content needs, padding included.</summary>
		internal virtual int MeasureContent(Font font)
		{
			return TextWidth(ToString(), font) + 2 * Pad;
		}

		internal virtual void DrawContent(Graphics g, Rectangle bounds, Font font, Color fore, Alignment alignment)
		{
			DrawText(g, ToString(), bounds, font, fore, alignment);
		}

		internal static int TextWidth(string text, Font font)
		{
			return text.Length == 0 ? 0 : TextRenderer.MeasureText(text, font, Size.Empty, TextFlags).Width;
		}

		internal static void DrawText(Graphics g, string text, Rectangle bounds, Font font, Color fore, Alignment alignment)
		{
			if (text.Length == 0)
				return;
			TextFormatFlags flags = TextFlags | TextFormatFlags.EndEllipsis |
				(alignment == Alignment.MiddleCenter ? TextFormatFlags.HorizontalCenter : TextFormatFlags.Left);
			TextRenderer.DrawText(g, text, font, Rectangle.Inflate(bounds, -Pad, 0), fore, flags);
		}
	}

	/// <summary>A check box with an optional caption; a click or Space toggles it.</summary>
	public class CheckBox : Cell
	{
		private const int Glyph = 13;
		private readonly string caption;

		public CheckBox(string caption, bool? checkValue) : base(checkValue)
		{
			this.caption = caption ?? "";
			Controller.AddController(Controllers.CheckBox.Default);
		}

		public bool? Checked
		{
			get { return Value as bool?; }
			set { Value = value; }
		}

		public override string ToString()
		{
			return caption;
		}

		internal override int MeasureContent(Font font)
		{
			int text = TextWidth(caption, font);
			return Glyph + 2 * Pad + (text > 0 ? Pad + text : 0);
		}

		/// <summary>A white box, ticked in the view's fore colour, greyed when undetermined.</summary>
		internal override void DrawContent(Graphics g, Rectangle bounds, Font font, Color fore, Alignment alignment)
		{
			int width = MeasureContent(font) - 2 * Pad;
			int x = alignment == Alignment.MiddleCenter ? bounds.X + (bounds.Width - width) / 2 : bounds.X + Pad;
			var box = new Rectangle(x, bounds.Y + (bounds.Height - Glyph) / 2, Glyph - 1, Glyph - 1);
			g.FillRectangle(SystemBrushes.Window, box);
			g.DrawRectangle(SystemPens.ControlDarkDark, box);
			if (Checked == true) {
				using (var pen = new Pen(fore, 2)) {
					g.DrawLines(pen, new[] {
						new Point(box.X + 3, box.Y + 6), new Point(box.X + 5, box.Y + 9), new Point(box.X + 10, box.Y + 3) });
				}
			} else if (Checked == null) {
				g.FillRectangle(SystemBrushes.ControlDark, Rectangle.Inflate(box, -3, -3));
			}
			var rest = new Rectangle(box.Right + 1, bounds.Y, bounds.Right - box.Right - 1, bounds.Height);
			DrawText(g, caption, rest, font, fore, Alignment.MiddleLeft);
		}
	}

	/// <summary>A header cell drawn with the header look.</summary>
	public class Header : Cell
	{
		public Header(object value) : base(value)
		{
			View = new Views.ColumnHeader();
		}
	}

	/// <summary>A column header cell. Sorting is not done here, so rows keep their order.</summary>
	public class ColumnHeader : Cell
	{
		public ColumnHeader(object value) : base(value)
		{
			View = new Views.ColumnHeader();
		}

		public bool AutomaticSortEnabled { get; set; } = true;
	}

	/// <summary>A cell that draws its value, a picture, at its natural size.</summary>
	public class Image : Cell
	{
		public Image(object image) : base(image)
		{
		}

		public override string ToString()
		{
			return "";
		}

		internal override int MeasureContent(Font font)
		{
			var image = Value as System.Drawing.Image;
			return (image == null ? 0 : image.Width) + 2 * Pad;
		}

		internal override void DrawContent(Graphics g, Rectangle bounds, Font font, Color fore, Alignment alignment)
		{
			var image = Value as System.Drawing.Image;
			if (image == null)
				return;
			int x = alignment == Alignment.MiddleCenter ? bounds.X + (bounds.Width - image.Width) / 2 : bounds.X + Pad;
			g.DrawImage(image, x, bounds.Y + (bounds.Height - image.Height) / 2, image.Width, image.Height);
		}
	}
}

namespace SourceGrid.Cells.Views
{
	/// <summary>
	/// How a cell looks. Empty colours and a null font fall back to the grid's. The colours are
	/// read at paint time, after PrepareView has had its say.
	/// </summary>
	public class Cell
	{
		private static readonly Color GridLine = Color.FromArgb(220, 220, 220);

		public Cell()
		{
		}

		public Color BackColor { get; set; }
		public Color ForeColor { get; set; }
		public Font Font { get; set; }
		public DevAge.Drawing.ContentAlignment TextAlignment { get; set; } = DevAge.Drawing.ContentAlignment.MiddleLeft;

		/// <summary>Called by the grid with the cell's position before each paint and measure.</summary>
		protected virtual void PrepareView(CellContext context)
		{
		}

		internal void Prepare(CellContext context)
		{
			PrepareView(context);
		}

		internal virtual void DrawBackground(Graphics g, Rectangle bounds, Color gridBack)
		{
			using (var brush = new SolidBrush(BackColor.IsEmpty ? gridBack : BackColor))
				g.FillRectangle(brush, bounds);
			using (var pen = new Pen(GridLine)) {
				g.DrawLine(pen, bounds.Left, bounds.Bottom - 1, bounds.Right - 1, bounds.Bottom - 1);
				g.DrawLine(pen, bounds.Right - 1, bounds.Top, bounds.Right - 1, bounds.Bottom - 1);
			}
		}
	}

	/// <summary>The raised, button-coloured look of a header.</summary>
	public class ColumnHeader : Cell
	{
		public ColumnHeader()
		{
		}

		internal override void DrawBackground(Graphics g, Rectangle bounds, Color gridBack)
		{
			using (var brush = new SolidBrush(BackColor.IsEmpty ? SystemColors.Control : BackColor))
				g.FillRectangle(brush, bounds);
			ControlPaint.DrawBorder3D(g, bounds, Border3DStyle.RaisedInner);
		}
	}
}

namespace SourceGrid.Cells.Controllers
{
	/// <summary>Told of every change of a check-box cell's value. The grid itself does the toggling.</summary>
	public class CheckBox
	{
		public static readonly CheckBox Default = new CheckBox();

		public CheckBox()
		{
		}

		public virtual void OnValueChanged(CellContext sender, EventArgs e)
		{
		}
	}

	/// <summary>The controllers of one cell.</summary>
	public class ControllerContainer
	{
		private readonly List<CheckBox> controllers = new List<CheckBox>();

		internal ControllerContainer()
		{
		}

		public void AddController(CheckBox controller)
		{
			if (!controllers.Contains(controller))
				controllers.Add(controller);
		}

		public void RemoveController(CheckBox controller)
		{
			controllers.Remove(controller);
		}

		internal CheckBox[] ToArray()
		{
			return controllers.ToArray();
		}
	}
}
