/*
 * Plain data holder that pairs a code string with its type and description.
 */
namespace PRIRIREX.Remote.Models
{
    public class RemoteCode
    {
        public string Type { get; set; }
        public string Code { get; set; }
        public string Description { get; set; }
    }
}
