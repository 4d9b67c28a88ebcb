/*
 * Runs the attendance check once per calendar day. Start compares the stored last check date with
 * today and advances a five-day streak counter. It shows the matching check icons and message,
 * then stores the new count and check time. The gem reward is granted only when close is pressed,
 * by reading the stored count again. On the first start of a new day it also bumps the active day
 * counter and sorts the gold and gem totals into brackets.
 */
using UnityEngine;
using System;

public class AttendChecker : MonoBehaviour 
{
	public GameObject attend_check_box;
	public GameObject[] check_icons;
	public tk2dTextMesh message_text;
	public tk2dUIItem close_button;
	public QuestRewardBox quest_reward_box;
	
	GlobalInformationBar gib;
	
	bool is_available_attend_check;

	/// <summary>
	/// Gems for days 1 to 5 of the streak; the index is the day number minus one.
	/// </summary>
	int[] reward_gem_count_per_day = new int[] {1, 1, 1, 1, 5};

	void Awake()
	{
		gib = GameObject.FindWithTag("GIB").GetComponent<GlobalInformationBar>();
		
		attend_check_box.SetActive(true);
	}
	
	void OnEnable()
	{
		close_button.OnClickUIItem += OnButtonClick;		
	}

	void OnDisable()
	{
		close_button.OnClickUIItem -= OnButtonClick;		
	}
	
	void Start()
	{
		bool is_new_day = false;
		is_available_attend_check = true;
		
		// The stored count stays between 0 and 4, because day 5 is written back as 0, so the
		// increment below gives 1 to 5.
		int vc = KpDB.successive_attend_check_count;
		
		string last_check_time_str = KpDB.ReadLastAttendCheckDateTimeString();
		if (last_check_time_str != null && last_check_time_str.Length > 0)
		{
			// DateTime.Parse throws FormatException if the stored text cannot be parsed.
			DateTime last_check_time = DateTime.Parse(last_check_time_str);
			DateTime now = DateTime.Today;
			
			//오늘 새로운 날인지 여부.. DB에 기록할때 쓰임..
			is_new_day = !last_check_time.IsSameDay(now);
			
			if (last_check_time.IsSameDay(now))
			{
				//처음 실행한 날은 아니므로
				attend_check_box.SetActive(false);
				is_available_attend_check = false;
			}
			else
			{
				// The attendance count advances on any new day, even after a gap. Only the quest
				// visit counter below depends on the previous check being yesterday.
				vc++;
				
				if (last_check_time.AddDays(1).IsSameDay(now))
				{
					++Quest.successive_visit_count_for_quest_5;
				}
				else
				{
					Quest.successive_visit_count_for_quest_5 = 1;
				}
			}
		}
		else
		{
			//last_check_time_str is null or length is zero.
			vc = 1;
			Quest.successive_visit_count_for_quest_5 = 1;
		}
		
		if (is_available_attend_check)
		{
			// For example, day 5 reads index 4 and shows 5 gems.
			int reward_gem = reward_gem_count_per_day[vc - 1];

			message_text.text = "[Day" + vc + "] " + KpExtendedMethod.Tr("YOU_RECIEVE_SUCCESSIVE_ATTEND_CHECK_REWARD") + " : " + KpExtendedMethod.Tr("GEM") + " " + reward_gem;
			message_text.Commit();
			
			for (int i = 0; i < check_icons.Length; ++i)
			{
				// Icons are shown for the days reached so far; with vc = 3, the first three are
				// on.
				if (i < vc)
				{
					check_icons[i].SetActive(true);
				}
				else
				{
					check_icons[i].SetActive(false);
				}
			}
			
			if (vc >= 5)
			{
				// Finishing day 5 restarts the cycle, so the next new day becomes day 1.
				vc = 0;
			}

			KpDB.successive_attend_check_count = vc;
			KpDB.WriteLastAttendCheckDateTimeString();
		}

		if (is_new_day)
		{
			//게임 접속날짜라고 보는게 맞다.. 왜냐
			//데이터를 보내는 시점이 DB에 기록하고 나서 호출해야 하기 때문에

			int active_day_count = KpDB.ReadInt("game_active_day_count", 0);
			active_day_count++;
			KpDB.Write("game_active_day_count", active_day_count);

			print("Send today game data to GA....");
			
			string curr_gold_region = string.Empty;
			string curr_gem_region = string.Empty;
			
			// Each bracket is named by its lower bound; 7,200 gold falls into "5,000".
			if (GameDB.gold >= 50000)
			{
				curr_gold_region = "50,000";
			}
			else if (GameDB.gold >= 10000)
			{
				curr_gold_region = "10,000";
			}
			else if (GameDB.gold >= 5000)
			{
				curr_gold_region = "5,000";
			}
			else if (GameDB.gold >= 1000)
			{
				curr_gold_region = "1,000";
			}
			else if (GameDB.gold >= 500)
			{
				curr_gold_region = "500";
			}
			else
			{
				curr_gold_region = "0";
			}

			// Gems use the same scheme; 42 gems fall into "30".
			if (GameDB.gem >= 100)
			{
				curr_gem_region = "100";
			}
			else if (GameDB.gem >= 50)
			{
				curr_gem_region = "50";
			}
			else if (GameDB.gem >= 30)
			{
				curr_gem_region = "30";
			}
			else if (GameDB.gem >= 20)
			{
				curr_gem_region = "20";
			}
			else if (GameDB.gem >= 10)
			{
				curr_gem_region = "10";
			}
			else if (GameDB.gem >= 5)
			{
				curr_gem_region = "5";
			}
			else
			{
				curr_gem_region = "0";
			}
		}
	}

	private void OnButtonClick(tk2dUIItem button)
	{
		if (button == close_button)
		{
			if (is_available_attend_check)
			{
				//오늘 종료시 보상(젬) 부여
				int vc = KpDB.successive_attend_check_count;
				// Works out this session's day from the stored count. A stored 3 means day 3,
				// index 2. A stored 0 means day 5 was just completed, so index 4 gives 5 gems.
				int vc_this = vc - 1;
				if (vc == 0)
				{
					vc_this = reward_gem_count_per_day.Length - 1;
				}
				
				int reward_gem = reward_gem_count_per_day[vc_this];

				GameDB.gem += reward_gem;
				gib.Refresh();
				
				attend_check_box.SetActive(false);
				
				GameObject obj = Instantiate(quest_reward_box.gameObject);
				QuestRewardBox reward_box = obj.GetComponent<QuestRewardBox>();
				reward_box.GiveQuestEggsIfQuestSuccess(new int[] { 5 });
			}
		}
	}
}
