/*
 * Holds a text label paired with an Action callback; both properties can be reassigned after
 * construction.
 */
using System;
namespace JaltaRix
{
    public class AlertAction
    {
        public string Text { get; set; }
        public Action Action { get; set; }

        public AlertAction(string text, Action action)
        {
            Text = text;
            Action = action;
        }
    }
}
