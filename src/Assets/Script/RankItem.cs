/*
 * One reusable leaderboard row. Setup fills the rank, name and value labels, requests the profile
 * picture by fbid, and shows the row. Disable hides the row when the list has no entry for its
 * slot.
 */
using UnityEngine;

public class RankItem : MBehaviour
{
    public UILabel m_RankValue;
    public UITexture m_Head;
    public UILabel m_PlayerName;
    public UILabel m_CompareValue;

    public void Setup(int i_Rank, string i_fbid, string i_Name, string i_Compare)
    {
        ZallaDexLogin.GameServer.LoadFbProfilePic(i_fbid, loadPic);
        m_RankValue.text = i_Rank.ToString();
        m_PlayerName.text = i_Name;
        m_CompareValue.text = i_Compare;

        gameObject.SetActive(true);
    }

    /// <summary>
    /// Callback for the picture request. When no picture arrives, the bundled head image from
    /// Resources is shown instead; err is not read.
    /// </summary>
    private void loadPic(string err, Texture2D pic)
    {
        if (pic != null)
        {
            m_Head.mainTexture = pic;
        }
        else
        {
            m_Head.mainTexture = Resources.Load("SVN_Art_PNG/Alto_Head") as Texture;
        }
    }


    public void Disable()
    {
        gameObject.SetActive(false);
    }
}
