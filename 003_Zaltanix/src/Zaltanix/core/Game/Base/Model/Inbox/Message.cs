/*
 * Data for one inbox message, whose raw type string GetType converts to the nested MessageType
 * enum through the Parse extension.
 */
using System.Linq;
using zaltanix.corebase;
using zaltanix.coreserver.calls.gachas;
using Zaltanix.Lang;
using UnityEngine;

namespace Zaltanix.Core.Game.Base.Model.Inbox
{
    public class Message
    {
        public string id;
        public string from;
        public string type;

        public MessageType GetType()
        {
            return type.Parse<MessageType>();
        }

        public TextType title;
        public int expiration;
        public BodyType body;
        public string gacha;

        public enum MessageType
        {
            /// <summary>
            /// NONE is the first member, so it is the enum's default value.
            /// </summary>
            NONE,
            MESSAGE,
            REWARDS,
            GACHA,
            FRIEND_REQUEST,
            MESSAGE_FROM,
        }
    }
}
