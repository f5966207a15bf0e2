/*
 * Holds the day's six tasks in a static list. ResetDailyTasks draws new ids, resets each task and
 * stores the ids as one comma string. LoadDailyTasks rebuilds the list from that string, or falls
 * back to a reset when none is stored. HasCompleteTasks must run before GetCompleteTask, since it
 * refills the list that method returns.
 */
using UnityEngine;
using System.Collections.Generic;

public class DailyTaskConfig {

	public static List<DailyTaskAttribute> dailyTasks = new List<DailyTaskAttribute>();
	public static List<DailyTaskAttribute> completeTasks = new List<DailyTaskAttribute>();
	
	private static string DTC_TASK_IDS_KEY = "dtcv2_ids";
	private static string idsStr = string.Empty;
	private static int[] dtIDs = new int[6];
	
	public static void ResetDailyTasks() {
		int[] ids = DailyTaskAttribute.GenerateDailyTaskIds();
		dailyTasks.Clear();
		PlayerPrefs.DeleteKey(DTC_TASK_IDS_KEY);
		idsStr = string.Empty;
		
		for (int i = 0; i < 6; i++) {
			DailyTaskAttribute dta = new DailyTaskAttribute(ids[i]);
			dta.ResetAttribute();
			dailyTasks.Add(dta);
			if (i != 5) {
				// Builds a string such as "3,1,7,14,10,18" with no trailing comma, so Split in
				// LoadDailyTasks yields exactly six parts.
				idsStr += (ids[i].ToString() + ",");
			} else {
				idsStr += ids[i].ToString();
			}
			dtIDs[i] = ids[i];
		}
		PlayerPrefs.SetString(DTC_TASK_IDS_KEY, idsStr);
		PlayerPrefs.Save();
	}
	
	public static void LoadDailyTasks() {
		idsStr = PlayerPrefs.GetString(DTC_TASK_IDS_KEY, string.Empty);
		if (idsStr.Length == 0) {
			ResetDailyTasks();
		} else {
			string[] strIds = idsStr.Split(',');
			dailyTasks.Clear();
			for (int i = 0; i < strIds.Length; i++) {
				// Convert.ToInt32 throws on a part that is not a number.
				DailyTaskAttribute dta = new DailyTaskAttribute(System.Convert.ToInt32(strIds[i]));
				dta.LoadAttribute();
				dailyTasks.Add(dta);
				dtIDs[i] = dta.id;
			}
		}
	}
	
	public void SaveDailyTasks() {
		// An empty idsStr means neither Load nor Reset has run yet, and then nothing is written.
		if (idsStr.Length != 0) {
			PlayerPrefs.SetString(DTC_TASK_IDS_KEY, idsStr);
			foreach (DailyTaskAttribute dta in dailyTasks) {
				dta.SaveAttribute();
			}
		}
	}
	
	public static DailyTaskAttribute GetDailyTask(int id) {
		foreach (DailyTaskAttribute dta in dailyTasks) {
			if (dta.id == id) {
				return dta;
			}
		}
		// Null when the id is not among today's tasks.
		return null;
	}
	
	public static int[] GetDailyTaskIDs() {
		return dtIDs;
	}
	
	/// <summary>
	/// Rebuilds completeTasks from the tasks satisfied and not yet collected.
	/// </summary>
	public static bool HasCompleteTasks() {
		completeTasks.Clear();
		int count = 0;
		foreach (DailyTaskAttribute dta in dailyTasks) {
			if (dta.IsSatisfied() && (!dta.IsCollected())) {
				completeTasks.Add(dta);
				count++;
			}
		}
		if (count > 0) {
			return true;
		} else {
			return false;
		}
	}
	
	public static List<DailyTaskAttribute> GetCompleteTask() {
		return completeTasks;
	}
}
