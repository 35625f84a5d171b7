/*
 * Declares [Serializable] data holders with public fields for server replies such as login, user
 * info and PvP rankings, while G_PACKET itself is an empty MonoBehaviour. Most values, numeric
 * ones included, are strings; chapter and rank lists are arrays of nested [Serializable] structs,
 * since Unity only serializes nested types that carry that attribute.
 */
using System;
using UnityEngine;

public class G_PACKET : MonoBehaviour
{

    public G_PACKET()
    {

    }
}

[Serializable]
public class C_Login
    {
        public string ErrorCode;
        public string Time;
	    public string Ver;
    }

//캐릭터 정보 수집 . 
[Serializable]
public class C_CharacterGet 
{
    public string DBErorr;
}



//유저 정보 불러오기.
[Serializable]
public class C_INFO
{
    public string ErrorCode;
    public string NICK;
    public string GEM;//가챠하는데 사용되는 재화 

    public string TOTAL;
    public string NUM;
    public string LV;
    public string EXP;
    [Serializable]
    public struct C_CHAP
    {
        public string LV;
        public string EXP;
        public string NUM;
    }
    public C_CHAP[] CHAP;
}

[Serializable]
public class C_VS_UPDATE
{
    public string ErrorCode;
}

//VS PVP
[Serializable]
public class C_VS
{
    
    public string ErrorCode;
    public string MYNICK;
    /// <summary>
    /// MYRANK, like ARANK.NUM, is an int, unlike the other numeric-looking fields, which are
    /// strings.
    /// </summary>
    public int MYRANK;
    public string MYSCORE;
    public string TOTAL;
    public string MYID;
    public string MYINFO;
    public string YOUID;
    public string YOUNICK;
    public string YOUINFO;
   
    public string WINLOSE;
    [Serializable]
    public struct ARANK
    {
        public int NUM;
        public string NICK;
        public string SCORE;
    }
    public ARANK[] RANK;
}


//자신의 정보 불러오기.
[Serializable]
public class C_VS_SC_MYINFO
{
    public string NICK;
    public string SCORE;
}
//상대방의 정보.
[Serializable]
public class C_VS_ENEMYINFO
{
    public string INFO;
}
