namespace Melretro.SQLdoctor.StandardClient
{
    /// <summary>
    /// Interface that allows a UI that launches an external UI for help to signal
    /// new web help display.
    /// </summary>
    internal interface IHelpTopicViewer
    {
        /// <summary>
        /// Tell the implementor to launch an external viewer that shows help for this UI.
        /// </summary>
        /// 
        /// <returns>boolean indicating success</returns>
        bool ShowHelpTopic();
    }
}
