/*
 * Flashlight contract: toggles the light asynchronously and reports whether it is currently on.
 */
using System.Threading.Tasks;

namespace PRIRIREX.Remote.Infrastructure.Services
{
    public interface IFlashlightService
    {
        Task ToggleOnOff();
        bool IsFlashlightOn { get; }

    }
}
