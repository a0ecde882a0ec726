// Stand-in for the vendor bridge message (PELMEDEX.ThinBridge.Message): a type code, routing ids and a binary payload.
using System;
using System.Threading;

namespace PELMEDEX.ThinBridge
{
	public class Message
	{
		/// <summary>Bridge-level message types; values lie above the numeric request codes.</summary>
		public enum Type : long
		{
			Name_Values_Response = 1000, Connection_Event, Lost_Sequence, Status_Notify_Event, Table_List_Add, Table_List_Edit,
			Table_List_Clear, Table_List_Reload, Table_List_Delete, Watch_Event_Created, Watch_Event, Watch_Status_Changed,
			Watch_Queue_State, Time_Change_Event, Profile_Change_Event, Applied_Classification_Event, Queue_Statistic_Change_Event,
			Agent_Queue_Statistic_Change_Event, Keyexchange_AES_Encrypt_Event, Queue_Last_Interaction, Queue_Watch_Record_On_Queue,
			Queue_Lost_Rights, Auto_Answered_Interaction_Event, Before_Action_Occurs, After_Action_Occurs, Call_Made_Event,
			Client_Memo_Event, Client_Memo_Deleted, Voicemail_Notifier_Event, Call_History_Item_Added_Event, Screen_Pop_Received_Event,
			Voicemail_Progress_Finished, Voicemail_Greeting_Finished, Station_Info_Request_1, Station_Info_Request_2
		}

		/// <summary>Object type of the client session messages.</summary>
		public const int SessionObjectType = 169;
		static int s_Correlation;

		public Message(long p_Type)
		{
			MessageType = p_Type;
			ObjectType = SessionObjectType;
			EventID = (int)p_Type;
			CorrelationID = Interlocked.Increment(ref s_Correlation);
		}

		public long MessageType;
		public int ObjectType;
		public int ObjectID;
		public int EventID;
		public int CorrelationID;
		public readonly MessagePayload Payload = new MessagePayload();

		/// <summary>A reply of the same type and correlation id, with an empty payload.</summary>
		public Message CreateReply()
		{
			Message reply = new Message(MessageType);
			reply.EventID = EventID;
			reply.ObjectID = ObjectID;
			reply.CorrelationID = CorrelationID;
			return reply;
		}

		/// <summary>An event pushed by the server: routed as <paramref name="p_Type"/>, dispatched on <paramref name="p_EventId"/>.</summary>
		public static Message CreateEvent(Type p_Type, int p_EventId)
		{
			Message evt = new Message((long)p_Type);
			evt.EventID = p_EventId;
			return evt;
		}

		public override string ToString()
		{
			return string.Format("[Message type={0} object={1}/{2} event={3} corr={4} bytes={5}]", MessageType, ObjectType, ObjectID, EventID, CorrelationID, Payload.GetBytes().Length);
		}
	}
}
