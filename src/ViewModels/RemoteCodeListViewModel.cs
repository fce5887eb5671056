/*
 * A titled list of code view models that forms one group in the search lists.
 */
using System.Collections.Generic;

namespace PRIRIREX.Remote.ViewModels
{
    public class RemoteCodeListViewModel : List<RemoteCodeViewModel>
    {
        public string Title { get; set; }
    }
}
