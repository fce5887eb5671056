/*
 * Reads the standard and advanced code catalogs from JSON files embedded in the assembly, once, at
 * construction, and serves those same lists to every caller.
 */
using PRIRIREX.Remote.Models;
using Newtonsoft.Json;
using System.Collections.Generic;
using System.IO;
using System.Reflection;

namespace PRIRIREX.Remote.Infrastructure.Services
{
    public class RemoteService : IRemoteService
    {
        #region Constructor
        public RemoteService()
        {
            // Both loads run in the constructor, so a missing resource or bad JSON makes
            // construction itself fail rather than a later GetCodes call.
            Codes = LoadCodes();
            AdvancedCodes = LoadAdvancedCodes();
        }
        #endregion

        #region Functions
        private List<RemoteCode> LoadAdvancedCodes()
        {
            var assembly = typeof(RemoteService).GetTypeInfo().Assembly;
            // The name must match the embedded resource exactly; otherwise the stream is null and
            // the StreamReader constructor throws.
            Stream stream = assembly.GetManifestResourceStream("PRIRIREX.Remote.Data.codes_advanced.json");
            string text = "";
            using (var reader = new System.IO.StreamReader(stream))
            {
                text = reader.ReadToEnd();
            }

            return JsonConvert.DeserializeObject<List<RemoteCode>>(text);
        }

        private List<RemoteCode> LoadCodes()
        {
            var assembly = typeof(RemoteService).GetTypeInfo().Assembly;
            Stream stream = assembly.GetManifestResourceStream("PRIRIREX.Remote.Data.codes.json");
            string text = "";
            using (var reader = new System.IO.StreamReader(stream))
            {
                text = reader.ReadToEnd();
            }

            return JsonConvert.DeserializeObject<List<RemoteCode>>(text);
        }

        /// <summary>
        /// Returns the one cached list, so any change a caller makes to it is seen by all later
        /// callers.
        /// </summary>
        public List<RemoteCode> GetCodes() => Codes;

        public List<RemoteCode> GetAdvancedCodes() => AdvancedCodes;
        #endregion

        #region Properties
        private List<RemoteCode> Codes { get; }
        private List<RemoteCode> AdvancedCodes { get; }
        #endregion
    }
}
