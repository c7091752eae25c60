/*
 * Maps each event id to one multicast delegate of a single Action<T> type, so every listener added
 * under an id must share T. Trigger calls each listener in turn and logs any listener exception
 * instead of rethrowing it. After the pass it unsubscribes listeners whose instance target is
 * gone. An id's entry is removed once its delegate becomes empty, so a present key always has at
 * least one listener.
 */
using UnityEngine;
using System;
using System.Collections.Generic;

namespace ZalvaNo
{
	public class EventSystem<EventId>
	{
		private Dictionary<EventId, Delegate> eventDictionary = new Dictionary<EventId, Delegate>();

		/// <summary>
		/// A static field exists once per closed generic type, so this is shared by every
		/// EventSystem with the same EventId type argument; when unset, errors go to the Unity
		/// console.
		/// </summary>
		public static Action<string> logger = null;

		private static void LogOut(string str)
		{
			if (logger != null)
				logger(str);
			else
				Debug.LogError(str);
		}

		public void AddListener<T>(EventId eventId, Action<T> action)
		{
			if(!eventDictionary.ContainsKey(eventId))
			{
				eventDictionary.Add(eventId, action);
			}
			else
			{
				Delegate curAction = eventDictionary[eventId];
				// Delegates of different types cannot be combined, so a second listener with
				// another T is rejected with an exception.
				if (curAction.GetType() != action.GetType())
					throw new Exception(string.Format("Add event failed, Event is {0}. Type is {1}, Type added is {2}.",
									eventId, action.GetType().Name, curAction.GetType().Name));
				eventDictionary[eventId] = (Action<T>)curAction + action;
				
			}
		}
		
		public void RemoveListener<T>(EventId eventId, Action<T>action)
		{
			if(eventDictionary.ContainsKey(eventId))
			{
				Delegate curAction = eventDictionary[eventId];
				// The cast throws if T differs from the stored delegate type; subtracting a
				// listener that was never added leaves the delegate unchanged.
				eventDictionary[eventId] = (Action<T>)curAction - action;
				
				if(eventDictionary[eventId] == null)
				    eventDictionary.Remove(eventId);
			}
		}

		public void Trigger<T>(EventId eventId, T param)
		{
			if(eventDictionary.ContainsKey(eventId))
			{
				Delegate curAction = eventDictionary[eventId];
				// Working on a snapshot lets listeners add or remove subscriptions during dispatch
				// without disturbing this pass; such changes take effect from the next Trigger.
				Delegate[] invokeList = curAction.GetInvocationList();
				List<Action<T>> removeInvokeList = null;
				for (int i = 0; i < invokeList.Length; i++)
				{
					Action<T> listener = invokeList[i] as Action<T>;
					if (listener != null)
					{
						// A destroyed UnityEngine.Object still exists as a reference but compares
						// equal to null through Equals, so listeners on destroyed components are
						// skipped and collected for removal.
						if (listener.Method.IsStatic || (listener.Target != null && !listener.Target.Equals(null))) 
						{
							try
							{
								listener(param);
							}
							catch (Exception e)
							{
								LogOut (e.Message + "\n" + e.StackTrace);
							}
						}
						else
						{
							if(removeInvokeList == null)
								removeInvokeList = new List<Action<T>>();
							removeInvokeList.Add((Action<T>)invokeList[i]);
						}
					}
					else
					{
						// An entry that is not Action<T> means Trigger was called with a T other
						// than the one the listeners registered with.
						if(0 < invokeList.Length && invokeList[0] != null)
						{
							string typeStr = invokeList[0].GetType().ToString ();
							throw new Exception("wrong paramter, the type should be" + typeStr);
						}
						else
						{
							throw new Exception("wrong paramter");
						}
					}
				}
				
				if(null != removeInvokeList)
				{
					for (int i = 0; i < removeInvokeList.Count; i++)
					{
						eventDictionary[eventId] = (Action<T>)eventDictionary[eventId] - removeInvokeList[i];
					}
					
					if (eventDictionary[eventId] == null)
					    eventDictionary.Remove(eventId);
				}
			}
		}	
	}
}
