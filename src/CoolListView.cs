/*
 * Draws a scrolling list of rows, each an icon, a bold title and a one-line description, into an
 * offscreen bitmap that is then copied to the control in one draw. Resize rebuilds that bitmap and
 * counts how many 34-pixel rows fit. OnPaint sets the scroll bar's range from that count and draws
 * only the rows from the scroll bar's value onward. Up and Down move SelectedItemIndex and scroll
 * by one row when the selection reaches an edge of the view. Key presses and scroll moves end in
 * Refresh, which resets a selection past the end to the first item before repainting.
 */
using System;
using System.Collections;
using System.Windows.Forms;
using System.Drawing;
using System.Drawing.Imaging;

using PocketPodcasts;


namespace PocketPodcasts
{
	public class CoolListView : Control
	{
		/// <summary>
		/// Each row is 34 pixels: 15 for the title line, 18 for the description and 1 for the
		/// separator drawn in OnPaint. Click math in derived views divides by this same value.
		/// </summary>
		protected int ItemHeightPixels = 34;

		protected VScrollBar ScrollBar;
		public ArrayList Items;
		public int SelectedItemIndex;
		/// <summary>
		/// Offscreen buffer of DrawWidth by Height pixels, recreated on every Resize and null until
		/// the first one.
		/// </summary>
		protected Bitmap ListRendering;
		protected int DrawWidth;
		/// <summary>
		/// Whole rows that fit in Height, rounded down; a 100-pixel-tall control gives 100 / 34 =
		/// 2.
		/// </summary>
		protected int MaxDisplayableItems;

		public CoolListView()
		{
			Items = new ArrayList();

			ScrollBar = new VScrollBar();
			ScrollBar.Parent = this;
			ScrollBar.Dock = DockStyle.Right;

			SelectedItemIndex = 0;
			
			// Event Handlers
			Resize += new EventHandler(CoolListView_Resize);
			KeyDown += new KeyEventHandler(CoolListView_KeyDown);
			ScrollBar.ValueChanged += new EventHandler(ScrollBar_ValueChanged);

			// With LargeChange 1 the highest value the scroll bar can reach equals Maximum, so
			// OnPaint sets Maximum to the number of hidden rows rather than to all rows.
			ScrollBar.LargeChange = 1;
			ScrollBar.Maximum = 0;

			// Recomputed in Resize whenever the size changes.
			MaxDisplayableItems = Height / ItemHeightPixels;
		}

		/// <summary>
		/// Setting ScrollBar.Value raises ValueChanged, which repaints once; the final Refresh then
		/// paints the moved selection.
		/// </summary>
		protected void CoolListView_KeyDown(object sender, KeyEventArgs e)
		{
			if(Items.Count == 0)
			{
				return;
			}

			if(e.KeyCode == Keys.Up && SelectedItemIndex > 0)
			{
				if(ScrollBar.Value > 0)
				{
					// Scroll up only when the selection sits on the first visible row, e.g. Value
					// 3 and SelectedItemIndex 3.
					if(SelectedItemIndex - ScrollBar.Value == 0)
					{
						ScrollBar.Value--;
					}
				}
				SelectedItemIndex--;
			}
			else if(e.KeyCode == Keys.Down && SelectedItemIndex < (Items.Count - 1))
			{
				// Selection on the last visible row: with 5 rows in view, Value 2 and
				// SelectedItemIndex 6 give 6 - 2 = 4 = 5 - 1, so the list scrolls down one row.
				if(SelectedItemIndex - ScrollBar.Value == MaxDisplayableItems - 1)
				{
					ScrollBar.Value++;
				}
				SelectedItemIndex++;
			}

			Refresh();
		}

		/// <summary>
		/// Up and Down reach KeyDown to move the selection, instead of moving the focus.
		/// </summary>
		protected override bool IsInputKey(Keys keyData)
		{
			return keyData == Keys.Up || keyData == Keys.Down || base.IsInputKey(keyData);
		}

		protected void ScrollBar_ValueChanged(object sender, EventArgs e)
		{
			Refresh();			
		}

		protected void CoolListView_Resize(object sender, EventArgs e)
		{
			MaxDisplayableItems = Height / ItemHeightPixels;

			if(ScrollBar.Visible == true)
			{
				// The scroll bar is docked right, so its left edge is the width left for drawing.
				DrawWidth = ScrollBar.Location.X;
			}
			else
			{
				DrawWidth = Width;
			}
			// Release the old buffer before replacing it, since a Bitmap holds GDI resources.
			if(ListRendering != null)
			{
				ListRendering.Dispose();
			}
			ListRendering = new Bitmap(DrawWidth, Height);
		}

