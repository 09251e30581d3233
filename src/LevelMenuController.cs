/*
 * Drives the level selection screen. LevelData holds each level's settings and state, plus UI
 * parts that Start looks up by child name. updateLevelPreviews shows each level as in development,
 * locked with its price, waiting for download, or ready, and marks the level chosen last. Clicking
 * a level buys it with coins if it is locked. Otherwise it first downloads the scene bundle if the
 * level is streamed and not yet loadable, then stores the level as selected and opens mode
 * selection. Update shows the download progress while a download runs.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using CyraRex;
using I2.Loc;
using UnityEngine;
using UnityEngine.UI;

[Serializable]
public class LevelData
{
    public string id;         //should be same to file name
    public GameObject containerGO;
    public bool streamed;
    public int price;
    [HideInInspector]
    public WWW downloader;
    [HideInInspector]
    public GameObject lockIcon;             //pre-assigned
    [HideInInspector]
    public GameObject lockInfo;             //pre-assigned
    [HideInInspector]
    public GameObject developmentInfo;      //pre-assigned
    [HideInInspector]
    public GameObject downloadIcon;             //pre-assigned
    [HideInInspector]
    public Image downloadProgress;          //pre-assigned
    [HideInInspector]
    public Text downloadLabel;          //pre-assigned
    [HideInInspector]
    public RawImage image;                  //pre-assigned
    [HideInInspector]
    public Text priceText;                  //pre-assigned
    public Image selectedBG;

    /// <summary>
    /// For non-streamed levels isDownloaded is true from the start; for streamed ones it comes from
    /// the cache check in Start or from a finished download.
    /// </summary>
    public bool isUnlocked;
    public bool isReleased;
    public bool isDownloaded;
}

public class LevelMenuController : MonoBehaviour
{
    #region Static Members
	
	// Access to singleton instance.
	// ==========================================================================================
	private static LevelMenuController _instance;
	public static LevelMenuController instance
	{
		get {
			if (_instance == null)
				_instance = FindObjectOfType<LevelMenuController>();
			return _instance;
		}
	}
	
	#endregion

    #region Ui Elements

    public GameObject containerGO;

    public Material desaturatedLevelMaterial;

    public LevelData[] levels;

    public Button nextButton;
    public Text nextButtonText;
    public Shadow nextButtonTextShadow;
    
	#endregion

	#region Ui Events
	
	public void buttonBackClicked()
    {
        MenuSoundController.instance.playFromPool(AudioType.UI_CLICK);

        hide();
        GarageController.instance.display();
        Adunion4Unity.Instance.ShowFullScreenAd("12");
    }

    public void buttonLevelClicked(string levelName)
    {
        MenuSoundController.instance.playFromPool(AudioType.UI_CLICK);

        LevelData level = levelFromID(levelName);
        // Runs as a coroutine because a streamed level may have to download before it can be
        // selected.
        StartCoroutine(buttonLevelClickedRoutine(level));
    }

    private IEnumerator buttonLevelClickedRoutine(LevelData level)
    {
        // Clicking an unreleased level does nothing.
        if (level.isReleased)
        {
            if (!level.isUnlocked)
            {
                // Coins equal to the price are enough. A purchase only unlocks the level; a second
                // click is needed to select it.
                if (DataController.instance.coins >= level.price)
                {
                    //buy level
                    DataController.instance.removeCoins(level.price, DataController.CoinTransactionType.LEVELPURCHASE);
                    DataController.instance.unlockLevel(level.id);
                    level.isUnlocked = true;
                    updateLevelPreviews();

                    MenuSoundController.instance.playFromPool(AudioType.UI_PURCHASE);
                }
                else
                {
                    PopupController.display(ScriptLocalization.error, ScriptLocalization.notenoughcoinsforitem);
                    PopupController.addButton(ScriptLocalization.ok, null, PopupButtonColor.GRAY);
                    PopupController.addButton(ScriptLocalization.store, delegate
                    {
                        StoreController.instance.display();
                    }, PopupButtonColor.GREEN);
                }
            }
            else
            {
                // A non-null downloader means a download is already running, which blocks a second
                // one from a repeated click; the running one selects the level once it is loadable.
                if (level.streamed && level.downloader != null && !Application.CanStreamedLevelBeLoaded(level.id))
                    yield break;
                // The version 1 passed here matches the Caching.IsVersionCached check in Start, so
                // a cached bundle counts as downloaded on the next launch.
                if (level.streamed && level.downloader == null && !Application.CanStreamedLevelBeLoaded(level.id))
                {
                    //download
                    level.downloader = WWW.LoadFromCacheOrDownload(levelDownloadUrl(level.id), 1);
                    yield return level.downloader;
                    
                    if (level.downloader.error == null)
                    {
                        // Reading assetBundle loads the bundle, which is what makes its streamed
                        // scene loadable by id.
                        AssetBundle levelBundle = level.downloader.assetBundle;
                        
                        level.isDownloaded = true;
                        updateLevelPreviews();
                    }
                    else
                    {
                        PopupController.display(ScriptLocalization.error, ScriptLocalization.leveldownloaderror + level.downloader.error);
                        PopupController.addButton(ScriptLocalization.ok, null, PopupButtonColor.GRAY);
                        
                        // Disposing and clearing the downloader lets a later click start a fresh
                        // download.
                        level.downloader.Dispose();
                        level.downloader = null;
                        updateLevelPreviews();
                        
                        yield break;
                    }
                }
                
                // The level is stored both as this session's selection and as the persisted last
                // choice that the Next button uses.
                ApplicationController.selectedLevel = level.id;
                DataController.instance.lastSelectedLevel = level.id;
                
                hide();
                
                ModeSelectController.instance.display();
            }
        }
    }
    
    public void buttonNextClicked()
    {
        MenuSoundController.instance.playFromPool(AudioType.UI_CLICK);

        // Next re-enters the level chosen last without going through the per-level purchase or
        // download checks.
        ApplicationController.selectedLevel = DataController.instance.lastSelectedLevel;

        hide();

        ModeSelectController.instance.display();
    }

    #endregion

    #region Generic Methods

    public void display()
    {
        Adunion4Unity.Instance.ShowBanner("2");
        MenuController.menuState = MenuState.LEVELSELECT;
        
        updateLevelPreviews();
        updateNextButton();
        
        containerGO.SetActive(true);
        SharedMenusController.instance.signInActive = true;
        SharedMenusController.instance.displayCenterBG();

        CyraRex.Analytics.LogScreen("Level Selection");
    }

    public void hide()
    {
        containerGO.SetActive(false);
        SharedMenusController.instance.hideCenterBG();
        Adunion4Unity.Instance.CloseBanner();
    }

    public string levelDownloadUrl(string levelID)
    {
        return "https://cdn.example/bundle/scene/{file}.unity3D".Replace("{file}", levelID);
    }

    public LevelData levelFromID(string levelID)
    {
        foreach (LevelData level in levels)
        {
            // Exact, case-sensitive match; returns null when no level has the id.
            if (level.id == levelID) return level;
        }

        return null;
    }

    #endregion




    void Start()
    {
        foreach (var level in levels)
        {
            level.isUnlocked = DataController.instance.isLevelUnlocked(level.id);
            // Non-streamed levels count as downloaded; streamed ones count only if version 1 of
            // their bundle is in the cache.
            level.isDownloaded = !level.streamed || Caching.IsVersionCached(levelDownloadUrl(level.id), 1);

            // A missing child makes FindChild return null, and the access that follows then
            // throws, so every level container needs these named children.
            level.lockIcon = level.containerGO.transform.FindChild("lockIcon").gameObject;
            level.downloadIcon = level.containerGO.transform.FindChild("downloadIcon").gameObject;
            level.downloadProgress = level.containerGO.transform.FindChild("downloadProgress").GetComponent<Image>();
            level.downloadLabel = level.containerGO.transform.FindChild("downloadLabel").GetComponent<Text>();
            level.lockInfo = level.containerGO.transform.FindChild("lockInfo").gameObject;
            level.developmentInfo = level.containerGO.transform.FindChild("development").gameObject;
            level.priceText = level.lockInfo.transform.FindChild("price").GetComponent<Text>();
            level.image = level.containerGO.transform.FindChild("img").GetComponent<RawImage>();
        }

        updateLevelPreviews();
        updateNextButton();
    }

    void Update()
    {
        foreach (var level in levels)
        {
            // Updates only while a download is running and below 100%; once it reaches 1, the last
            // values stay until updateLevelPreviews hides them.
            if (level.downloader != null && level.downloader.progress < 1f)
            {
                // The fill shrinks as progress grows: at 0.25 progress the fill is 0.75 and the
                // label reads %25.
                level.downloadProgress.fillAmount = 1f - level.downloader.progress;
                level.downloadLabel.text = "%" + (int)(level.downloader.progress * 100f);
            }
        }
    }

    private void updateLevelPreviews()
    {
        foreach (var level in levels)
        {
            // The states are checked in order: not released, locked, not downloaded, ready. Each
            // level falls into the first state that matches.
            if (!level.isReleased)
            {
                level.image.material = desaturatedLevelMaterial;
                level.developmentInfo.SetActive(true);
            }
            else if (!level.isUnlocked)
            {
                level.priceText.text = level.price.ToString("N0");

                level.image.material = desaturatedLevelMaterial;
                level.lockIcon.SetActive(true);
                level.lockInfo.SetActive(true);
            }
            else if (!level.isDownloaded)
            {
                // The image material is not changed in this state, so it keeps whatever an earlier
                // state set.
                level.lockIcon.SetActive(false);
                level.lockInfo.SetActive(false);
                level.downloadIcon.SetActive(true);
                level.downloadLabel.gameObject.SetActive(true);
                level.downloadLabel.text = ScriptLocalization.download;
                level.downloadProgress.gameObject.SetActive(true);
            }
            else
            {
                level.image.material = null;

                level.downloadIcon.SetActive(false);
                level.downloadProgress.gameObject.SetActive(false);
                level.downloadLabel.gameObject.SetActive(false);

                level.lockIcon.SetActive(false);
                level.lockInfo.SetActive(false);
            }

            if (level.id == DataController.instance.lastSelectedLevel)
            {
                level.selectedBG.enabled = true;
                // Besides the highlight, every refresh also writes the last selected level into
                // ApplicationController.selectedLevel.
                ApplicationController.selectedLevel = level.id;
            }
            else
            {
                level.selectedBG.enabled = false;
            }
        }
    }

    private void updateNextButton()
    {
        // An empty lastSelectedLevel means nothing has been chosen yet; the button is then
        // disabled and its text dimmed to 30% alpha.
        if (DataController.instance.lastSelectedLevel.Equals(string.Empty))
        {
            nextButton.interactable = false;
            nextButtonText.color = new Color(0f, 0f, 0f, 0.3f);
            nextButtonTextShadow.enabled = false;
        }
        else
        {
            nextButton.interactable = true;
            nextButtonText.color = new Color(0f, 0f, 0f, 1f);
            nextButtonTextShadow.enabled = true;
        }
    }
}
