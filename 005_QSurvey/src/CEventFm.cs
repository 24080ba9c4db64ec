/*
 * Acts as a static message hub: parts of the program that never reference each other talk by
 * subscribing to and raising events held here. Every event follows the same pattern: a private
 * delegate field, add and remove accessors that combine or remove handlers under a lock, and a
 * static method that calls that field if anyone is subscribed. A raising method runs its handlers
 * on the caller's thread, one after another, before it returns. No state is shared between the
 * events beyond the lock taken by the accessors.
 */
using System;
using System.Runtime.CompilerServices;

namespace QSurvey
{
	public static class CEventFm
	{
		/// <summary>
		/// MethodImplOptions.Synchronized on a static accessor locks on the type object, so every
		/// add and remove in this class takes one shared lock, and two subscriptions made at once
		/// cannot lose each other.
		/// </summary>
		public delegate void SendMessage(string str);
		private static CEventFm.SendMessage sendMessageHandler;
		public static event CEventFm.SendMessage sendEvent
		{
			[MethodImpl(MethodImplOptions.Synchronized)]
			add
			{
				// Delegate.Combine appends to the invocation list, so subscribing the same handler
				// twice makes it run twice for each message.
				CEventFm.sendMessageHandler = (CEventFm.SendMessage)Delegate.Combine(CEventFm.sendMessageHandler, value);
			}
			[MethodImpl(MethodImplOptions.Synchronized)]
			remove
			{
				// Delegate.Remove drops the last matching entry only; an unknown handler leaves
				// the list unchanged, and removing the last handler sets the field back to null,
				// which the raiser checks for.
				CEventFm.sendMessageHandler = (CEventFm.SendMessage)Delegate.Remove(CEventFm.sendMessageHandler, value);
			}
		}
		/// <summary>
		/// With no subscribers the message is dropped silently. Otherwise handlers run in
		/// subscription order, and if one throws, the later ones do not run and the exception
		/// reaches the caller of DoSendMessage.
		/// </summary>
		public static void DoSendMessage(string str)
		{
			if (CEventFm.sendMessageHandler != null)
			{
				CEventFm.sendMessageHandler(str);
			}
		}

	    /// <summary>
	    /// The battery byte is passed to handlers exactly as given; no range is checked here.
	    /// </summary>
	    public delegate void SendBattery(byte bat);
	    private static CEventFm.SendBattery sendBatteryHandler;
	    public static event CEventFm.SendBattery batEvent
	    {
	        [MethodImpl(MethodImplOptions.Synchronized)]
	        add
	        {
	            CEventFm.sendBatteryHandler = (CEventFm.SendBattery)Delegate.Combine(CEventFm.sendBatteryHandler, value);
	        }
	        [MethodImpl(MethodImplOptions.Synchronized)]
	        remove
	        {
	            CEventFm.sendBatteryHandler = (CEventFm.SendBattery)Delegate.Remove(CEventFm.sendBatteryHandler, value);
	        }
	    }
	    public static void DoSendBattery(byte bat)
	    {
	        if (CEventFm.sendBatteryHandler != null)
	        {
	            CEventFm.sendBatteryHandler(bat);
	        }
	    }

		// The object kinds of FrmDwList's uploads: a feature's attributes, a whole feature.
		public const string MapPropertyEvt = "MapPropertyEvt";
		public const string MapEntityEvt = "MapEntityEvt";

		public delegate void UpGISData(string ObjType, byte[] upData);
		private static CEventFm.UpGISData upGisDataHandler;
		public static event CEventFm.UpGISData upGisData
		{
			[MethodImpl(MethodImplOptions.Synchronized)]
			add
			{
				CEventFm.upGisDataHandler = (CEventFm.UpGISData)Delegate.Combine(CEventFm.upGisDataHandler, value);
			}
			[MethodImpl(MethodImplOptions.Synchronized)]
			remove
			{
				CEventFm.upGisDataHandler = (CEventFm.UpGISData)Delegate.Remove(CEventFm.upGisDataHandler, value);
			}
		}
		/// <summary>
		/// The byte array is passed by reference, so every handler and the caller see the same
		/// array, and a change made by one handler is visible to the handlers after it.
		/// </summary>
		public static void DoUpGISData(string ObjType, byte[] obj)
		{
			if (CEventFm.upGisDataHandler != null)
			{
				CEventFm.upGisDataHandler(ObjType, obj);
			}
		}

