namespace PRIRIREX.Remote
{
    /// <summary>
    /// Implemented by the platform head; the sender of the AppStarted, AppPaused and AppResume
    /// messages.
    /// </summary>
    public interface INativeApplication
    {
    }
}
