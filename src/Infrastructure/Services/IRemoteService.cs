/*
 * Supplies the standard remote code list and, separately, the advanced-mode code list.
 */
using PRIRIREX.Remote.Models;
using System.Collections.Generic;

namespace PRIRIREX.Remote.Infrastructure.Services
{
    public interface IRemoteService
    {
        List<RemoteCode> GetCodes();
        List<RemoteCode> GetAdvancedCodes();
    }
}
