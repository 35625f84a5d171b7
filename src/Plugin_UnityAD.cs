/*
 * Shows rewarded video ads and grants the matching reward. ShowRewardedAd stores the reward case
 * in m_case, pauses through the popup timescale and plays a Unity Ads video, or falls back to the
 * AdMob client when none is ready. Unity results arrive in HandleShowResult. AdMob outcomes arrive
 * through the event handlers registered in Awake, and HandleOnRewarded grants the reward. Both
 * reward paths map m_case 0–13 to buffs, database updates or item purchases, first replacing cases
 * 6–13 with a random case. m_bool_ad_view_click is the busy flag shared by every path.
 */
using UnityEngine;
using UnityEngine.Advertisements;
using SA.Common.Pattern;
using System;
using CodeStage.AntiCheat.ObscuredTypes;

[Serializable]
class Data
{
    public string product;
}

[Serializable]
class Data2
{
    public string id;
}

public class Plugin_UnityAD : MonoBehaviour
{
	/// <summary>
	/// Only the first instance's Awake sets this, so later instances leave it pointing at the
	/// first.
	/// </summary>
	public static Plugin_UnityAD instance = null;

	public GameObject m_obj_defBuff_rotate;
	public GameObject m_obj_speedBuff_rotate;
	public GameObject m_obj_attackBuff_rotate;
	public GameObject m_obj_defBuff_rotate2;
	public GameObject m_obj_speedBuff_rotate2;
	public GameObject m_obj_attackBuff_rotate2;


	public bool m_bool_ad_view_click;
	float f_buff_time = 30.0f * 60f;

	private string gameId = "YOUR_UNITY_ADS_GAME_ID";

    int unityad_count = 0;
    /// <summary>
    /// Reward case of the pending ad, read later by whichever completion handler fires; cases 6 to
    /// 13 are rerolled before use.
    /// </summary>
    int m_case;
    
	void Awake()
	{
		if (!instance)
		{
			instance = this;
		}

		if (Advertisement.isSupported)
		{
			Advertisement.Initialize(gameId, false);
		}

		// AdMob reports through these events rather than a per-call callback, so its handlers
		// depend on the m_case stored by ShowRewardedAd.
		AndroidAdMob.Client.OnRewarded += HandleOnRewarded;
		AndroidAdMob.Client.OnRewardedVideoAdClosed += HandleOnRewardedVideoAdClosed;
		AndroidAdMob.Client.OnRewardedVideoAdFailedToLoad += HandleOnRewardedVideoAdFailedToLoad;
		AndroidAdMob.Client.OnRewardedVideoLoaded += HandleOnRewardedVideoLoaded;
	}

    public void ShowRewardedAd(int a_case)
    {
        // m_bool_ad_view_click blocks repeat taps until a result, close or failed-load handler
        // clears it.
        if (!m_bool_ad_view_click)
        {
            m_bool_ad_view_click = true;

            unityad_count++;

            G_POPUP.instance.pop_timescale();

            m_case = a_case;
            // For cases 6 to 13 the ad-rewards popup is closed before the video plays.
            if (m_case>=6 && m_case <= 13)
            {
	            G_POPUP.instance.on_pop_ad_rewards_close();
            }

            G_SOUND.instance.play_click_sound(0);

	        G_POPUP.instance.close_pop_buff();

            if (Advertisement.IsReady("rewardedVideo"))
            {
	            AndroidGoogleAnalytics.Instance.SendEvent ("Category", "Action", "UNITY_AD_VIEW");

	            ShowOptions options = new ShowOptions();
                // The reward is granted and the timescale restored in this callback, not after
                // Show returns.
                options.resultCallback = HandleShowResult;

                Advertisement.Show("rewardedVideo", options);
            }
            else
            {
                // When Unity Ads has no rewardedVideo ready, the AdMob rewarded video is shown
                // instead, and its events finish the request.
                if (unityad_count >= 1)
                {
                    AndroidAdMob.Client.ShowRewardedVideo();
                }
            }
        }
    }

