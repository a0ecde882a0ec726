/*
 * Draws a drop-down button as a small two-tone triangle where its image would be, and suppresses
 * that button's default arrow and text so only the triangle shows. Other item kinds fall through
 * to the professional renderer, which takes its colors from the table passed to the constructor.
 * The brushes are created on the first drop-down paint and reused by later paints.
 */
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Windows.Forms;

namespace PELMEDEX.ThinClient.Interactions
{
	public class ContactResolutionRenderer : ToolStripProfessionalRenderer
	{
		Brush brush;
        Brush shadowBrush;
        Bitmap bmp;

        public ContactResolutionRenderer() : base()
        {
        } // ContactResolutionRenderer

        public ContactResolutionRenderer(ProfessionalColorTable colorTable)
            : base(colorTable)
        {
            // Do nothing
        } // ContactResolutionRenderer

        protected override void Initialize(ToolStrip toolStrip)
        {
            base.Initialize(toolStrip);
        } // Initialize

        // allows for overflow dropdown
        protected override void OnRenderArrow(ToolStripArrowRenderEventArgs e)
        {
            if (!(e.Item is ToolStripDropDownButton))
            {
                base.OnRenderArrow(e);
            } // if
        } // OnRenderArrow

        protected override void OnRenderItemImage(ToolStripItemImageRenderEventArgs e)
        {
            if (e.Item is ToolStripDropDownButton)
            {
                Graphics g = e.Graphics;
                g.SmoothingMode = SmoothingMode.AntiAlias;

                // Brushes are built lazily on the first drop-down paint and kept in fields, so
                // each later paint reuses the same two objects.
                if (brush == null)
                {
                    brush = new SolidBrush(Color.Black);
                }
                if( shadowBrush == null )
                {
                    shadowBrush = new SolidBrush(Color.LightGray);
                }

                if (bmp == null)
                {
                    bmp = new Bitmap(e.Item.Width, e.Item.Height);
                }

                var rect = new Rectangle(0, 0, e.Item.Width, e.Item.Height);
                // The centre is nudged one pixel right and down, so the first pass (light gray
                // shadow) sits offset. Each pass then moves the point one pixel up-left and
                // switches to black. For a 16x12 button, x=9 and y=7 give a shadow at
                // (5,4),(9,10),(13,4), then black at (4,3),(8,9),(12,3): a downward triangle 8
                // wide and 6 tall.
                var x = e.Item.Width / 2 + 1;
                var y = e.Item.Height / 2 + 1;
                Brush brush2 = shadowBrush;
                for (int i = 0; i < 2; i++)
                {
                    Point[] p = new Point[3];

                    p[0].X = x - 4; p[0].Y = y - 3;
                    p[1].X = x; p[1].Y = y + 3;
                    p[2].X = x + 4; p[2].Y = y - 3;

                    g.FillPolygon(brush2, p);
                    brush2 = brush;
                    x--;
                    y--;
                }


            } // if
            else
            {
                base.OnRenderItemImage(e);
            } // else
        } // OnRenderItemImage


        protected override void OnRenderItemText(ToolStripItemTextRenderEventArgs e)
        {
            if (!(e.Item is ToolStripDropDownButton))
            {
                base.OnRenderItemText(e);
            } // if
        } // OnRenderItemText


        protected override void OnRenderToolStripBorder(ToolStripRenderEventArgs e)
        {
            base.OnRenderToolStripBorder(e);
        } // OnRenderToolStripBorder



    } // Class ContactResolutionRenderer
}
