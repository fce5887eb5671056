/*
 * Carries a string of keys as a plain data object with no logic.
 */
namespace PRIRIREX.Remote.Infrastructure.Messaging
{
    public class SendKeysToDial
    {
        public string Keys { get; set; }
    }
}
