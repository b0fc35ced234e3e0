/*
 * Shows the guild chat channel and keeps it current by polling. OnEnable clears the list and
 * requests the channel from id 0. OnChatLoaded prints a greeting and the history, unlocks input
 * and starts a 3.6-second poll that asks only from lastID onward. chatIDList holds the id of each
 * message shown, so polled messages, including the player's own lines already echoed locally, are
 * not added twice. Polling ends once the component is disabled, because RefreshChat checks Enabel.
 */
using UnityEngine;
using System.Collections.Generic;
using System.Linq;
using ZallaDexLogin;

public class GuildChat : MonoBehaviour
{
    public UITextList textList;
    public UIInput myInput;
    
    /// <summary>
    /// Gates OnInputSubmit; it stays false until the first load succeeds.
    /// </summary>
    private bool activated;
    private int lastID;

    bool Enabel;

    private List<int> chatIDList;

    void OnEnable() {
        Loading.Show(false);
        InputSetActive(false);
        
        textList.Clear();
        lastID = 0;
        chatIDList = new List<int>();
        
        Enabel = true;
        GameServer.readChat(OnChatLoaded, ChatChannel.Guild, 0);
    }
    
    void OnDisable() {
        Enabel = false;
    }
    
    void OnChatLoaded(string error, SimpleJSON.JSONClass json) {
        if (error == null) {
            textList.Add ("[FF0000]"+TextLocalization.Language.text("guildChatGreet")+"[-]");
            
            // Element 0 is taken as the newest: its chatID becomes the poll start, and the loop
            // below appends from the last element back to 0.
            if (json["array"].Count > 0)
                lastID = json["array"][0]["chatID"].AsInt;
            
            for (int i=json["array"].Count-1; i>=0; i--) {
                chatIDList.Add(json["array"][i]["chatID"].AsInt);
                textList.Add (json["array"][i]["nick"].Value.Split('|')[0]+": "+json["array"][i]["msg"].Value);
            }
            // Input and polling start only after a successful load; on error only the loading
            // overlay is removed.
            InputSetActive(true);
            GoUtil.Delay(RefreshChat, 3.6f, true);
        }
        Loading.Hide();
    }
    void RefreshChat() {
        if(Enabel)
            GameServer.readChat(OnChatUpdate, ChatChannel.Guild, lastID);
    }
    
    void OnChatUpdate(string error, SimpleJSON.JSONClass json) {
        if (error == null) {
            if (json["array"].Count > 0) {
                lastID = json["array"][0]["chatID"].AsInt;
                for (int i=json["array"].Count-1; i>=0; i--) {
                    // Poll results can overlap what is already shown, so ids already in chatIDList
                    // are skipped.
                    if (!chatIDList.Contains( json["array"][i]["chatID"].AsInt ) ) {
                        chatIDList.Add(json["array"][i]["chatID"].AsInt);
                        textList.Add (json["array"][i]["nick"].Value.Split('|')[0]+": "+json["array"][i]["msg"].Value);
                    }
                }
            }
        }
        // The next poll is scheduled whether or not this read failed, so one error does not stop
        // updates.
        GoUtil.Delay(RefreshChat, 3.6f, true);
    }
    
    void InputSetActive(bool On) {
        activated = On;
        // Disabling the collider keeps the input from being clicked or focused.
        myInput.GetComponent<Collider>().enabled = On;
    }

    public void sendChat(string msg) {
        GameServer.sendChat(msg, ChatChannel.Guild, OnChatSent);
    }
    
    void OnChatSent(string error, string message) {
        if (error == null) {
            // The reply text is parsed as the new message id; recording it keeps the next poll
            // from repeating the line that OnInputSubmit already added.
            chatIDList.Add(int.Parse(message));
        }
    }

    public void OnInputChange()
    {
        // Messages are capped at 140 characters, and a newline submits the message instead of
        // staying in the text.
        if (myInput.value.Length > 140)
            myInput.value = myInput.value.Substring(0, 140);

        if (myInput.value.Contains('\n'))
            OnInputSubmit();
    }

    public void OnInputSubmit()
    {
        if (!activated) return;

        if (textList != null)
        {
            // NGUI markup symbols are stripped before the text is sent and echoed.
            string input = NGUIText.StripSymbols(myInput.value);
            if (!string.IsNullOrEmpty(input))
            {
                sendChat(input);
                textList.Add(P7ASave.instance.playerName + ": " + input);
                myInput.value = string.Empty;
                myInput.isSelected = false;
            }
        }
    }
}