		protected override void OnPaint(PaintEventArgs e)
		{
			if(Items.Count == 0)
			{
				e.Graphics.Clear(Color.White);
				return;
			}
			// Maximum is the number of rows that don't fit, e.g. 12 items with 5 rows in view
			// gives 7, so the top visible row can be any item from 0 to 7.
			ScrollBar.Maximum = Items.Count > MaxDisplayableItems ? Items.Count - MaxDisplayableItems : 0;
			Graphics g = Graphics.FromImage(ListRendering);
			g.Clear(Color.White);
			SolidBrush brush;

			// The selection's distance from the top visible row picks its band, e.g. selection 4
			// with Value 2 fills from y = 1 + 2 * 34 = 69; no band is drawn when the selection is
			// exactly one row below the view.
			if(SelectedItemIndex - ScrollBar.Value != MaxDisplayableItems)
			{
				brush = new SolidBrush(SystemColors.Highlight);
				g.FillRectangle(brush, 0, 1 + (SelectedItemIndex - ScrollBar.Value) * ItemHeightPixels, 
					DrawWidth, ItemHeightPixels);
				brush.Dispose();
			}

			Pen pen = new Pen(Color.DarkGray);

			Font BoldFont = new Font("Tahoma", 10, FontStyle.Bold);
			Font RegFont = new Font("Tahoma", 10, FontStyle.Regular);
			SolidBrush b = new SolidBrush(Color.Black);

			// Title and description start 23 pixels in, to the right of the icon drawn at x = 2.
			int iIconWidth = 23;
			
			// When every item fits, all are drawn; otherwise MaxDisplayableItems rows are drawn
			// from the top row, e.g. Value 7 with 5 rows draws items 7 to 11.
			int endIndex = Items.Count <= MaxDisplayableItems ?
				Items.Count : ScrollBar.Value + MaxDisplayableItems;
			
			int y = 1;
			int k = ScrollBar.Value;
			for( ; k < endIndex; k++)
			{
				// Each icon is read from an embedded resource named by the item and decoded again
				// on every paint.
				System.IO.Stream icon = System.Reflection.Assembly.GetExecutingAssembly().
					GetManifestResourceStream(((CoolItem)Items[k]).IconResourceString);
				Bitmap image = new Bitmap(icon);

				ImageAttributes attr = new ImageAttributes();
				
				// Pure red pixels are drawn as transparent, so red icon backgrounds let the
				// highlight or the white fill show through.
				attr.SetColorKey(Color.Red, Color.Red);

				g.DrawImage(image, 
					new Rectangle(2, y + 3, image.Width, image.Height), 
					0, 0, image.Width, image.Height,
					GraphicsUnit.Pixel, attr);
				attr.Dispose();
				image.Dispose();
				icon.Close();

				// Title
				g.DrawString(
					((CoolItem)Items[k]).Title, 
					BoldFont, 
					b, 
					iIconWidth, 
					y);


				// 15 plus the 18 below puts the separator 33 pixels under the row's top, and the
				// y++ after it completes the 34-pixel row.
				y += 15;
				// Description
				g.DrawString(
					((CoolItem)Items[k]).Description, 
					RegFont, 
					b, 
					iIconWidth, 
					y);

				y += 18;


				// Horizontal Line
				g.DrawLine(pen, 0, y, DrawWidth, y);
				y++;
			}
			g.Dispose();
			pen.Dispose();
			BoldFont.Dispose();
			RegFont.Dispose();
			b.Dispose();
			// Copy the finished frame to the screen in one draw.
			e.Graphics.DrawImage(ListRendering, 0,0);
		}

		protected override void OnPaintBackground(PaintEventArgs e)
		{
			// Prevent background painting for double buffering effect
		}

		/// <summary>
		/// Clamps a selection left past the end, for example after items are removed, back to the
		/// first item before repainting.
		/// </summary>
		public override void Refresh()
		{
			if(SelectedItemIndex >= Items.Count)
			{
				SelectedItemIndex = 0;
			}
			base.Refresh ();
		}
	}

	/// <summary>
	/// One row's data: the manifest resource name of its icon, plus the title and description text
	/// that OnPaint draws.
	/// </summary>
	internal class CoolItem
	{
		public string IconResourceString;
		public string Title;
		public string Description;
	}
}
