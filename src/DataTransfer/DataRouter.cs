/*
 * Routes messages keyed by DataType: senders push values that are stored as strings, and
 * parameterless callbacks subscribed to a type run when it has data, reading the value with
 * GetData while they run. Sends and subscription changes wait in pending queues. A dispatch begins
 * only when none is in progress: it applies unsubscriptions, then subscriptions, moves pending
 * data into the working dictionary, notifies, clears it, and repeats while more data is pending.
 * Values sent from inside a callback therefore arrive in a later round rather than nested.
 */
using UnityEngine;
using System.Reflection;
using System.Collections.Generic;
using System;

namespace DataTransfer
{
	public sealed class DataRouter
	{
		public delegate void ObserverCallback<TClassType>(DataType dataType, TClassType data);
		public delegate void ObserverCallback();

		private static volatile DataRouter _instance;
		/// <summary>
		/// Working data for the current dispatch; it is empty between dispatches, which is how a
		/// running dispatch is detected.
		/// </summary>
		private Dictionary<DataType, string> _dataDictionary;
		/// <summary>
		/// Pending values, one per type; a later send of the same type before dispatch replaces the
		/// earlier one.
		/// </summary>
		private Dictionary<DataType, string> _dataToAddDictionary;
		private List<DataType> _dataToRemoveList;
		private Dictionary<DataType, List<ObserverCallback>> _subscribedObservers;

		private Dictionary<DataType, List<ObserverCallback>> _observersToUnsubscribe;
		private Dictionary<DataType, List<ObserverCallback>> _observersToSubscribe;

		private int _notifyIterator;

		private DataRouter()
		{ }

		private static object _syncRoot = new object();

		/// <summary>
		/// Double-checked creation: _instance is assigned before Initialize runs, so the
		/// GetInstance calls inside Initialize return this same object instead of recursing.
		/// </summary>
		private static DataRouter GetInstance()
		{
			if (_instance == null)
			{
				lock (_syncRoot)
				{
					if (_instance == null)
					{
						_instance = new DataRouter();
						_instance.Initialize();
					}
				}
			}

			return _instance;
		}

		private void Initialize()
		{
			GetInstance()._dataDictionary = new Dictionary<DataType, string>();
			GetInstance()._dataToAddDictionary = new Dictionary<DataType, string>();
			GetInstance()._dataToRemoveList = new List<DataType>();
			GetInstance()._subscribedObservers = new Dictionary<DataType, List<ObserverCallback>>();
			GetInstance()._observersToSubscribe = new Dictionary<DataType, List<ObserverCallback>>();
			GetInstance()._observersToUnsubscribe = new Dictionary<DataType, List<ObserverCallback>>();
		}

		/// <summary>
		/// Drops all subscriptions, pending subscription changes and working data, but keeps
		/// pending sent values.
		/// </summary>
		public static void Reinitialize()
		{
			Dictionary<DataType, string> sent = GetInstance()._dataToAddDictionary;
			GetInstance().Initialize();
			GetInstance()._dataToAddDictionary = sent;
		}

		private void PerformUnsubscriptions()
		{
			DataRouter instance = GetInstance();

			foreach (DataType type in instance._observersToUnsubscribe.Keys)
			{
				if (instance._subscribedObservers.ContainsKey(type))
				{
					foreach (ObserverCallback callback in instance._observersToUnsubscribe[type])
					{
						if (instance._subscribedObservers[type].Contains(callback))
						{
							instance._subscribedObservers[type].Remove(callback);
						}
					}
				}
			}

			instance._observersToUnsubscribe = new Dictionary<DataType, List<ObserverCallback>>();
		}

		private void PerformSubscriptions()
		{
			DataRouter instance = GetInstance();
			foreach (DataType type in instance._observersToSubscribe.Keys)
			{
				if (instance._subscribedObservers.ContainsKey(type))
				{
					foreach (ObserverCallback callback in instance._observersToSubscribe[type])
					{
						if (!instance._subscribedObservers[type].Contains(callback))
						{
							instance._subscribedObservers[type].Add(callback);
						}
					}
				}
				else
				{
					List<ObserverCallback> addList = new List<ObserverCallback>();
					foreach (ObserverCallback callback in instance._observersToSubscribe[type])
					{
						addList.Add(callback);
					}
					GetInstance()._subscribedObservers.Add(type, addList);
				}
			}
			instance._observersToSubscribe = new Dictionary<DataType, List<ObserverCallback>>();
		}

		private void PerformDataStoring()
		{
			DataRouter instance = GetInstance();

			foreach (DataType type in instance._dataToAddDictionary.Keys)
			{
				if (instance._dataDictionary.ContainsKey(type))
				{
					string dataToAdd = instance._dataToAddDictionary[type];

					if (!instance._dataDictionary[type].Contains(dataToAdd))
					{
						instance._dataDictionary[type] = dataToAdd;
					}
				}
				else
				{
					instance._dataDictionary.Add(type, instance._dataToAddDictionary[type]);
				}
			}

			instance._dataToAddDictionary = new Dictionary<DataType, string>();
		}

		/// <summary>
		/// Removes each listed type from both the working and the pending values, then empties the
		/// list.
		/// </summary>
		private void PerformClearDataStorage()
		{
			DataRouter instance = GetInstance();

			foreach (DataType type in instance._dataToRemoveList)
			{
				if (instance._dataDictionary.ContainsKey(type))
				{
					instance._dataDictionary.Remove(type);
				}
				if (instance._dataToAddDictionary.ContainsKey(type))
				{
					instance._dataToAddDictionary.Remove(type);
				}
			}

			instance._dataToRemoveList = new List<DataType>();
		}

