// Stand-in for Acr.UserDialogs (not served here): written from this app's callers.
using System;
using System.Threading.Tasks;
using DeviceServices;

namespace Acr.UserDialogs
{
    public interface IUserDialogs
    {
        void Alert(string message);

        Task AlertAsync(string message);

        void Confirm(ConfirmConfig config);

        Task<bool> ConfirmAsync(string message);

        Task<PromptResult> PromptAsync(PromptConfig config);

        void Toast(string message);
    }

    /// <summary>
    /// No screen here: every dialog is recorded in DeviceLog and printed. A confirm is answered
    /// with ConfirmAnswer, a prompt with PromptAnswer (null means the user cancelled).
    /// </summary>
    public static class UserDialogs
    {
        private static readonly Lazy<IUserDialogs> _instance = new Lazy<IUserDialogs>(() => new RecordedUserDialogs());

        public static IUserDialogs Instance => _instance.Value;

        /// <summary>
        /// What the user taps on a confirm: true is the OK button.
        /// </summary>
        public static bool ConfirmAnswer { get; set; } = true;

        /// <summary>
        /// What the user types into a prompt and confirms; null cancels the prompt.
        /// </summary>
        public static string PromptAnswer { get; set; }
    }

    internal class RecordedUserDialogs : IUserDialogs
    {
        public void Alert(string message)
        {
            DeviceLog.Record("alert", message);
        }

        public Task AlertAsync(string message)
        {
            Alert(message);
            return Task.CompletedTask;
        }

        public void Confirm(ConfirmConfig config)
        {
            var answer = UserDialogs.ConfirmAnswer;
            DeviceLog.Record("confirm", $"{config.Message} [{config.OkText}/{config.CancelText}] -> {(answer ? "ok" : "cancel")}");
            config.OnAction?.Invoke(answer);
        }

        public Task<bool> ConfirmAsync(string message)
        {
            var answer = UserDialogs.ConfirmAnswer;
            DeviceLog.Record("confirm", $"{message} -> {(answer ? "ok" : "cancel")}");
            return Task.FromResult(answer);
        }

        public Task<PromptResult> PromptAsync(PromptConfig config)
        {
            var answer = UserDialogs.PromptAnswer;
            DeviceLog.Record("prompt", $"{config.Title} ({config.InputType}) -> {answer ?? "cancel"}");
            return Task.FromResult(new PromptResult(answer != null, answer ?? string.Empty));
        }

        public void Toast(string message)
        {
            DeviceLog.Record("toast", message);
        }
    }

    public class ConfirmConfig
    {
        public string Message { get; set; }

        public string OkText { get; set; }

        public string CancelText { get; set; }

        /// <summary>
        /// Called with true for OK and false for cancel.
        /// </summary>
        public Action<bool> OnAction { get; set; }
    }

    public class PromptConfig
    {
        public string Title { get; set; }

        public InputType InputType { get; set; }

        public string OkText { get; set; }

        public string CancelText { get; set; }

        public bool IsCancellable { get; set; }
    }

    public class PromptResult
    {
        public PromptResult(bool ok, string text)
        {
            Ok = ok;
            Text = text;
        }

        public bool Ok { get; }

        public string Text { get; }
    }

    public enum InputType
    {
        Phone
    }
}
