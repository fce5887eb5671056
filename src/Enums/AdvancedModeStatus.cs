/*
 * Two-state flag recording whether advanced mode is currently off or on.
 */
namespace PRIRIREX.Remote.Enums
{
    public enum AdvancedModeStatus
    {
        Disabled,
        Enabled
    }
}
