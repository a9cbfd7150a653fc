/*
 * Describes one notification box button: its color, its localized caption key, and the result it
 * reports when clicked. Ok and Yes use orange and Accept. Cancel and No use blue and Cancel. Every
 * constructor ends in the three-argument one, which rejects a textTag that LanguageUtils does not
 * accept as a language entry.
 */
using System;
using BelsaNex.ClientUnity.Localization;
using BelsaNex.ClientUnity.UI;
using JetBrains.Annotations;

namespace MeltaTro.UI
{
    public class NotificationButtonStyle
    {
        public static NotificationButtonStyle DefaultButtonOk =
            new NotificationButtonStyle(NotificationBoxButtonColor.Orange,
                NotificationBoxButton.DefaultOkTag);

        public static NotificationButtonStyle DefaultButtonCancel = new NotificationButtonStyle(
            NotificationBoxButtonColor.Blue,
            NotificationBoxButton.DefaultCancelTag,
            NotificationBoxResult.Cancel);

        public static NotificationButtonStyle DefaultButtonYes =
            new NotificationButtonStyle(NotificationBoxButtonColor.Orange,
                NotificationBoxButton.DefaultYesTag);

        public static NotificationButtonStyle DefaultButtonNo = new NotificationButtonStyle(
            NotificationBoxButtonColor.Blue,
            NotificationBoxButton.DefaultNoTag,
            NotificationBoxResult.Cancel);

        /// <summary>
        /// The field initializers only take effect if a constructor skips these fields. Every
        /// constructor here chains to one that sets all three fields.
        /// </summary>
        public readonly NotificationBoxButtonColor color = NotificationBoxButtonColor.Orange;

        public readonly string textTag;

        public readonly NotificationBoxResult result = NotificationBoxResult.Accept;

        /// <summary>
        /// When no result is given, the result defaults to Accept.
        /// </summary>
        public NotificationButtonStyle(
            NotificationBoxButtonColor color,
            [LocalizationEntryChecked] [NotNull] string textTag
        ) : this(color, textTag, NotificationBoxResult.Accept)
        {
        }

        /// <summary>
        /// Uses orange and Accept, the same as DefaultButtonOk, but takes any caption key.
        /// </summary>
        public NotificationButtonStyle(
            [LocalizationEntryChecked] string textTag
        ) : this(NotificationBoxButtonColor.Orange, textTag, NotificationBoxResult.Accept)
        {
        }

        public NotificationButtonStyle(
            NotificationBoxButtonColor color,
            [LocalizationEntryChecked] [NotNull] string textTag,
            NotificationBoxResult result
        )
        {
            this.color = color;
            this.textTag = textTag;
            this.result = result;
            // The check runs after the fields are assigned, but a thrown exception still prevents
            // the object from being returned. If it throws while a static default is being built,
            // the type's initialization fails.
            if (!LanguageUtils.ValidateLanguageEntry(textTag, false))
            {
                throw new NotSupportedException("Text must be a translation entry");
            }
        }
    }
}
