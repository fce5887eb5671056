// Stand-in for Acr.UserDialogs (not served here): an alert is written as a line to standard
// output, since no screen shows it.
using System;

namespace Acr.UserDialogs
{
    public interface IUserDialogs
    {
        void Alert(string message, string title, string okText);
    }

    public class UserDialogs : IUserDialogs
    {
        public static IUserDialogs Instance { get; } = new UserDialogs();

        public void Alert(string message, string title, string okText) => Console.WriteLine($"{title} {message}");
    }
}
