/*
 * Sets a control's location and size from a rectangle, used to lay in-place editors over grid
 * cells.
 */
namespace Placement
{
    class PlacementHelper
    {
        public static void PlaceControl(System.Windows.Forms.Control control, System.Drawing.Rectangle rect)
        {
            control.Location = rect.Location;
            control.Width = rect.Width;
            control.Height = rect.Height;
        }

    }
}
