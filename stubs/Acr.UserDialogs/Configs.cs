// Stands in for Acr.UserDialogs, which no registry here serves.
using System;
using System.Collections.Generic;

namespace Acr.UserDialogs
{
    public class AlertConfig
    {
        public string Title { get; set; }

        public string Message { get; set; }

        public string OkText { get; set; } = "Ok";

        /// <summary>Runs once the alert is answered.</summary>
        public Action OnAction { get; set; }

        public AlertConfig SetTitle(string title)
        {
            Title = title;
            return this;
        }

        public AlertConfig SetMessage(string message)
        {
            Message = message;
            return this;
        }

        public AlertConfig SetAction(Action action)
        {
            OnAction = action;
            return this;
        }
    }

    public class ConfirmConfig
    {
        public string Title { get; set; }

        public string Message { get; set; }

        public string OkText { get; set; } = "Ok";

        public string CancelText { get; set; } = "Cancel";

        /// <summary>Runs with the answer: true for OkText, false for CancelText.</summary>
        public Action<bool> OnAction { get; set; }
    }

    internal class ActionSheetOption
    {
        public ActionSheetOption(string text, Action action = null, string icon = null)
        {
            Text = text;
            Action = action;
            ItemIcon = icon;
        }

        public string Text { get; set; }

        public Action Action { get; set; }

        public string ItemIcon { get; set; }
    }

    /// <summary>A list of choices; the chosen one's Action runs.</summary>
    public class ActionSheetConfig
    {
        public string Title { get; set; }

        public string Message { get; set; }

        internal IList<ActionSheetOption> Options { get; } = new List<ActionSheetOption>();

        internal ActionSheetOption Cancel { get; private set; }

        internal ActionSheetOption Destructive { get; private set; }

        public ActionSheetConfig SetTitle(string title)
        {
            Title = title;
            return this;
        }

        public ActionSheetConfig SetMessage(string message)
        {
            Message = message;
            return this;
        }

        public ActionSheetConfig Add(string text, Action action = null, string icon = null)
        {
            Options.Add(new ActionSheetOption(text, action, icon));
            return this;
        }

        public ActionSheetConfig SetCancel(string text = null, Action action = null, string icon = null)
        {
            Cancel = new ActionSheetOption(text ?? "Cancel", action, icon);
            return this;
        }

        public ActionSheetConfig SetDestructive(string text, Action action = null, string icon = null)
        {
            Destructive = new ActionSheetOption(text, action, icon);
            return this;
        }
    }

    /// <summary>
    /// Only Default and Name exist in this stub; the library's InputType also has kinds such as
    /// Email, Number, Password and Phone.
    /// </summary>
    public enum InputType
    {
        Default,
        Name
    }

    public class PromptConfig
    {
        public string Title { get; set; }

        /// <summary>The text the entry starts with.</summary>
        public string Text { get; set; }

        public string Placeholder { get; set; }

        public string OkText { get; set; } = "Ok";

        public string CancelText { get; set; } = "Cancel";

        public bool IsCancellable { get; set; } = true;

        public int? MaxLength { get; set; }

        public InputType InputType { get; set; }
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

    public enum ToastPosition
    {
        Top,
        Bottom
    }

    public class ToastConfig
    {
        public ToastConfig(string message)
        {
            Message = message;
        }

        public string Message { get; set; }

        public ToastPosition Position { get; set; } = ToastPosition.Bottom;

        public TimeSpan Duration { get; set; } = TimeSpan.FromSeconds(3);

        public System.Drawing.Color? MessageTextColor { get; set; }

        public System.Drawing.Color? BackgroundColor { get; set; }

        public string Icon { get; set; }
    }

    /// <summary>
    /// Only Clear exists in this stub, unlike the library's MaskType, which also offers Black,
    /// Gradient and None.
    /// </summary>
    public enum MaskType
    {
        Clear
    }
}
