/*
 * Returns raw content for messages the current player sent, otherwise content in the player's
 * language.
 */
namespace MeltaTro.Data
{
	public static class IMessageExtensions
	{
		public static string GetCorrectLanguageContent(this IMessage message)
		{
			Player player = Player.GetCurrentPlayer();

			if (message.Sender == player.UniqueId)
			{
				return message.Content;
			}

			return message.GetContentForLanguage(player.Language);
		}
	}
}
