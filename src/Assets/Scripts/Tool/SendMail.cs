/*
 * Form for mailing another player a subject, message and optional coins. The receiver id is
 * written as ddd.ddd.ddd. FixID and FixCoin tidy the input fields, and Send checks them in order.
 * A send with coins asks for confirmation first. The coins and a 5% fee are deducted only after
 * the server reports success in OnMailSent, which also starts a 60-second cooldown.
 */
using UnityEngine;
using System.Collections.Generic;

public class SendMail : MBehaviour 
{
	public UIInput receiverID;
	public UIInput subject;
	public UIInput message;
	public UIInput coin;

	private float timer;
	private int receiver;
	private long coinSent;
	/// <summary>
	/// Maps ASCII digits and full-width digits (U+FF10 to U+FF19) to ASCII digits. Any other
	/// character is dropped by FixID.
	/// </summary>
	private Dictionary<char, char> numDict;

	public SendMail()
	{
		Dictionary<char, char> dictionary = new Dictionary<char, char>();
		dictionary.Add('0', '0');
		dictionary.Add('1', '1');
		dictionary.Add('2', '2');
		dictionary.Add('3', '3');
		dictionary.Add('4', '4');
		dictionary.Add('5', '5');
		dictionary.Add('6', '6');
		dictionary.Add('7', '7');
		dictionary.Add('8', '8');
		dictionary.Add('9', '9');
		dictionary.Add('\uff10', '0');
		dictionary.Add('\uff11', '1');
		dictionary.Add('\uff12', '2');
		dictionary.Add('\uff13', '3');
		dictionary.Add('\uff14', '4');
		dictionary.Add('\uff15', '5');
		dictionary.Add('\uff16', '6');
		dictionary.Add('\uff17', '7');
		dictionary.Add('\uff18', '8');
		dictionary.Add('\uff19', '9');
		this.numDict = dictionary;
	}
	
	/// <summary>
	/// A preset receiver for the next time the form opens. OnDisable sets it back to 0.
	/// </summary>
	public static int sendID = 0;
	
	private long coinCost
	{
		get
		{
			// Adds a 5% fee, rounded up. For example, 100 coins cost 105 and 150 coins cost 158.
			return this.coinSent + (long)Mathf.Ceil(this.coinSent * 0.05f);
		}
	}
	
	private void OnEnable()
	{
		// A value above 100000000 has at least nine digits, so the three Substring calls are in
		// range. For example, 123456789 becomes "123.456.789".
		if (SendMail.sendID > 100000000)
		{
			string str = SendMail.sendID.ToString();
			this.receiverID.value = str.Substring(0, 3) + '.' + str.Substring(3, 3) + '.' + str.Substring(6, 3);
		}
		else
		{
			this.receiverID.value = string.Empty;
		}
		this.subject.value = string.Empty;
		this.message.value = string.Empty;
		this.coin.value = string.Empty;
	}

	private void OnDisable()
	{
		SendMail.sendID = 0;
	}
	
	/// <summary>
	/// Keeps only digits and adds a dot after the third and sixth digit, stopping at 11 characters.
	/// A trailing dot is removed, so "12345" becomes "123.45".
	/// </summary>
	public void FixID()
	{
		string str = string.Empty;
		for (int i = 0; i < this.receiverID.value.Length; i++)
		{
			if (this.numDict.ContainsKey(this.receiverID.value[i]))
			{
				str += this.numDict[this.receiverID.value[i]];
			}
			if (str.Length == 3)
			{
				str += '.';
			}
			if (str.Length == 7)
			{
				str += '.';
			}
			if (str.Length >= 11)
			{
				break;
			}
		}
		if (str.Length > 0 && str[str.Length - 1] == '.')
		{
			str = str.Substring(0, str.Length - 1);
		}
		this.receiverID.value = str;
	}

