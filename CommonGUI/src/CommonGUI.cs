namespace Melretro.SQLdoctor.CommonGUI.Controls.Panels
{

    /// <summary>
    /// Defines how a GradientPanel fills its background.
    /// </summary>
    public enum GradientPanelFillStyle
    {
        /// <summary>
        /// The background is filled solidly.
        /// </summary>
        Solid,

        /// <summary>
        /// The background is filled with a gradient.
        /// </summary>
        Gradient,
    }

}

namespace Melretro.SQLdoctor.CommonGUI.Controls.Headers
{

    /// <summary>
    /// HeaderStrip Style.
    /// </summary>
    public enum HeaderStripStyle
    {
        /// <summary>
        /// Large size / height.
        /// </summary>
        Large,

        /// <summary>
        /// Small size / height.
        /// </summary>
        Small,

        /// <summary>
        /// Hidden properties area.
        /// </summary>
        Properties,
    }

    /// <summary>
    /// HeaderStrip states - for tool strip sections.
    /// </summary>
    public enum HeaderStripState
    {
        /// <summary>
        /// There is nothing going on - the normal state.
        /// </summary>
        Normal,

        /// <summary>
        /// Indicates that the mouse is pressed down on the tool strip.
        /// </summary>
        Pressed,
    }
}
