namespace Melretro.SQLdoctor.StandardClient.Controls.ServerView
{
    /// <summary>
    /// Possible states of an item in the list.
    /// </summary>
    public enum CheckListItemStatus
    {
        /// <summary>
        /// Status not known.
        /// </summary>
        Unknown,
        
        /// <summary>
        /// Requirement met or exceeded.
        /// </summary>
        Check,

        /// <summary>
        /// Requirement not met.
        /// </summary>
        Warning
    }
}
