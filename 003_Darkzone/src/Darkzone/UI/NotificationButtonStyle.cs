/*
 * Describes a message box button as a color, a translation tag and the MessageBoxResult it
 * produces, with four shared defaults. The affirmative defaults are orange and give Ok; the
 * negative ones are blue and give Cancel.
 */
using BelsaNex.ClientUnity.Localization;
using System;

namespace Darkzone.UI
{
    public class NotificationButtonStyle
    {
        public static NotificationButtonStyle DefaultButtonOk = new NotificationButtonStyle(NotificationButtonColor.Orange,
            NotificationButton.DefaultOkTag, MessageBoxResult.Ok);
        public static NotificationButtonStyle DefaultButtonCancel = new NotificationButtonStyle(NotificationButtonColor.Blue,
            NotificationButton.DefaultCancelTag, MessageBoxResult.Cancel);
        public static NotificationButtonStyle DefaultButtonYes = new NotificationButtonStyle(NotificationButtonColor.Orange,
            NotificationButton.DefaultYesTag, MessageBoxResult.Ok);
        public static NotificationButtonStyle DefaultButtonNo = new NotificationButtonStyle(NotificationButtonColor.Blue,
            NotificationButton.DefaultNoTag, MessageBoxResult.Cancel);

        public readonly NotificationButtonColor color;
        public readonly string textTag;
        public readonly MessageBoxResult result;

        /// <summary>
        /// Both shorter constructors default the result to Ok, and the tag-only one also defaults
        /// the color to orange.
        /// </summary>
        public NotificationButtonStyle(NotificationButtonColor color, string textTag) : this(color, textTag, MessageBoxResult.Ok)
        {

        }

        public NotificationButtonStyle(string textTag) : this(NotificationButtonColor.Orange, textTag, MessageBoxResult.Ok)
        {

        }

        public NotificationButtonStyle(NotificationButtonColor color, string textTag, MessageBoxResult result)
        {
            this.color = color;
            this.textTag = textTag;
            this.result = result;
            // The tag must be a known language entry, otherwise construction throws
            // NotSupportedException. For the static defaults this runs during type initialization,
            // so an invalid default tag makes the first use of the type fail with a
            // TypeInitializationException.
            if (!LanguageUtils.ValidateLanguageEntry(textTag, false))
            {
                throw new NotSupportedException("Text must be a translation entry");
            }
        }
    }
}
