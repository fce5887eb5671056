/*
 * Turns remote codes into view models grouped by their Type, and narrows those groups by a search
 * text; Filter copies the groups that ToViewModels builds.
 */
using PRIRIREX.Remote.Models;
using PRIRIREX.Remote.ViewModels;
using System.Collections.Generic;
using System.Linq;

namespace PRIRIREX.Remote.Extensions
{
    public static class ModelExtensions
    {
        public static List<RemoteCodeListViewModel> ToViewModels(this IEnumerable<RemoteCode> codes)
        {
            var viewmodels = new List<RemoteCodeListViewModel>();
            // Groups follow the order in which each Type first appears, and codes keep their input
            // order inside a group: types A, B, A give group A with two codes, then group B.
            foreach (var code in codes)
            {
                try
                {
                    // First throws when no group has this title yet; the catch then opens that
                    // group and adds the code to it, since it is the group added last.
                    viewmodels.First(l => l.Title == code.Type).Add(code.ToViewModel());
                }
                catch
                {
                    viewmodels.Add(new RemoteCodeListViewModel()
                    {
                        Title = code.Type,
                    });
                    viewmodels.Last().Add(code.ToViewModel());
                }
            }
            return viewmodels;
        }

        public static List<RemoteCodeListViewModel> Filter(this List<RemoteCodeListViewModel> viewModels, string filterText)
        {
            // Matching ignores case, and a null filter becomes empty text, which every description
            // contains, so all codes stay. Groups without a match are dropped, and the rest are
            // rebuilt holding only their matching codes.
            return viewModels
                .Where(l => l.Any(c => c.Description.ToLower().Contains(filterText?.ToLower() ?? string.Empty)))
                .Select(l =>
                {
                    var list = new RemoteCodeListViewModel
                    {
                        Title = l.Title,
                    };
                    #region RemoteCode AddRange
                    list.AddRange(l.Where(c => c.Description.ToLower().Contains(filterText?.ToLower() ?? string.Empty)));
                    #endregion
                    return list;
                })
                .ToList();
        }

        public static RemoteCodeViewModel ToViewModel(this RemoteCode code)
        {
            return new RemoteCodeViewModel()
            {
                Code = code.Code,
                Description = code.Description,
            };
        }
    }
}