    void HandleShowResult(ShowResult result)
    {
        // The timescale and busy flag are restored for every result, including Skipped and Failed.
        G_POPUP.instance.pop_timescale_reset();

	    m_bool_ad_view_click = false;

        switch (result)
        {
            case ShowResult.Finished:
				G_CLIENT_DATA.instance.ad_t = 0f;
				
				// Example: m_case 9 may become 6 here, so the player gets item 161 instead of 164.
				if (m_case >= 6 && m_case <= 13)
				{
					m_case = carl_random_reward();
				}

                G_SOUND.instance.play_click_sound(0);

                // Cases 0 to 2 each set one buff flag, reset its ad timer and start the buff
                // through on_buff with ids 3, 4 and 5.
                if (m_case == 0)
				{
					G_CLIENT_DATA.instance.getset_buff_def = 1;
					
					G_POPUP.instance.pop_notice_ok_open(G_LANGUAGE.instance.m_string_ad_view_def);
					G_TIMER.instance.reset_ad_buff_def();

					G_TIMER.instance.on_buff(3);
				}
				else if (m_case == 1)
				{
					G_CLIENT_DATA.instance.getset_buff_speed = 1;
					
					G_POPUP.instance.pop_notice_ok_open(G_LANGUAGE.instance.m_string_ad_view_speed);
					G_TIMER.instance.reset_ad_buff_speed();

					G_TIMER.instance.on_buff(4);
				}
				else if (m_case == 2)
				{
					G_CLIENT_DATA.instance.getset_buff_attack = 1;
					
					G_POPUP.instance.pop_notice_ok_open(G_LANGUAGE.instance.m_string_ad_view_attack);
					G_TIMER.instance.reset_ad_buff_attack();

					G_TIMER.instance.on_buff(5);
				}
				else if (m_case == 3) // 소세지
				{
					G_DB.instance.update_sausage_ad(G_CLIENT_DATA.instance.g_myId);
					G_CLIENT.instance.send_cs_login();

					G_POPUP.instance.pop_notice_ok_open(G_LANGUAGE.instance.m_string_ad_view_sossage);
				}
				else if (m_case == 4)
				{
					G_DB.instance.update_special_pack1();
				}
				else if (m_case == 5)
				{
					// Cases 5 to 10 buy items 151 and 161 to 165 through G_HTTP, with 0 as the
					// second argument.
					G_HTTP.instance.buy_Item(151, 0);
				}
				else if (m_case == 6)
				{
					G_HTTP.instance.buy_Item(161, 0);
				}
				else if (m_case == 7)
				{
					G_HTTP.instance.buy_Item(162, 0);
				}
				else if (m_case == 8)
				{
					G_HTTP.instance.buy_Item(163, 0);
				}
				else if (m_case == 9)
				{
					G_HTTP.instance.buy_Item(164, 0);
				}
				else if (m_case == 10)
				{
					G_HTTP.instance.buy_Item(165, 0);
				}
				else if (m_case == 11)
				{
					// Cases 11 to 13 update the database, send_cs_login and then open the reward
					// popup for that case.
					G_DB.instance.update_sausage(G_CLIENT_DATA.instance.getset_id, 100, 1);
					G_CLIENT.instance.send_cs_login();

					G_POPUP.instance.on_pop_ad_reward2(m_case);
				}
				else if (m_case == 12)
				{
					G_DB.instance.update_end_reward1(5000);
					G_CLIENT.instance.send_cs_login();
					
					G_POPUP.instance.on_pop_ad_reward2(m_case);
				}
				else if (m_case == 13)
				{
					G_DB.instance.update_end_reward1(10000);
					G_CLIENT.instance.send_cs_login();
					
					G_POPUP.instance.on_pop_ad_reward2(m_case);
				}

				// Only a finished view marks ads enabled and closes the rewards popup, while
				// on_buff_check runs for every result.
				G_CLIENT_DATA.instance.g_b_ad_enabled = true;
				G_POPUP.instance.on_pop_ad_rewards_close();

	            G_TIMER.instance.on_buff_check();
                break;
            case ShowResult.Skipped:
				G_TIMER.instance.on_buff_check();
				
				G_POPUP.instance.pop_notice_ok_open(G_LANGUAGE.instance.m_string_ad_no_view);
                break;
            case ShowResult.Failed:
                G_TIMER.instance.on_buff_check();
				
				G_POPUP.instance.pop_notice_ok_open(G_LANGUAGE.instance.m_string_ad_fail);		// 광고를 실행하지 못 했습니다.
                break;
            default:
                G_TIMER.instance.on_buff_check();
                break;
        }
    }

    /// <summary>
    /// Runs when the AdMob video closes. It clears the busy flag, marks ads unavailable and loads
    /// the next video, so that HandleOnRewardedVideoLoaded can enable them again.
    /// </summary>
    public void HandleOnRewardedVideoAdClosed()
    {
	    m_bool_ad_view_click = false;
        G_POPUP.instance.on_pop_ad_rewards_close();

	    G_CLIENT_DATA.instance.g_b_ad_enabled = false;
	    AndroidAdMob.Client.LoadRewardedVideo ();
	    G_POPUP.instance.pop_timescale_reset();
    }

