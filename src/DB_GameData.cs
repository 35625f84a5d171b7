using SimpleSQL;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Player profile row keyed by user_id; SimpleSQL needs a primary key on each table class.
/// </summary>
public class DB_user_set

{
    [PrimaryKey]//PrimaryKey 꼭 있어야함.
    public string user_id { get; set; }
    //유저 이름
    public string user_nick { get; set; }

    //유저 레벨
    public int user_level { get; set; }
    //유저 경험치
    public int user_exp { get; set; }
    //유저 소세지
    public int user_sausage { get; set; }
    //유저 캔디
    public int user_candy { get; set; }
    //유저 통조림
    public int user_gold { get; set; }

    //유저 열쇠
    public int user_key { get; set; }
    //유저 진행 층?
    public int user_stage { get; set; }
}

/// <summary>
/// Character owned by the player, one row per char_no.
/// </summary>
public class DB_user_get_character
{
    //캐릭터 개별번호//기본3? + 나중에+3
    [PrimaryKey]
    public int char_no { get; set; }
    //캐릭터 이름//이벤트와 일반구분
    public string char_name { get; set; }
    //캐릭터 레벨 1~10
    public int char_level { get; set; }
    //캐릭터 공격력
    public int char_power { get; set; }
    //캐릭터 방어력
    public int char_def { get; set; }
    //캐릭터 체력
    public int char_hp { get; set; }
    //진행중인지//1진행중 0다음에있음
    public int char_join { get; set; }
    //몇단카드로 진행중인지
    public int char_card_get { get; set; }
}

/// <summary>
/// Equipment owned by the player; equip_auto_no is the key, so one equip_no can appear in many
/// rows.
/// </summary>
public class DB_user_get_equip
{
    [PrimaryKey]
    public int equip_auto_no { get; set; }
    public int rowid { get; set; }
    public int equip_no { get; set; }
    //종류
    public int equip_kind { get; set; }
    //끼고있는 캐릭터
    public int equip_char_id { get; set; }
    public string equip_name { get; set; }
    public int equip_level { get; set; }

    //상승치
    public int equip_up { get; set; }
    //1끼고있음 0//아니면
    public int equip_join { get; set; }

}

/// <summary>
/// Base character stats; the up values hold the per-level increase.
/// </summary>
public class DB_game_set_char
{
    [PrimaryKey]
    //캐릭터 개별번호//기본3? + 나중에+3
    public int character_no { get; set; }
    //캐릭터 이름//이벤트와 일반구분
    public string character_name { get; set; }
    //캐릭터 레벨 1~10
    public int character_level { get; set; }
    //캐릭터 공격력
    public int character_power { get; set; }
    //캐릭터 방어력
    public int character_def { get; set; }
    //캐릭터 체력
    public int character_hp { get; set; }
    //캐릭터 공격 상승값
    public int character_up_power { get; set; }
    //캐릭터 방어 상승값
    public int character_up_def { get; set; }
    //캐릭터 체력 상승값
    public int character_up_hp { get; set; }

    public int character_speed { get; set; }
    //스킬범위
    public string char_skill_distance { get; set; }

}

public class DB_game_set_enemy
{
    [PrimaryKey]
    //캐릭터 개별번호//기본3? + 나중에+3
    public int enemy_no { get; set; }
    //캐릭터 이름//이벤트와 일반구분
    public string enemy_name { get; set; }
    //캐릭터 레벨 1~10
    public int enemy_level { get; set; }
    //캐릭터 공격력
    public int enemy_power { get; set; }
    //캐릭터 방어력
    public int enemy_def { get; set; }
    //캐릭터 체력
    public int enemy_hp { get; set; }
    //캐릭터 공격 상승값
    public int enemy_up_power { get; set; }
    //캐릭터 방어 상승값
    public int enemy_up_def { get; set; }
    //캐릭터 체력 상승값
    public int enemy_up_hp { get; set; }

    public int enemy_speed { get; set; }
    //스킬범위
    public int enemy_skill_distance { get; set; }
}

/// <summary>
/// Base equipment stats keyed by equip_no, which owned items refer to through their equip_no.
/// </summary>
public class DB_game_set_equip
{
    [PrimaryKey]
    //장비 개별번호//기본3? + 나중에+3
    public int equip_no { get; set; }
    public int rowid { get; set; }
    //종류
    public int equip_kind { get; set; }
    //장비 이름//이벤트와 일반구분
    public string equip_name { get; set; }
    //장비 레벨 1~10
    public int equip_level { get; set; }

    //장비 상승값
    public int equip_power { get; set; }
    public int equip_def { get; set; }
    public int equip_hp { get; set; }

    //장비 50렙당
    public int equip_up_power { get; set; }
    public int equip_up_def { get; set; }
    public int equip_up_hp { get; set; }
}

/// <summary>
/// Stage definition keyed by stage_no, with three enemy slots held as strings.
/// </summary>
public class DB_game_set_stageEnemy
{
    [PrimaryKey]
    public int stage_no { get; set; }//몬스터 레벨
    public int stage_kind { get; set; }//보스 or 몬스터
    public string stage_no_text { get; set; }//3-3 or 보스  텍스트
    public string stage_no_title { get; set; }//숲 or 보스  텍스트
    public string stage_enemyPos1 { get; set; }//보스 or 몬스터
    public string stage_enemyPos2 { get; set; }//보스 or 몬스터
    public string stage_enemyPos3 { get; set; }//보스 or 몬스터

    public string stage_reward1 { get; set; }//지급보상 소세지&캐릭터&장비 등등
    public int stage_minus_sossage { get; set; }//소세지삭감
}

public class DB_game_log
{
    [PrimaryKey]
    public int log_no { get; set; }
    public int log_state { get; set; }
    public string log_user_id { get; set; }
    public string log_text { get; set; }
}

/// <summary>
/// Menu text for one language keyed by menu_no, one column per label.
/// </summary>
public class DB_menu_language
{
    [PrimaryKey]
    public string menu_no { get; set; }
    public string menu_auto_replay { get; set; }
    public string menu_adventure_start { get; set; }
    public string menu_goMain_btn { get; set; }
    public string menu_replay_btn { get; set; }
    public string menu_nextstage_btn { get; set; }
    public string menu_allsell_title { get; set; }
    public string menu_successper_title { get; set; }
    public string menu_gold_title { get; set; }
    public string menu_equipup_title { get; set; }
    public string menu_equipup2_title { get; set; }
    public string menu_equip_choiceup_title { get; set; }
    public string menu_equip_choice_sell_title { get; set; }
    public string menu_equip_allsell_title { get; set; }
    public string menu_menu { get; set; }
}

/// <summary>
/// Versus opponent keyed by vs_id; the key need not be the first property.
/// </summary>
public class DB_vs_set
{
    public int vs_score { get; set; }
    [PrimaryKey]
    public string vs_id{ get; set; }
    public string vs_nick { get; set; }
    /// <summary>
    /// Several values packed into one string, in the order named.
    /// </summary>
    public string vs_index_no_level_power_hp_def { get; set; }
    public int vs_user_level { get; set; }
    public int vs_win { get; set; }
    public int vs_lose { get; set; }
}
