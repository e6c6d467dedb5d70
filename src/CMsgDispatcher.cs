using System.Collections.Generic;

namespace CoffeeBean
{
    /// <summary>
    /// Message bus: one handler per receiver and message type. The handler takes the dispatched
    /// arguments as one object[]; a method declared as M(object) receives that array as its object.
    /// </summary>
    public static class CMsgDispatcher
    {
        public delegate void MsgHandler(params object[] args);

        private static readonly Dictionary<ECustomMessageType, Dictionary<IMsgReceiver, MsgHandler>> handlers =
            new Dictionary<ECustomMessageType, Dictionary<IMsgReceiver, MsgHandler>>();

        public static void AddMessageHandler(IMsgReceiver receiver, ECustomMessageType type, MsgHandler handler)
        {
            if (!handlers.TryGetValue(type, out Dictionary<IMsgReceiver, MsgHandler> receivers))
            {
                receivers = new Dictionary<IMsgReceiver, MsgHandler>();
                handlers.Add(type, receivers);
            }
            receivers[receiver] = handler;
        }

        public static void RemoveMessageHandler(IMsgReceiver receiver, ECustomMessageType type)
        {
            if (handlers.TryGetValue(type, out Dictionary<IMsgReceiver, MsgHandler> receivers))
            {
                receivers.Remove(receiver);
            }
        }

        public static void DispatchMessage(IMsgSender sender, ECustomMessageType type, params object[] args)
        {
            if (!handlers.TryGetValue(type, out Dictionary<IMsgReceiver, MsgHandler> receivers))
            {
                return;
            }
            // A copy, so handlers may add or remove listeners while the message is delivered.
            foreach (MsgHandler handler in new List<MsgHandler>(receivers.Values))
            {
                handler(args);
            }
        }
    }
}