    /// <summary>
    /// A failed AdMob load releases the busy flag, shows the failure notice and restores the
    /// timescale; g_b_ad_enabled is left unchanged.
    /// </summary>
    public void HandleOnRewardedVideoAdFailedToLoad()
    {
	    m_bool_ad_view_click = false;
	    G_POPUP.instance.pop_notice_ok_open(G_LANGUAGE.instance.m_string_ad_fail);		// 광고를 실행하지 못 했습니다.
	    G_POPUP.instance.pop_timescale_reset();
    }

    public void HandleOnRewardedVideoLoaded()
    {
        G_CLIENT_DATA.instance.g_b_ad_enabled = true;
    }
	
	/// <summary>
	/// Grants the AdMob reward with the same case mapping as the Finished branch of
	/// HandleShowResult, but leaves ad_t, g_b_ad_enabled and the rewards popup unchanged.
	/// </summary>
	public void HandleOnRewarded (string a_result, int a_result2)
	{
		m_bool_ad_view_click = false;
		if (m_case>=6 && m_case <= 13)
		{
			m_case = carl_random_reward();
		}
		G_POPUP.instance.pop_timescale_reset ();

		G_SOUND.instance.play_click_sound(0);

		if (m_case == 0)
		{
			G_CLIENT_DATA.instance.getset_buff_def = 1;
			
			G_POPUP.instance.pop_notice_ok_open(G_LANGUAGE.instance.m_string_ad_view_def);
			G_TIMER.instance.reset_ad_buff_def();
			
			G_TIMER.instance.on_buff(3);
		}
		else if (m_case == 1)
		{
			G_CLIENT_DATA.instance.getset_buff_speed = 1;
			
			G_POPUP.instance.pop_notice_ok_open(G_LANGUAGE.instance.m_string_ad_view_speed);
			G_TIMER.instance.reset_ad_buff_speed();
			
			G_TIMER.instance.on_buff(4);
		}
		else if (m_case == 2)
		{
			G_CLIENT_DATA.instance.getset_buff_attack = 1;
			
			G_POPUP.instance.pop_notice_ok_open(G_LANGUAGE.instance.m_string_ad_view_attack);
			G_TIMER.instance.reset_ad_buff_attack();
			
			G_TIMER.instance.on_buff(5);
		}
		else if (m_case == 3) // 소세지
		{
			G_DB.instance.update_sausage_ad(G_CLIENT_DATA.instance.g_myId);
			G_CLIENT.instance.send_cs_login();
			
			G_POPUP.instance.pop_notice_ok_open(G_LANGUAGE.instance.m_string_ad_view_sossage);
		}
		else if (m_case == 4)
		{
			G_DB.instance.update_special_pack1();
		}
		else if (m_case == 5)
		{
			G_HTTP.instance.buy_Item(151, 0);
		}
		else if (m_case == 6)
		{
			G_HTTP.instance.buy_Item(161, 0);
		}
		else if (m_case == 7)
		{
			G_HTTP.instance.buy_Item(162, 0);
		}
		else if (m_case == 8)
		{
			G_HTTP.instance.buy_Item(163, 0);
		}
		else if (m_case == 9)
		{
			G_HTTP.instance.buy_Item(164, 0);
		}
		else if (m_case == 10)
		{
			G_HTTP.instance.buy_Item(165, 0);
		}
		else if (m_case == 11)
		{
			G_DB.instance.update_sausage(G_CLIENT_DATA.instance.getset_id, 100, 1);
			G_CLIENT.instance.send_cs_login();
			
			G_POPUP.instance.on_pop_ad_reward2(m_case);
		}
		else if (m_case == 12)
		{
			G_DB.instance.update_end_reward1(5000);
			G_CLIENT.instance.send_cs_login();
			
			G_POPUP.instance.on_pop_ad_reward2(m_case);
		}
		else if (m_case == 13)
		{
			G_DB.instance.update_end_reward1(10000);
			G_CLIENT.instance.send_cs_login();
			
			G_POPUP.instance.on_pop_ad_reward2(m_case);
		}
		
		G_TIMER.instance.on_buff_check();	
		
	}
    /// <summary>
    /// Random.Range with int bounds excludes the upper bound, so this returns 6 to 13 inclusive,
    /// each equally likely.
    /// </summary>
    private int carl_random_reward()
    {
        int r_case = UnityEngine.Random.Range(6,14);
        return r_case;
    }
}
