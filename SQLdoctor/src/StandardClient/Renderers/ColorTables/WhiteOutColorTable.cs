using System.Drawing;
using System.Windows.Forms;

namespace Melretro.SQLdoctor.StandardClient.Renderers.ColorTables
{
    /// <summary>
    /// Tool strip colours for strips that sit on white views: a white background without gradients or borders.
    /// </summary>
    public class WhiteOutColorTable : ProfessionalColorTable
    {
        public override Color ToolStripGradientBegin { get { return Color.White; } }
        public override Color ToolStripGradientMiddle { get { return Color.White; } }
        public override Color ToolStripGradientEnd { get { return Color.White; } }
        public override Color ToolStripBorder { get { return Color.White; } }
    }
}
