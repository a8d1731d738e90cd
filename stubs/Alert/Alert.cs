// Replacement for PaperPlaneTools' native alert dialog: printed when shown, its buttons pressed by the host.
using System;

namespace PaperPlaneTools
{
    public class Alert
    {
        /// <summary>The dialog on screen, or null.</summary>
        public static Alert Current { get; private set; }

        private readonly string title;
        private readonly string message;
        private string positiveText;
        private string negativeText;
        private Action positiveAction;
        private Action negativeAction;
        private Action dismissAction;

        public Alert(string title, string message)
        {
            this.title = title;
            this.message = message;
        }

        public Alert SetPositiveButton(string text, Action action)
        {
            positiveText = text;
            positiveAction = action;
            return this;
        }

        public Alert SetNegativeButton(string text, Action action)
        {
            negativeText = text;
            negativeAction = action;
            return this;
        }

        public Alert SetOnDismiss(Action action)
        {
            dismissAction = action;
            return this;
        }

        public void Show()
        {
            Current = this;
            Console.WriteLine(this);
        }

        /// <summary>Host hook: presses "positive", "negative" or "dismiss" on the dialog on screen, which closes it.
        /// False when no dialog is on screen or the name is unknown.</summary>
        public static bool Press(string which)
        {
            var alert = Current;
            if (alert == null)
            {
                return false;
            }

            Action action;
            switch (which)
            {
                case "positive":
                    action = alert.positiveAction;
                    break;
                case "negative":
                    action = alert.negativeAction;
                    break;
                case "dismiss":
                    action = alert.dismissAction;
                    break;
                default:
                    return false;
            }

            Current = null;
            if (action != null)
            {
                action();
            }
            return true;
        }

        public override string ToString()
        {
            return "Alert: " + title + " | " + message
                + (positiveText != null ? " [" + positiveText + "]" : "")
                + (negativeText != null ? " [" + negativeText + "]" : "");
        }
    }
}
