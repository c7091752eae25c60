/*
 * Message bus component: SendMsg and InsertMsg queue an id and parameter under a lock, and Update
 * dispatches them through an EventSystem keyed by object ids. With executeRightNow, listeners are
 * triggered synchronously instead. Listener exceptions are logged by EventSystem, not rethrown.
 */
using UnityEngine;
using System.Collections.Generic;

namespace ZalvaNo
{
	public class MsgModule : MonoBehaviour
	{

		private List<Message> msgQueue = new List<Message>();
		private EventSystem<object> eventSystem = new EventSystem<object>();

		// method
		public static MsgModule Create(string name)
		{
			// Builds a separate standalone GameObject, independent of the shared module that
			// MsgDispatch uses.
			GameObject go = new GameObject();
			if(name != null)
				go.name = name;
			return go.AddComponent<MsgModule>();
		}

		public static void Destroy(MsgModule msgModule)
		{
			GameObject.Destroy(msgModule.gameObject);
		}

		public void Clear()
		{
			this.ClearMsg();
			this.ClearListener();
		}

		public void ClearListener()
		{
			// Replacing the EventSystem drops every listener at once; queued messages remain but
			// will find no listeners.
			this.eventSystem = new EventSystem<object>();
		}

		public void ClearMsg()
		{
			// Every access to msgQueue goes through this lock, so messages can be queued from
			// other threads while Update drains the queue on the main thread.
			lock(this.msgQueue)
			{
				this.msgQueue.Clear();
			}
		}

		public void AddListener(object id, System.Action<object> action)
		{
			this.eventSystem.AddListener<object>(id, action);
		}
		
		public void RemoveListener(object id, System.Action<object> action)
		{
			this.eventSystem.RemoveListener<object>(id, action);
		}
		
		public void SendMsg(object id, object param)
		{
			this.SendMsg(id, param, false);
		}

		public void SendMsg(object id, object param, bool executeRightNow)
		{
			if(executeRightNow)
			{
				this.eventSystem.Trigger<object>(id, param);
				return;
			}
			
			lock(this.msgQueue)
			{
				this.msgQueue.Add(new Message(id, param));
			}
		}


		/// <summary>
		/// Puts the message at the front, so it is dispatched before anything already queued.
		/// </summary>
		public void InsertMsg(object id, object param)
		{
			lock(this.msgQueue)
			{
				this.msgQueue.Insert(0, new Message(id, param));
			}
		}


		// private methods
		void Update()
		{
			// Only as many messages as are queued when the frame starts are handled, so a message
			// that a listener sends during dispatch waits for the next frame.
			int count = 0;
			lock(this.msgQueue)
			{
				count = this.msgQueue.Count;
			}
			// Example: with 3 messages queued, a listener of the first that calls InsertMsg puts
			// its message at the front, so it is handled this frame and the third original message
			// waits for the next frame.
			while(count-- > 0 && isMsgQueueEmpty() == false)
			{
				this.ProcessOneMsg();
			}
		}

		private void ProcessOneMsg()
		{
			Message msg = null;
			
			lock(this.msgQueue)
			{
				if(this.msgQueue.Count > 0)
				{
					msg = this.msgQueue[0];
					// The message is removed before dispatch, so a listener that reads or clears
					// the queue does not see it again.
					this.msgQueue.RemoveAt(0);
				}
			}
			
			
			if(msg != null)
			{
				// The message is triggered outside the lock, so other threads can keep queuing
				// while listeners run.
				this.eventSystem.Trigger<object>(msg.id, msg.param);
			}
		}
		
		private bool isMsgQueueEmpty()
		{
			bool isEmpty = true;
			
			lock(this.msgQueue)
			{
				if(this.msgQueue.Count > 0)
					isEmpty = false;
			}
			
			return isEmpty;
		}

		private class Message
		{
			public object id;
			public object param;
			
			public Message(object id, object param)
			{
				this.id = id;
				this.param = param;
			}
		}
	}
}
