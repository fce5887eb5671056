/*
 * Throttles repeated navigation. Each action and parameter pair records when it was last
 * requested, and a repeat within one second is refused.
 */
using System;
using System.Collections.Generic;

namespace PRIRIREX.Remote.Navigation
{
    public static class NavigationSupressor
    {
        private static readonly TimeSpan executionDelay = TimeSpan.FromSeconds(1); //How fast can navigation actions be triggered
        private static Dictionary<string, DateTime> lastExecution = new Dictionary<string, DateTime>();

        public static bool CanNavigate(string action, string parameter = null)
        {
            var key = CreateKey(action, parameter);

            // The first request for a key is always allowed.
            if (lastExecution.ContainsKey(key) == false)
            {
                lastExecution[key] = DateTime.UtcNow;
                return true;
            }

            var last = lastExecution[key];
            // Every call resets the timestamp, whether or not it is allowed. Rapid repeated taps
            // therefore keep being refused until a full one-second gap occurs.
            lastExecution[key] = DateTime.UtcNow;

            return DateTime.UtcNow - last > executionDelay;
        }

        private static string CreateKey(string action, string parameter = null)
        {
            // A null or empty parameter maps to the action alone, and a null action becomes the
            // empty key.
            if (string.IsNullOrEmpty(parameter))
            {
                return action ?? "";
            }

            return $"{action}:{parameter}";
        }
    }
}
