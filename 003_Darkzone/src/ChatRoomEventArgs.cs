/*
 * Carries a chat room change for event handlers: the room type now in effect and the one it
 * replaced, both fixed when the object is built.
 */
using System;

public class ChatRoomEventArgs : EventArgs {
    private ChatRoomType roomType;
    private ChatRoomType prevRoomType;

    public ChatRoomEventArgs(ChatRoomType roomType, ChatRoomType prevRoomType) {
        this.roomType = roomType;
        this.prevRoomType = prevRoomType;
    }

    public ChatRoomType ChatRoomType {
        get { return roomType; }
    }

    public ChatRoomType PrevChatRoomType {
        get { return prevRoomType; }
    }
}
