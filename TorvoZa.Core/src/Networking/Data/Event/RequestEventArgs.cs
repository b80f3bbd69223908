/*
 * Event data for a request: the request packet and its answer, which is null when the request
 * timed out without one.
 */
using System;
using TorvoZa.Networking.Data.Packet;

namespace TorvoZa.Networking.Data.Event
{
    public class RequestEventArgs : EventArgs
    {
        public RequestServerPacket Sender { get; }
        public IRequestAnswerClientPacket Answer { get; }

        public RequestEventArgs(RequestServerPacket Sender, IRequestAnswerClientPacket Answer)
        {
            this.Sender = Sender;
            this.Answer = Answer;
        }
    }
}
