/*
 * Records each used code string and returns the recently used codes as RemoteCode models.
 */
using PRIRIREX.Remote.Models;
using System.Collections.Generic;

namespace PRIRIREX.Remote.Infrastructure.Services
{
    public interface ICodeHistoryService
    {
        List<RemoteCode> LastUsedCodes();

        void SaveUsedCode(string code);
    }
}