		public static void SubscribeTo(DataType type, ObserverCallback callback)
		{
			DataRouter instance = GetInstance();

			// A pending unsubscribe of the same callback is cancelled, so subscribing after
			// unsubscribing keeps the callback.
			if (instance._observersToUnsubscribe.ContainsKey(type))
			{
				instance._observersToUnsubscribe[type].Remove(callback);
			}

			if (instance._subscribedObservers.ContainsKey(type) && instance._subscribedObservers[type].Contains(callback))
			{
				return;
			}

			// Queued rather than added at once, so the callback first takes effect at the next
			// dispatch or UpdateSubscriptions call, and subscriber lists never change while they
			// are being iterated.
			if (instance._observersToSubscribe.ContainsKey(type))
			{
				if (!instance._observersToSubscribe[type].Contains(callback))
				{
					instance._observersToSubscribe[type].Add(callback);
				}
			}
			else
			{
				List<ObserverCallback> list = new List<ObserverCallback>();
				list.Add(callback);
				instance._observersToSubscribe.Add(type, list);
			}
		}

		public static void UnsubscribeFrom(DataType type, ObserverCallback callback)
		{
			DataRouter instance = GetInstance();
			if (instance._observersToUnsubscribe.ContainsKey(type))
			{
				if (!instance._observersToUnsubscribe[type].Contains(callback))
				{
					instance._observersToUnsubscribe[type].Add(callback);
				}
			}
			else
			{
				List<ObserverCallback> list = new List<ObserverCallback>();
				list.Add(callback);
				instance._observersToUnsubscribe.Add(type, list);
			}
		}

		public static void SendData<T>(DataType type, T data)
		{
			DataRouter instance = GetInstance();

			// The value becomes text through its parameterless ToString, found by reflection; a
			// null value throws at GetType. A Vector3 becomes text like (1.0, 2.0, 3.0), and a
			// float 0.5 becomes 0.5.
			string dataString = (string)data.GetType().GetMethod("ToString", new Type[0]).Invoke(data, null);

			if (instance._dataToAddDictionary.ContainsKey(type))
			{
				instance._dataToAddDictionary[type] = dataString;
			}
			else
			{
				instance._dataToAddDictionary.Add(type, dataString);
			}

			// Starts a dispatch unless one is running; otherwise the value waits in the pending
			// dictionary.
			instance.CheckWorkDataList();
		}

		public static void UpdateSubscriptions()
		{
			DataRouter instance = GetInstance();

			// Unsubscriptions run before subscriptions, so a callback queued in both lists ends up
			// subscribed.
			instance.PerformUnsubscriptions();
			instance.PerformSubscriptions();
		}

		private void CheckWorkDataList()
		{
			DataRouter instance = GetInstance();

			// A non-empty working dictionary means a dispatch is already under way higher up the
			// call stack.
			if (instance._dataDictionary.Count == 0)
			{
				PerformUnsubscriptions();
				PerformSubscriptions();
				PerformDataStoring();

				NotifyWorkDataList();
			}
		}

		private void NotifyWorkDataList()
		{
			DataRouter instance = GetInstance();
			List<ObserverCallback> subscribers;
			foreach (DataType type in instance._dataDictionary.Keys)
			{
				if (instance._subscribedObservers.ContainsKey(type))
				{
					subscribers = instance._subscribedObservers[type];

					foreach (ObserverCallback callback in subscribers)
					{
						callback();
					}
				}
			}
			// Cleared after all callbacks, so GetData returns default(T) outside a dispatch: 0 for
			// float, false for bool, null for string.
			instance._dataDictionary.Clear();
			// Picks up values that callbacks sent during this round and starts a new dispatch for
			// them through CheckWorkDataList.
			CheckTempStorage();
		}

		private void CheckTempStorage()
		{
			DataRouter instance = GetInstance();

			if (instance._dataToAddDictionary.Count != 0)
			{
				CheckWorkDataList();
			}
		}

		public static T GetData<T>(DataType type)
		{
			DataRouter instance = GetInstance();

			if (instance._dataDictionary.ContainsKey(type))
			{
				T data;
				if (typeof(T) == typeof(Vector3))
				{
					// Vector3 text is parsed by GetVector3; other types go through
					// Convert.ChangeType from the stored string, so "0.5" read as float gives 0.5
					// and "True" read as bool gives true.
					data = (T)Convert.ChangeType(instance.GetVector3(instance._dataDictionary[type]), typeof(T));
				}
				else
				{
					data = (T)Convert.ChangeType(instance._dataDictionary[type], typeof(T));
				}

				return data;
			}
			return default(T);
		}

		private Vector3 GetVector3(string vectorString)
		{
			// Drops the first and last characters and splits on comma-space: "(1.0, 2.0, 3.0)"
			// gives 1, 2 and 3.
			string[] components = vectorString.Substring(1, vectorString.Length - 2).Split(new string[] { ", " }, StringSplitOptions.None);
			float x = float.Parse(components[0]);
			float y = float.Parse(components[1]);
			float z = float.Parse(components[2]);
			return new Vector3(x, y, z);
		}
	}
}
