/*
 * Shows the CNBMaskView through WindowManagerV2 only when GetView finds none for argument 4, and
 * closes it by the same 4.
 */
namespace CNBUtil
{
    public static class CNBMaskUtil
    {
        public static void ShowMask()
        {
            var mask = WindowManagerV2.GetView("CNBMaskView", 4);
            if (mask)
                return;
            WindowManagerV2.ShowView("CNBMaskView", 4, true, true, true, 99);
        }

        public static void CloseMask()
        {
            WindowManagerV2.CloseView(4);
        }
    }
}
