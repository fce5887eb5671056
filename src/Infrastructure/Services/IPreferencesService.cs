/*
 * Stored user preferences: whether advanced mode is enabled, and the list of last used codes.
 */
using System.Collections.Generic;

namespace PRIRIREX.Remote.Infrastructure.Services
{
    public interface IPreferencesService
    {
        bool IsAdvancedModeEnabled { get; set; }
        List<string> LastUsedCodes { get; set; }

    }
}
