using Infragistics.Win;

namespace Melretro.SQLdoctor.CommonGUI.DrawingFilters
{
    // This class is used to hide the dashed focus rectangle drawn by the Ultragrid.
    public sealed class HideFocusRectangleDrawFilter : IUIElementDrawFilter
    {
        #region Private Fields

        /// <summary>
        /// Optional earlier filter that receives every phase this one does not consume; null means
        /// none.
        /// </summary>
        private readonly IUIElementDrawFilter _previousFilter;

        #endregion

        #region Constructor

        public HideFocusRectangleDrawFilter()
        {
            _previousFilter = null;
        }

        public HideFocusRectangleDrawFilter(IUIElementDrawFilter previousFilter)
        {
            _previousFilter = previousFilter;
        }

        #endregion

        #region Public Methods
        /// <summary>
        /// Skips drawing the focus rectangle; other phases go to the previous filter.
        /// </summary>
        /// <param name="drawPhase"></param>
        /// <param name="drawParams"></param>
        /// <returns></returns>
        public bool DrawElement(DrawPhase drawPhase, ref UIElementDrawParams drawParams)
        {
            // Returning true for this phase tells the grid the drawing is done, so the focus
            // rectangle is never painted.
            if (drawPhase == DrawPhase.BeforeDrawFocus)
                return true; // Skip drawing focus rectangle.
            // Without an earlier filter, false leaves default drawing for every other phase.
            return _previousFilter != null && _previousFilter.DrawElement(drawPhase, ref drawParams);
        }

        /// <summary>
        /// Gets the drawing phase to filter.
        /// </summary>
        /// <param name="drawParams"></param>
        /// <returns></returns>
        public DrawPhase GetPhasesToFilter(ref UIElementDrawParams drawParams)
        {
            var phasesToFilter = DrawPhase.BeforeDrawFocus;

            // The earlier filter's phases are merged in so it still gets called for what it asked
            // for.
            if (_previousFilter != null)
                phasesToFilter |= _previousFilter.GetPhasesToFilter(ref drawParams);

            return phasesToFilter;
        }

        #endregion
    }
}
