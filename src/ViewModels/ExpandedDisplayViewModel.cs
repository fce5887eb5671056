namespace PRIRIREX.Remote.ViewModels
{
    public class ExpandedDisplayViewModel
    {
        /// <summary>
        /// DialViewModel sets this to itself. It is typed object, so callers must cast.
        /// </summary>
        public object ParentViewModel { get; set; }
    }
}