		public delegate void AnswerUpGIS(string objType, string answer, byte[] answerMsg);
		private static CEventFm.AnswerUpGIS answerUpGisHandler;
		public static event CEventFm.AnswerUpGIS answerUpGis
		{
			[MethodImpl(MethodImplOptions.Synchronized)]
			add
			{
				CEventFm.answerUpGisHandler = (CEventFm.AnswerUpGIS)Delegate.Combine(CEventFm.answerUpGisHandler, value);
			}
			[MethodImpl(MethodImplOptions.Synchronized)]
			remove
			{
				CEventFm.answerUpGisHandler = (CEventFm.AnswerUpGIS)Delegate.Remove(CEventFm.answerUpGisHandler, value);
			}
		}
		/// <summary>
		/// Both strings and the array are forwarded as given, including null, in the same order to
		/// every handler.
		/// </summary>
		public static void DoAnswerUpGIS(string objType, string answer,byte[] AnswerMsg)
		{
			if (CEventFm.answerUpGisHandler != null)
			{
				CEventFm.answerUpGisHandler(objType, answer,AnswerMsg);
			}
		}

		public delegate void GetAttAnswer(byte getAnswer);
		private static CEventFm.GetAttAnswer getAttHandler;
		public static event CEventFm.GetAttAnswer getAtt
		{
			[MethodImpl(MethodImplOptions.Synchronized)]
			add
			{
				CEventFm.getAttHandler = (CEventFm.GetAttAnswer)Delegate.Combine(CEventFm.getAttHandler, value);
			}
			[MethodImpl(MethodImplOptions.Synchronized)]
			remove
			{
				CEventFm.getAttHandler = (CEventFm.GetAttAnswer)Delegate.Remove(CEventFm.getAttHandler, value);
			}
		}
		/// <summary>
		/// Handlers receive the same byte value in subscription order, the same way DoSendBattery
		/// delivers its value.
		/// </summary>
		public static void DoGetAttAns(byte getAnswer)
		{
			if (CEventFm.getAttHandler != null)
			{
				CEventFm.getAttHandler(getAnswer);
			}
		}

	
		public delegate void GetUpdate();
		private static CEventFm.GetUpdate getUpdateHandler;
		public static event CEventFm.GetUpdate getUpdate
		{
			[MethodImpl(MethodImplOptions.Synchronized)]
			add
			{
				CEventFm.getUpdateHandler = (CEventFm.GetUpdate)Delegate.Combine(CEventFm.getUpdateHandler, value);
			}
			[MethodImpl(MethodImplOptions.Synchronized)]
			remove
			{
				CEventFm.getUpdateHandler = (CEventFm.GetUpdate)Delegate.Remove(CEventFm.getUpdateHandler, value);
			}
		}
		/// <summary>
		/// CloseEditLyr is the raiser of the getUpdate event, despite its name; it passes no data.
		/// </summary>
		public static void CloseEditLyr()
		{
			if (CEventFm.getUpdateHandler != null)
			{
				CEventFm.getUpdateHandler();
			}
		}


		public delegate void ResetNet();
		private static CEventFm.ResetNet resetNetHandler;
		public static event CEventFm.ResetNet resetNet
		{
			[MethodImpl(MethodImplOptions.Synchronized)]
			add
			{
				CEventFm.resetNetHandler = (CEventFm.ResetNet)Delegate.Combine(CEventFm.resetNetHandler, value);
			}
			[MethodImpl(MethodImplOptions.Synchronized)]
			remove
			{
				CEventFm.resetNetHandler = (CEventFm.ResetNet)Delegate.Remove(CEventFm.resetNetHandler, value);
			}
		}
		/// <summary>
		/// ResetNetOk raises resetNet and carries no data.
		/// </summary>
		public static void ResetNetOk()
		{
			if (CEventFm.resetNetHandler != null)
			{
				CEventFm.resetNetHandler();
			}
		}


