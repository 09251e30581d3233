/*
 * Runs the invite panel for a campaign that unlocks a car once enough invites are counted. display
 * starts a coroutine that waits for the end of the frame, shows the container, fills in the
 * campaign link, animates the key icons up to the current invite count and hides share buttons the
 * device cannot use. Each share button logs an analytics event and passes the localized invite
 * text and link to a Sharing call. While this component is enabled it listens to
 * SyncedData.campaignsChanged; the first time the synced count goes above two, it marks the
 * campaign done, unlocks the car and shows a popup whose button closes the panel and opens that
 * car in the garage.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using UnityEngine.UI;
using System;
using I2.Loc;
using CyraRex;

public class InviteController : MonoBehaviour
{
	
	// Access to singleton instance.
	// ==========================================================================================
	private static InviteController _instance;
	/// <summary>
	/// Found lazily with FindObjectOfType on first access and cached; while no InviteController
	/// exists the lookup returns null and is repeated on every access.
	/// </summary>
	public static InviteController instance
	{
		get {
			if (_instance == null)
				_instance = FindObjectOfType<InviteController>();
			return _instance;
		}
	}
	
	#region - Button Handlers -

    public void buttonCloseClicked()
    {
        MenuSoundController.instance.playFromPool(AudioType.UI_CLICK);
        
        hide();
    }

    public void buttonCopyClicked()
    {
        MenuSoundController.instance.playFromPool(AudioType.UI_CLICK);

        // Copies whatever the label currently shows, which displayDelayed sets to the synced
        // campaign link.
        CyraRex.General.setClipboard(linkText.text);

        hide();
    }
    
    public void buttonEmailClicked()
    {
        CyraRex.Analytics.LogEvent("INVITE", "Clicked", "Email for Audi");
        BatchEmailSender.sendEmailBatch(this);
    }
    
    public void buttonFacebookClicked()
    {
        CyraRex.Analytics.LogEvent("INVITE", "Clicked", "Facebook");
        // Unlike the other share buttons, this one passes fixed link and preview image arguments
        // instead of the synced campaign link.
        Sharing.FacebookInvite("https://fb.me/YOUR_APP_LINK_ID",
                               "http://cdn.example/static/img/fbpreview.jpg");
    }
    
    public void buttonGooglePlusClicked()
    {
        CyraRex.Analytics.LogEvent("INVITE", "Clicked", "GooglePlus");
        Sharing.GooglePlusShare(ScriptLocalization.invitetext, ApplicationController.instance.syncedData.campaignAudiR8Link);
    }
    
    public void buttonOtherClicked()
    {
        CyraRex.Analytics.LogEvent("INVITE", "Clicked", "Other");
        Sharing.Others(ScriptLocalization.invitetext + " " + ApplicationController.instance.syncedData.campaignAudiR8Link);
    }
    
    public void buttonTwitterClicked()
    {
        CyraRex.Analytics.LogEvent("INVITE", "Clicked", "Twitter");
        Sharing.TwitterShare(ScriptLocalization.invitetext, ApplicationController.instance.syncedData.campaignAudiR8Link);
    }
    
    public void buttonWhatsappClicked()
    {
        CyraRex.Analytics.LogEvent("INVITE", "Clicked", "Whatsapp");
        Sharing.WhatsappShare(ScriptLocalization.invitetext + " " + ApplicationController.instance.syncedData.campaignAudiR8Link);
    }

	#endregion
	
	#region - Generic -

    private void campaignsChanged()
    {
        // A count above two means three or more invites, which matches the "3" put into the popup
        // text. The completed flag makes this run only once, so later count changes leave the car
        // and the popup alone.
        if (ApplicationController.instance.syncedData.campaignAudiR8Count > 2 && !DataController.instance.campaignAudiR8Completed)
        {
            DataController.instance.campaignAudiR8Completed = true;
            ApplicationController.getCarWithModel("audi_r8").isPurchased = true;

            PopupController.display(ScriptLocalization.congratulations,
                                    ScriptLocalization.unlockedcarwithinvites.Replace("%1", "3"));
            // The OK handler closes the invite panel first and then shows the unlocked car in the
            // garage.
            PopupController.addButton(ScriptLocalization.ok, delegate
            {
                hide();
                MenuController.instance.displaySelectedCarModelInGarage("audi_r8");
            }, PopupButtonColor.YELLOW);
        }
    }
    
    public static void display()
    {
        // The coroutine runs on the singleton so that display can be called statically; the actual
        // showing waits until the end of the current frame.
        instance.StartCoroutine(instance.displayDelayed());
    }

    public IEnumerator displayDelayed()
    {
        yield return new WaitForEndOfFrame();

        container.SetActive(true);

        InviteController.instance.linkText.text = ApplicationController.instance.syncedData.campaignAudiR8Link;

        updateKeyCount();

        //don't display unavailable apps
        updateAppIcons();

        CyraRex.Analytics.LogScreen("Invite for Audi");
    }
    
    public void hide()
    {
        container.SetActive(false);
    }
    
    void OnDisable()
    {
        SyncedData.campaignsChanged -= campaignsChanged;
    }
    
    void OnEnable()
    {
        // Subscribing here and unsubscribing in OnDisable pairs the handler one-to-one. A disabled
        // controller therefore gets no campaign callbacks, and re-enabling it does not add the
        // handler twice.
        SyncedData.campaignsChanged += campaignsChanged;
    }
    
    public void updateAppIcons()
    {
        //don't display unavailable apps
        foreach (var appIcon in appIcons)
        {
            // Email needs both the synced mailInviteEnabled flag and device support; every other
            // method needs only device support.
            if (appIcon.method == SharingMethod.EMAIL)
            {
                appIcon.gameObject.SetActive(ApplicationController.instance.syncedData.mailInviteEnabled && Sharing.isMethodAvailable(appIcon.method));
            }
            else
            {
                appIcon.gameObject.SetActive(Sharing.isMethodAvailable(appIcon.method));
            }
        }
    }
    
	// Ui elements.
	// ==========================================================================================
    public GameObject container;
    
    public UnityEngine.UI.Image[] keyOn;
    public Text linkText;
    
    //apps
    [Serializable]
    public class InviteAppIcon
    {
        public SharingMethod method;
        public GameObject gameObject;
    }
    
    public InviteAppIcon[] appIcons;
    
    public void updateKeyCount()
    {
        StartCoroutine(updateKeyCountAnimation());
    }
    
    private IEnumerator updateKeyCountAnimation()
    {
        float startTime = Time.time;
        float duration = 0.3f;
        // Each key gets its own 0.3 s slot, so the loop runs for 0.3 s times the number of keys
        // even when fewer keys are earned; with 3 keys it lasts 0.9 s.
        float endTime = startTime + (duration * keyOn.Length);
        // Capped at the array length so that a larger synced count cannot index past the last key;
        // keys at or past this count are not touched.
        int codeCount = Mathf.Min(ApplicationController.instance.syncedData.campaignAudiR8Count, keyOn.Length);
        
        //while active
        while (Time.time <= endTime)
        {
            for (int i = 0; i < codeCount; i++)
            {
                // Key i starts animating i*0.3 s after startTime. Lerp clamps its parameter to
                // 0..1, so before its slot a key stays empty at double scale, and after its slot
                // it stays full at normal scale. Example: at 0.45 s, key 1 has t = (0.45-0.3)/0.3
                // = 0.5, giving fill 0.5 and scale 1.5.
                keyOn[i].fillAmount = Mathf.Lerp(0f, 1f, (Time.time - startTime - (i * duration)) / duration);
                keyOn[i].rectTransform.localScale = Vector3.Lerp(Vector3.one * 2f, Vector3.one, (Time.time - startTime - (i * duration)) / duration);
            }
            
            yield return new WaitForEndOfFrame();
        }

        //finish every earned key: full fill, normal scale
        for (int i = 0; i < codeCount; i++)
        {
            // The last animated frame can end with t just below 1, so this pass snaps the earned
            // keys to their end values.
            keyOn[i].fillAmount = codeCount > i ? 1f : 0f;
            keyOn[i].rectTransform.localScale = Vector3.one;
        }
    }

    public static bool isOpen
    {
        get
        {
            // Reports the container's own active flag, not whether its parents are active.
            return instance.container.activeSelf;
        }
    }

	#endregion
}
