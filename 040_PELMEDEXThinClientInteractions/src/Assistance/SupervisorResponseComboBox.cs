/*
 * Owner-drawn combo box that paints each SupervisorResponseItem as an optional icon from its image
 * list followed by the item's message. The edit area, drawn with index -1, shows the control's
 * Text, and any drawing error falls back to plain text.
 */
using System;
using System.Drawing;
using System.Windows.Forms;

namespace PELMEDEX.ThinClient.Interactions.Assistance
{
    public class SupervisorResponseComboBox : ComboBox
    {
        private ImageList imageList;

        public ImageList ImageList
        {
            get { return imageList; }
            set { imageList = value; }
        }

        public SupervisorResponseComboBox(ImageList imageList)
        {
            // Fixed owner draw makes WinForms call OnDrawItem for every row and for the edit area;
            // without it the image list would never be used.
            DrawMode = DrawMode.OwnerDrawFixed;
            this.imageList = imageList;
        }

        protected override void OnDrawItem(DrawItemEventArgs e)
        {
            lock(e)
            {
                e.DrawBackground();
                e.DrawFocusRectangle();

                // The image list must be set here, since its image width sets the text offset:
                // with 16×16 images and bounds.Left 0, the icon draws at x 0 and the text at x 16.
                Size imageSize = imageList.ImageSize;
            
                //get rectangle bounding the drop down row.
                Rectangle bounds = e.Bounds;

                using (var brush = new SolidBrush(e.ForeColor))
                {
                    try
                    {
                        if (e.Index == -1)
                        {
                            e.Graphics.DrawString(Text, e.Font, brush, bounds.Left, bounds.Top);
                        }
                        else
                        {
                            // An item that is not a SupervisorResponseItem makes this cast throw,
                            // which sends drawing to the catch block and its ToString fallback.
                            var sri = (SupervisorResponseItem)Items[e.Index];

                            // An index of -1 marks an item without an icon, and its text starts at
                            // the left edge.
                            if (sri.ResponseImageIndex != -1)
                            {
                                imageList.Draw(e.Graphics, bounds.Left, bounds.Top, sri.ResponseImageIndex);
                                e.Graphics.DrawString(sri.Message, e.Font, brush, bounds.Left + imageSize.Width, bounds.Top);
                            }
                            else
                            {
                                e.Graphics.DrawString(sri.Message, e.Font, brush, bounds.Left, bounds.Top);
                            }
                        }
                        
                    }
                    catch (Exception)
                    {
                        if (e.Index != -1)
                        {
                            e.Graphics.DrawString(Items[e.Index].ToString(), e.Font, brush, bounds.Left, bounds.Top);
                        }
                        else
                        {
                            e.Graphics.DrawString(Text, e.Font, brush, bounds.Left, bounds.Top);
                        }
                    }

                    // Called after the custom drawing so that DrawItem subscribers still receive
                    // the event.
                    base.OnDrawItem(e);
                }
            }
        }  
    }
}