		public delegate void NetOff(byte bytType);
		private static CEventFm.NetOff netOffHandler;
		public static event CEventFm.NetOff netOff
		{
			[MethodImpl(MethodImplOptions.Synchronized)]
			add
			{
				CEventFm.netOffHandler = (CEventFm.NetOff)Delegate.Combine(CEventFm.netOffHandler, value);
			}
			[MethodImpl(MethodImplOptions.Synchronized)]
			remove
			{
				CEventFm.netOffHandler = (CEventFm.NetOff)Delegate.Remove(CEventFm.netOffHandler, value);
			}
		}
		/// <summary>
		/// NetOffStatus raises netOff with bytType unchanged.
		/// </summary>
		public static void NetOffStatus(byte bytType)
		{
			if (CEventFm.netOffHandler != null)
			{
				CEventFm.netOffHandler(bytType);
			}
		}

		public delegate void RequestData(byte bytType, string[][] str_RequestData);
		private static CEventFm.RequestData requestDataHandler;
		public static event CEventFm.RequestData requestData
		{
			[MethodImpl(MethodImplOptions.Synchronized)]
			add
			{
				CEventFm.requestDataHandler = (CEventFm.RequestData)Delegate.Combine(CEventFm.requestDataHandler, value);
			}
			[MethodImpl(MethodImplOptions.Synchronized)]
			remove
			{
				CEventFm.requestDataHandler = (CEventFm.RequestData)Delegate.Remove(CEventFm.requestDataHandler, value);
			}
		}
		/// <summary>
		/// The jagged array and its inner arrays are shared with every handler rather than copied,
		/// so one handler changing an entry affects what later handlers read.
		/// </summary>
		public static void DoRequestData(byte bytType, string[][] strRequestData)
		{
			if (CEventFm.requestDataHandler != null)
			{
				CEventFm.requestDataHandler(bytType, strRequestData);
			}
		}

		public delegate void ResponSMSData(byte[] bytSMSData);
		private static CEventFm.ResponSMSData responSmsDataHandler;
		public static event CEventFm.ResponSMSData responSMSData
		{
			[MethodImpl(MethodImplOptions.Synchronized)]
			add
			{
				CEventFm.responSmsDataHandler = (CEventFm.ResponSMSData)Delegate.Combine(CEventFm.responSmsDataHandler, value);
			}
			[MethodImpl(MethodImplOptions.Synchronized)]
			remove
			{
				CEventFm.responSmsDataHandler = (CEventFm.ResponSMSData)Delegate.Remove(CEventFm.responSmsDataHandler, value);
			}
		}
		/// <summary>
		/// A null array is forwarded unchanged; any check falls to the handlers.
		/// </summary>
		public static void DoResponSMSData(byte[] bytSMSData)
		{
			if (CEventFm.responSmsDataHandler != null)
			{
				CEventFm.responSmsDataHandler(bytSMSData);
			}
		}

		public delegate void ReceiveEmail(string strPath);
		private static CEventFm.ReceiveEmail receiveEmailHandler;
		public static event CEventFm.ReceiveEmail receiveEmail
		{
			[MethodImpl(MethodImplOptions.Synchronized)]
			add
			{
				CEventFm.receiveEmailHandler = (CEventFm.ReceiveEmail)Delegate.Combine(CEventFm.receiveEmailHandler, value);
			}
			[MethodImpl(MethodImplOptions.Synchronized)]
			remove
			{
				CEventFm.receiveEmailHandler = (CEventFm.ReceiveEmail)Delegate.Remove(CEventFm.receiveEmailHandler, value);
			}
		}
		/// <summary>
		/// Only the path string travels through the event; nothing here checks that it exists.
		/// </summary>
		public static void DoReceiveEmail(string strPath)
		{
			if (CEventFm.receiveEmailHandler != null)
			{
				CEventFm.receiveEmailHandler(strPath);
			}
		}
	}
}
