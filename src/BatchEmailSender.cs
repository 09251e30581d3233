using UnityEngine;
using System.Collections;
using CyraRex;
using I2.Loc;

/// <summary>
/// Sends the invite e-mail to a batch of addresses that the server picks for this user. The batch
/// comes encrypted and is handed to the Android side untouched.
/// </summary>
public class BatchEmailSender
{
	/// <summary>
	/// Runs the request on the host screen's object; a failed request sends nothing.
	/// </summary>
	public static void sendEmailBatch(MonoBehaviour host)
	{
		host.StartCoroutine(sendEmailBatchRoutine());
	}

	static IEnumerator sendEmailBatchRoutine()
	{
		WWWForm form = new WWWForm();
		form.AddField("user_id", DataController.instance.user_id);
		form.AddField("pass", DataController.instance.pass);

		WWW www = new WWW(Constants.urlGetBatch, form);
		yield return www;

		if (www.error == null)
		{
			Sharing.EmailInviteEncryptedEmails(ScriptLocalization.invitetext, ScriptLocalization.invitetext + " " + ApplicationController.instance.syncedData.campaignAudiR8Link, www.text);
		}
	}
}
