namespace TableTools.Forms
{
    public partial class SelectTableHeaderForm
    {
        /// <summary>
        /// Draws the chosen table head again (this method was not shipped): repainting the form repaints the
        /// previewer, which asks this form for the head to draw (WM_FICBOX_PAINT, handled in DefWndProc).
        /// </summary>
        private void Preview()
        {
            Refresh();
        }
    }
}
