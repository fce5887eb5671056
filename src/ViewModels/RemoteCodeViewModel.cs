/*
 * Shows at most the first 20 characters of the description, then the code on a second line, so
 * "Reset" with code "123" becomes "Reset\n 123". The result is null when there is no description.
 */
using System;

namespace PRIRIREX.Remote.ViewModels
{
    public class RemoteCodeViewModel
    {
        public string Code { get; set; }
        public string Description { get; set; }

        public string FullDescription =>
            Description != null ? $"{Description.Substring(0, Math.Min(Description.Length, 20))}\n {Code}" : null;
    }
}
