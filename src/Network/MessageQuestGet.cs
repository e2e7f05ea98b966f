/*
 * Fetches quest state and collects it into one QuestData instance, allData, which AllData exposes.
 * CallbackNetworkContent treats only the weekly and monthly schedule objects as required and
 * returns false if either fails to parse. Every other part is optional: the special and user quest
 * groups and quests, the three result objects and quest_status. Each optional part is written into
 * allData only when it parses and is otherwise left as it was, so responses update fields of the
 * same object in place.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

namespace Network
{
	public class MessageQuestGet : Message
	{
		#region Membeers	
		/// <summary>
		/// Created once with the message and filled in place on each response; it is never
		/// reassigned, so AllData always returns the same object.
		/// </summary>
		private QuestData allData = new QuestData();
		#endregion	// Membeers

		#region Publics Properties
		public QuestData AllData
		{
			get{ return allData; }
			private set {  }
		}

		#endregion	// Publics Properties

		#region Constructor/Destructor
		
		public MessageQuestGet(CallbackSuccess callback, CallbackError callbackError = null)
			: base(Command.QuestGet, callback, callbackError)
		{
			
		}
		
		#endregion // Constructor/Destructor
		
		#region Implement Protected Methods
		
		protected override bool SendContent(ref string url, ref IDictionary data)
		{
			url = GetUrlWithBaseParam(Command);
			return true;
		}
		
		protected override bool CallbackNetworkContent(bool success, IDictionary data, StatusCode statusCode)
		{
			if (!success)
			{
				return false;
			}

			List<SpecialQuestGroupsData> specialQuestGroup;
			// Parsed before the required schedules, so this list can already be updated when the
			// call then returns false.
			if (GetListFromJson<SpecialQuestGroupsData>(data, "special_quest_groups", out specialQuestGroup))
			{
				allData.SpecialQuestGroups = specialQuestGroup;
			}

			QuestWeeklyScheduleData weeklySchedule;
			if (!JsonHelper.FromJson<QuestWeeklyScheduleData>(data, out weeklySchedule, "quest_weekly_schedule"))
			{
				return false;
			}
			allData.WeeklyScheduleData = weeklySchedule;

			QuestMonthlyScheduleData monthlySchedule;
			if (!JsonHelper.FromJson<QuestMonthlyScheduleData>(data, out monthlySchedule, "quest_monthly_schedule"))
			{
				return false;
			}
			allData.MonthlyScheduleData = monthlySchedule;

			List<QuestUserGroupData> userQuestGroup;
			if (GetListFromJson<QuestUserGroupData>(data, "user_quest_groups", out userQuestGroup))
			{
				allData.UserQuestGroups = userQuestGroup;
			}

			List<QuestUserData> userQuest;
			if (GetListFromJson<QuestUserData>(data, "user_quests", out userQuest))
			{
				allData.UserQuests = userQuest;
			}

			List<SpecialQuestUserGroupData> userSpecialQuestGroup;
			if (GetListFromJson<SpecialQuestUserGroupData>(data, "user_special_quest_groups", out userSpecialQuestGroup))
			{
				allData.UserSpecialQuestGroups = userSpecialQuestGroup;
			}

			List<SpecialQuestUserData> userSpecialQuest;
			if (GetListFromJson<SpecialQuestUserData>(data, "user_special_quests", out userSpecialQuest))
			{
				allData.UserSpecialQuests = userSpecialQuest;
			}

			QuestUserResultData userQuestResult;
			if (JsonHelper.FromJson<QuestUserResultData>(data, out userQuestResult, "user_quest_result"))
			{
				allData.UserQuestResult = userQuestResult;
			}

			QuestUserWeeklyResultData userQuestWeeklyResult;
			if (JsonHelper.FromJson<QuestUserWeeklyResultData>(data, out userQuestWeeklyResult, "user_quest_weekly_result"))
			{
				allData.UserQuestWeeklyResult = userQuestWeeklyResult;
			}

			QuestUserMonthlyResultData userQuestMonthlyResult;
			if (JsonHelper.FromJson<QuestUserMonthlyResultData>(data, out userQuestMonthlyResult, "user_quest_monthly_result"))
			{
				allData.UserQuestMonthlyResult = userQuestMonthlyResult;
			}

			int questStatus;
			if (GetData(data, "quest_status", out questStatus))
			{
				allData.QuestStatus = questStatus;
			}

			return true;
		}

		/// <summary>
		/// Generic form of the list loop used by the other messages. It returns false with a null
		/// list if the key cannot be read as a list. It also returns false on the first
		/// non-dictionary or unparsable element, leaving the partly filled list in _list.
		/// </summary>
		private bool GetListFromJson<T>(IDictionary _data, string _key, out List<T> _list)
		{
			List<object> json_list;
			if (!GetData(_data, _key, out json_list))
			{
				_list = null;
				return false;
			}

			_list = new List<T>();
			// Guards against GetData reporting success with a null list, which then gives an empty
			// _list and true.
			if (json_list != null)
			{
				foreach (object listElem in json_list)
				{
					IDictionary listObject = listElem as IDictionary;
					if (listObject == null)
					{
						UnityEngine.Debug.LogWarning("wrong dict is null");
						return false;
					}

					T work_data;
					if (!JsonHelper.FromJson<T>(listObject, out work_data))
					{
						return false;
					}
					_list.Add(work_data);
					UnityEngine.Debug.Log( _key + "=" + work_data);
				}
			}
			return true;
		}

		#endregion // Implement Protected Methods
		
	}
}
