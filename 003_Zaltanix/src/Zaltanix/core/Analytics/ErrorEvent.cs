/*
 * Analytics event carrying a name, a severity and a message. Unlike Name and Severity, Message is
 * a mutable field.
 */
namespace Zaltanix.Core.Analytics
{
    public class ErrorEvent : IEvent
    {
        public readonly string Name;
        public readonly ESeverity Severity;
        public string Message;
        public ErrorEvent(string name, ESeverity severity, string message)
        {
            Name = name;
            Severity = severity;
            Message = message;
        }

        public enum ESeverity
        {
            Info,
            Warning,
            Error,
            Critical,
            Debug
        }
    }
}
