// Stand-in for Acr.UserDialogs (not served by any registry here): the dialogs the app calls
// write one line each to the console, as the phone would show them. An alert is taken as
// acknowledged at once, so AlertConfig.OnAction runs.
using System;
using System.Threading.Tasks;

namespace Acr.UserDialogs
{
    public enum MaskType
    {
        Black,
        None
    }

    public class AlertConfig
    {
        public string Title { get; set; }
        public string Message { get; set; }
        public string OkText { get; set; }
        public Action OnAction { get; set; }
    }

    public interface IUserDialogs
    {
        IDisposable Alert(string message, string title = null, string okText = null);
        IDisposable Alert(AlertConfig config);
        Task AlertAsync(string message, string title = null, string okText = null);
        /// <summary>
        /// In this stub dismissTimer is ignored and nothing ever hides the toast; it is only one
        /// console line. Acr.UserDialogs instead dismisses the toast once that time has passed.
        /// </summary>
        IDisposable Toast(string title, TimeSpan? dismissTimer = null);
        IDisposable Loading(string title = null, Action onCancel = null, string cancelText = null, bool show = true, MaskType? maskType = null);
        void ShowLoading(string title = null, MaskType? maskType = null);
        void HideLoading();
    }

    public static class UserDialogs
    {
        public static IUserDialogs Instance { get; } = new UserDialogsImpl();
    }

    class UserDialogsImpl : IUserDialogs
    {
        public IDisposable Alert(string message, string title = null, string okText = null)
        {
            Console.WriteLine(string.IsNullOrEmpty(title) ? $"[Alert] {message}" : $"[Alert] {title}: {message}");
            return new Handle(null);
        }

        public IDisposable Alert(AlertConfig config)
        {
            Alert(config.Message, config.Title, config.OkText);
            config.OnAction?.Invoke();
            return new Handle(null);
        }

        public Task AlertAsync(string message, string title = null, string okText = null)
        {
            Alert(message, title, okText);
            return Task.CompletedTask;
        }

        public IDisposable Toast(string title, TimeSpan? dismissTimer = null)
        {
            Console.WriteLine($"[Toast] {title}");
            return new Handle(null);
        }

        /// <summary>
        /// In this stub onCancel, cancelText and maskType are ignored, so no cancel button is ever
        /// offered. In Acr.UserDialogs the loading dialog shows a cancel button that calls
        /// onCancel.
        /// </summary>
        public IDisposable Loading(string title = null, Action onCancel = null, string cancelText = null, bool show = true, MaskType? maskType = null)
        {
            if (show)
                ShowLoading(title, maskType);
            return new Handle(HideLoading);
        }

        public void ShowLoading(string title = null, MaskType? maskType = null)
        {
            Console.WriteLine($"[Loading] {title}");
        }

        public void HideLoading()
        {
            Console.WriteLine("[Loading] hidden");
        }

        // What the dialog calls return; disposing a Loading handle hides the spinner.
        class Handle : IDisposable
        {
            Action onDispose;
            public Handle(Action onDispose) { this.onDispose = onDispose; }
            public void Dispose() { onDispose?.Invoke(); onDispose = null; }
        }
    }
}