	/// <summary>
	/// An empty field, unparsable text or zero is left unchanged. Otherwise the absolute value is
	/// written back, so "-050" becomes "50".
	/// </summary>
	public void FixCoin()
	{
		long amount = 0L;
		if (this.coin.value.Length < 1)
		{
			return;
		}
		long.TryParse(this.coin.value, out amount);
		if (amount == 0L)
		{
			return;
		}
		if (amount < 0L)
		{
			amount = -amount;
		}
		this.coin.value = amount.ToString();
	}
	
	public void Send()
	{
		if (Time.unscaledTime < this.timer)
		{
			TextEffect.Notice(TextLocalization.Language.text("waitResend").Replace("[time]", (this.timer - Time.unscaledTime).ToString()));
		}
		else if (this.receiverID.value.Length != 11)
		{
			TextEffect.Notice(TextLocalization.Language.text("sendiderror"));
		}
		else if (this.subject.value.Length == 0)
		{
			TextEffect.Notice(TextLocalization.Language.text("titleerror"));
		}
		else if (this.message.value.Length == 0)
		{
			TextEffect.Notice(TextLocalization.Language.text("messageerror"));
		}
		else
		{
			this.coinSent = 0L;
			if (this.coin.value.Length > 0)
			{
				long.TryParse(this.coin.value, out this.coinSent);
			}
			if (this.coinSent < 0L)
			{
				this.coinSent = -this.coinSent;
			}
			// A positive amount below 100 is raised to 100. For example, 30 coins become 100 coins
			// at a cost of 105.
			if (this.coinSent > 0L && this.coinSent < 100L)
			{
				this.coinSent = 100L;
			}
			if (!P7ASave.canAfford(new ItemCost(InGameCurrency.coin, this.coinCost)))
			{
				TextEffect.Notice(TextLocalization.Language.text("cannotAffordCoin"));
			}
			else
			{
				this.receiver = 0;
				int.TryParse(this.receiverID.value.Replace(".", string.Empty), out this.receiver);
				// Rejects ids that are shorter once the dots are removed, such as "012.345.678",
				// which parses to 12345678.
				if (this.receiver < 100000000)
				{
					TextEffect.Notice(TextLocalization.Language.text("sendiderror"));
				}
				else
				{
					// A mail without coins is sent at once. A mail with coins waits for
					// OnConfirmSending.
					if (this.coinSent == 0L)
					{
						Loading.Show(false);
						ZallaDexLogin.GameServer.sendMail(this.receiver, this.subject.value, this.message.value, this.coinSent, new ZallaDexLogin.ZallaDexProfileCallback(this.OnMailSent));
					}
					else
					{
						ConfirmationWindow.Create(TextLocalization.Language.text("confirmSendCoin").Replace("[coin]", this.coinSent.ToString()).Replace("[cost]", this.coinCost.ToString()), new GenericCallback<bool>(this.OnConfirmSending));
					}
				}
			}
		}
	}
	
	private void OnConfirmSending(bool confirm)
	{
		if (confirm)
		{
			Loading.Show(false);
			ZallaDexLogin.GameServer.sendMail(this.receiver, this.subject.value, this.message.value, this.coinSent, new ZallaDexLogin.ZallaDexProfileCallback(this.OnMailSent));
		}
	}
	
	private void OnMailSent(string error, string message)
	{
		Loading.Hide();
		if (error != null)
		{
			TextEffect.Notice(TextLocalization.Language.text("mailFailed"));
		}
		else
		{
			// Uses the coinSent value kept from Send and charges the cost including the fee.
			if (this.coinSent > 0L)
			{
				P7ASave.pay(new ItemCost(InGameCurrency.coin, this.coinCost));
			}
			string str = message.Split(new char[] { '|' })[0];
			TextEffect.Notice(TextLocalization.Language.text("mailSent"));
			this.SetActive(false);
			// Sets the cooldown that Send checks against the unscaled time.
			this.timer = Time.unscaledTime + 60f;
		}
	}
}
