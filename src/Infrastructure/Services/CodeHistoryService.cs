/*
 * Keeps a most-recent-first list of up to six used codes in preferences and maps it back to
 * catalog entries from the remote service.
 */
using PRIRIREX.Remote.Models;
using System.Collections.Generic;
using System.Linq;

namespace PRIRIREX.Remote.Infrastructure.Services
{
    public class CodeHistoryService : ICodeHistoryService
    {
        #region Fields
        private readonly IPreferencesService preferencesService;
        private readonly IRemoteService remoteService;
        #endregion

        #region Functions
        public CodeHistoryService(IPreferencesService preferencesService, IRemoteService remoteService)
        {
            this.preferencesService = preferencesService;
            this.remoteService = remoteService;
        }

        public List<RemoteCode> LastUsedCodes()
        {
            var codes = remoteService.GetCodes();
            // Each stored code is looked up in the current catalog in stored order; a stored code
            // with no match makes First throw.
            return preferencesService.LastUsedCodes.Select(x => codes.First(y => y.Code == x)).ToList();
        }

        public void SaveUsedCode(string code)
        {
            // Codes missing from the catalog are ignored. A repeat moves to the front: with
            // [A,B,C], saving B gives [B,A,C], and a seventh new code drops the oldest.
            if (remoteService.GetCodes().Any(x => x.Code == code))
            {
                var items = preferencesService.LastUsedCodes;

                if (items.Any(x => x == code))
                {
                    items.Remove(code);
                }

                items.Insert(0, code);
                preferencesService.LastUsedCodes = items.Take(6).ToList();
            }
        }
        #endregion
    }
}
