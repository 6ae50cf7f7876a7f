/*
 * Defines a scheduled event row with its type, state, serialized data, run time and run count.
 * ScheduledEventType is a typed enum with three fixed instances that can be compared directly with
 * the int EventType stored on a row. Two data classes hold a template name with one recipient, or
 * with lists of recipient emails and user IDs.
 */
using Newtonsoft.Json;
using SqlKata;
using System;
using System.Collections.Generic;

namespace ALRITRA.Core.Models.ScheduledEvent
{
    public class ScheduledEvent
    {
        public int EventID { get; set; }
        public int EventType { get; set; }
        public string EventName { get; set; }
        public int EventState { get; set; }
        public string EventData { get; set; }
        public DateTime EventRunTime { get; set; }
        public int RunCount { get; set; }
        public bool IsProcessed { get; set; }
    }

    public class ScheduledEventType
    {
        public static readonly ScheduledEventType SendEmailTemplateSimple = new ScheduledEventType(1, "SendEmailTemplateSimple");
        public static readonly ScheduledEventType SendMultiEmailTemplateSimple = new ScheduledEventType(2, "SendMultiEmailTemplateSimple");
        public static readonly ScheduledEventType DeleteUnmatchedAccount = new ScheduledEventType(3, "DeleteUnmatchedAccount");

        private readonly int value;
        private readonly string name;

        public int Value { get { return value; } }
        public string Name { get { return name; } }

        /// <summary>
        /// The constructor is private, so the three static fields are the only instances that
        /// exist.
        /// </summary>
        private ScheduledEventType(int value, string name)
        {
            this.value = value;
            this.name = name;
        }

        /// <summary>
        /// Comparison is defined only against int, in either order; for example,
        /// DeleteUnmatchedAccount == 3 is true. A null ScheduledEventType operand throws, because
        /// value is read from it directly.
        /// </summary>
        public static bool operator ==(ScheduledEventType lhs, int rhs)
        {
            return lhs.value == rhs;
        }

        public static bool operator !=(ScheduledEventType lhs, int rhs)
        {
            return !(lhs == rhs);
        }

        public static bool operator ==(int lhs, ScheduledEventType rhs)
        {
            return lhs == rhs.value;
        }

        public static bool operator !=(int lhs, ScheduledEventType rhs)
        {
            return !(lhs == rhs);
        }

        public override string ToString()
        {
            return this.name;
        }

        /// <summary>
        /// Equals compares the int value with obj, so it returns true for a boxed int of the same
        /// value, matching the int-based hash code below.
        /// </summary>
        public override bool Equals(object obj)
        {
            return this.value.Equals(obj);
        }

        public override int GetHashCode()
        {
            return this.value.GetHashCode();
        }


    }

    public class SimpleEmailTemplateEventData
    {
        public string TemplateName { get; set; }
        public string EmailTo { get; set; }
        public int UserIdTo { get; set; }

    }

    public class SimpleMultiEmailTemplateEventData
    {
        public string TemplateName { get; set; }
        public List<string> EmailTo { get; set; }
        public List<int> UsersTo { get; set; }

    }
}
