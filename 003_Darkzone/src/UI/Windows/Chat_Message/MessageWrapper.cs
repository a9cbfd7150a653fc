/*
 * Pairs a Message with a displayOriginal flag that each new wrapper starts false.
 */
using MeltaTro.Data;

namespace UI.Windows.Chat_Message {
	public class MessageWrapper {
		public Message message;
		public bool displayOriginal;

		public MessageWrapper(Message message) {
			this.message = message;
			displayOriginal = false;
		}
	}
}
