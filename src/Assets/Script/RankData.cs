/*
 * Holds one leaderboard row in display form and converts server ranking entries into such rows.
 */
using UnityEngine;


public struct RankData
{
    public int Rank;
    public string fbid;

    public string PlayerName;
    public string TitleID;


    public string CompareValue;


    /// <summary>
    /// Returns one row per entry, in the same order. The nick is split on '|', so "abc|TLE00012"
    /// gives name "abc" and title "TLE00012"; any later parts are dropped. A nick with no '|' gets
    /// title "TLE00000". The score is stored as text.
    /// </summary>
    public static RankData[] Parse(ZallaDexLogin.Ranking[] input, bool isCoin = false)
    {
        RankData[] _list = new RankData[input.Length];

        for (int i = 0; i < _list.Length; i++)
        {
            _list[i].Rank = input[i].rank;
            _list[i].fbid = input[i].fbid;

            string[] _temp = input[i].nick.Split('|');

            _list[i].PlayerName = _temp[0];

            if (_temp.Length > 1)
            {
                _list[i].TitleID = _temp[1];
            }
            else 
            {
                _list[i].TitleID = "TLE00000";
            }

            _list[i].CompareValue = input[i].score.ToString();
        }

        return _list;
    }
}
