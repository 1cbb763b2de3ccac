namespace CNBView
{
    /// <summary>
    /// A row of the map (background) skin table.
    /// </summary>
    public class CNBBackgroundConditionModel : CNBSkinConditionModel
    {
        // 结算界面两侧阴影颜色 #RRGGBB[AA]
        public string ShadowColor;
        // 黑色背景上分数用白色
        public bool IsBlack;
    }
}
