using UnityEngine;
#if !UNITY_WP8
#if UNITY_EDITOR
using UnityEditor;
 
#endif
#endif

public class SWProjectSettings : ScriptableObject {

	private const string swSettingsAssetName = "SWGameSettings";
	private const string swSettingsPath = "Prinoro/BuildTools/Resources";
	private const string swSettingsAssetExtension = ".asset";
	
	private static SWProjectSettings instance;

	public static SWProjectSettings Instance
	{
		get
		{
			if (object.ReferenceEquals(SWProjectSettings.instance, null))
			{
                instance = Resources.Load(swSettingsAssetName) as SWProjectSettings;

			    if (object.ReferenceEquals(instance, null))
			    {
				    instance = CreateInstance<SWProjectSettings>();
#if UNITY_EDITOR
#if !UNITY_WP8
				    System.IO.Directory.CreateDirectory(System.IO.Path.Combine(Application.dataPath, swSettingsPath));
				    AssetDatabase.Refresh();
				    AssetDatabase.CreateAsset(instance, "Assets/" + swSettingsPath + "/" + swSettingsAssetName + swSettingsAssetExtension);
#endif
#endif
                }

            }
			return instance;
        }
	}

    [SerializeField]
    private bool _showDebugLog = false;
    public static bool showDebugLog
    {
        get { return Instance._showDebugLog; }
        set
        {
            Instance._showDebugLog = value;
            DirtyEditor();
        }
    }


    [SerializeField]
    private AndroidVersion _androidVersion = AndroidVersion.GooglePlay;
    public static AndroidVersion androidVersion
    {
        get { return Instance._androidVersion; }
        set
        {
            Instance._androidVersion = value;
            DirtyEditor();
        }
    }


    [SerializeField]
    private bool _iosIapIsSandbox = false;
    public static bool iosIapIsSandbox
    {
        get { return Instance._iosIapIsSandbox; }
        set
        {
            Instance._iosIapIsSandbox = value;
            DirtyEditor();
        }
    }


    [SerializeField]
    private string _pathIOSCopyDirectory;
    public static string pathIOSCopyDirectory
    {
        get { return Instance._pathIOSCopyDirectory; }
        set
        {
            Instance._pathIOSCopyDirectory = value;
            DirtyEditor();
        }
    }

    [SerializeField]
    private string _pathWP8CopyDirectory;
    public static string pathWP8CopyDirectory
    {
        get { return Instance._pathWP8CopyDirectory; }
        set
        {
            Instance._pathWP8CopyDirectory = value;
            DirtyEditor();
        }
    }

    [SerializeField]
    private string _swmg_dataUrl_apple;
    [SerializeField]
    private string _swmg_dataUrl_google;
    [SerializeField]
    private string _swmg_dataUrl_amazon;
    [SerializeField]
    private string _swmg_dataUrl_winphone;
    public static string swgm_dataUrl
    {
        get {

#if UNITY_IOS
            return Instance._swmg_dataUrl_apple;
#elif UNITY_WP8
            return Instance._swmg_dataUrl_winphone;
#else
            switch (androidVersion)  
            {
                case AndroidVersion.GooglePlay: return Instance._swmg_dataUrl_google;
                default:
                    return Instance._swmg_dataUrl_amazon;
            }
#endif
        }
        set
        {

#if UNITY_IOS
            Instance._swmg_dataUrl_apple = value;
#elif UNITY_WP8
            Instance._swmg_dataUrl_winphone = value;
#else
            switch (androidVersion)
            {
                case AndroidVersion.GooglePlay:
                    Instance._swmg_dataUrl_google = value;
                    break;
                default:
                    Instance._swmg_dataUrl_amazon = value;
                    break;
            }
#endif
            DirtyEditor();
        }
    }

    [SerializeField]
    private string _flurryApiKey_AndroidGooglePlay;
    public static string flurryApiKey_AndroidGooglePlay
    {
        get { return Instance._flurryApiKey_AndroidGooglePlay; }
        set
        {
            Instance._flurryApiKey_AndroidGooglePlay = value;
            DirtyEditor();
        }
    }

    [SerializeField]
    private string _flurryApiKey_AndroidAmazon;
    public static string flurryApiKey_AndroidAmazon
    {
        get { return Instance._flurryApiKey_AndroidAmazon; }
        set
        {
            Instance._flurryApiKey_AndroidAmazon = value;
            DirtyEditor();
        }
    }

    [SerializeField]
    private string _flurryApiKey_iOS;
    public static string flurryApiKey_iOS
    {
        get { return Instance._flurryApiKey_iOS; }
        set
        {
            Instance._flurryApiKey_iOS = value;
            DirtyEditor();
        }
    }

    [SerializeField]
    private string _flurryApiKey_wp8;
    public static string flurryApiKey_wp8
    {
        get { return Instance._flurryApiKey_wp8; }
        set
        {
            Instance._flurryApiKey_wp8 = value;
            DirtyEditor();
        }
    }

    public static string flurryApiKey
    {
        get
        {
#if UNITY_IOS
            return SWProjectSettings.flurryApiKey_iOS;
#elif UNITY_WP8
            return SWProjectSettings.flurryApiKey_wp8;
#else
            switch (androidVersion)
            {
                case AndroidVersion.GooglePlay:
                    return SWProjectSettings.flurryApiKey_AndroidGooglePlay;
                default:
                    return SWProjectSettings.flurryApiKey_AndroidAmazon;
            }
#endif
        }
    }

    [SerializeField]
    private string _wp8ApplicationId;
    public static string wp8ApplicationId
    {
        get { return Instance._wp8ApplicationId; }
        set
        {
            Instance._wp8ApplicationId = value;
            DirtyEditor();
        }
    }

    [SerializeField]
    private string _wp8WindowsPhoneAdsMainBanner;
    public static string wp8WindowsPhoneAdsMainBanner
    {
        get { return Instance._wp8WindowsPhoneAdsMainBanner; }
        set
        {
            Instance._wp8WindowsPhoneAdsMainBanner = value;
            DirtyEditor();
        }
    }

    [SerializeField]
    private string _wp8WindowsPhoneAdsPlaceShipsBanner;
    public static string wp8WindowsPhoneAdsPlaceShipsBanner
    {
        get { return Instance._wp8WindowsPhoneAdsPlaceShipsBanner; }
        set
        {
            Instance._wp8WindowsPhoneAdsPlaceShipsBanner = value;
            DirtyEditor();
        }
    }

    [SerializeField]
    private string _wp8WindowsPhoneAdsResultsBanner;
    public static string wp8WindowsPhoneAdsResultsBanner
    {
        get { return Instance._wp8WindowsPhoneAdsResultsBanner; }
        set
        {
            Instance._wp8WindowsPhoneAdsResultsBanner = value;
            DirtyEditor();
        }
    }

    [SerializeField]
    private string _wp8WindowsPhoneAdsMoreGamesBanner;
    public static string wp8WindowsPhoneAdsMoreGamesBanner
    {
        get { return Instance._wp8WindowsPhoneAdsMoreGamesBanner; }
        set
        {
            Instance._wp8WindowsPhoneAdsMoreGamesBanner = value;
            DirtyEditor();
        }
    }

    [SerializeField]
    private string _wp8VServ_BannerId;
    public static string vServBannerId
    {
        get { return Instance._wp8VServ_BannerId; }
        set {
            Instance._wp8VServ_BannerId = value;
        }
    }

    [SerializeField]
    private string _wp8VServ_InterstitialId;
    public static string vServInterstititalId
    {
        get { return Instance._wp8VServ_InterstitialId; }
        set {
            Instance._wp8VServ_InterstitialId = value;
        }
    }
    [SerializeField]
    private string _storeURL_AndroidGooglePlay;
    public static string storeURL_AndroidGooglePlay
    {
        get { return Instance._storeURL_AndroidGooglePlay; }
        set
        {
            Instance._storeURL_AndroidGooglePlay = value;
            DirtyEditor();
        }
    }

    [SerializeField]
    private string _storeURL_AndroidAmazon;
    public static string storeURL_AndroidAmazon
    {
        get { return Instance._storeURL_AndroidAmazon; }
        set
        {
            Instance._storeURL_AndroidAmazon = value;
            DirtyEditor();
        }
    }

    [SerializeField]
    private string _storeURL_iOS;
    public static string storeURL_iOS
    {
        get { return Instance._storeURL_iOS; }
        set
        {
            Instance._storeURL_iOS = value;
            DirtyEditor();
        }
    }

    [SerializeField]
    private string _storeURL_wp8;
    public static string storeURL_wp8
    {
        get { return Instance._storeURL_wp8; }
        set
        {
            Instance._storeURL_wp8 = value;
            DirtyEditor();
        }
    }

    public static string storeURL
    {
        get
        {
#if UNITY_IOS
            return SWProjectSettings.storeURL_iOS;
#elif UNITY_WP8
            return SWProjectSettings.storeURL_wp8;
#else
            switch (androidVersion)
            {
                case AndroidVersion.GooglePlay:
                    return SWProjectSettings.storeURL_AndroidGooglePlay;
                default:
                    return SWProjectSettings.storeURL_AndroidAmazon;
            }
#endif
        }
    }

    [SerializeField]
    private string _shareDownloadURL;
    public static string shareDownloadURL
    {
        get { return Instance._shareDownloadURL; }
        set
        {
            Instance._shareDownloadURL = value;
            DirtyEditor();
        }
    }

    [SerializeField]
    private string _moreGamesURL_Google;
    public static string moreGamesURL_Google
    {
        get { return Instance._moreGamesURL_Google; }
        set
        {
            Instance._moreGamesURL_Google = value;
            DirtyEditor();
        }
    }

    [SerializeField]
    private string _moreGamesURL_Amazon;
    public static string moreGamesURL_Amazon
    {
        get { return Instance._moreGamesURL_Amazon; }
        set
        {
            Instance._moreGamesURL_Amazon = value;
            DirtyEditor();
        }
    }
    [SerializeField]
    private string _moreGamesURL_Apple;
    public static string moreGamesURL_Apple
    {
        get { return Instance._moreGamesURL_Apple; }
        set
        {
            Instance._moreGamesURL_Apple = value;
            DirtyEditor();
        }
    }

    [SerializeField]
    private string _moreGamesURL_WindowPhone;
    public static string moreGamesURL_WindowPhone
    {
        get { return Instance._moreGamesURL_WindowPhone; }
        set
        {
            Instance._moreGamesURL_WindowPhone = value;
            DirtyEditor();
        }
    }

    public static string moreGamesURL
    {
        get
        {
#if UNITY_IOS
            return SWProjectSettings.moreGamesURL_Apple;
#elif UNITY_WP8
            return SWProjectSettings.moreGamesURL_WindowPhone;
#else
            switch (androidVersion)
            {
                case AndroidVersion.Amazon:
                    return SWProjectSettings.moreGamesURL_Amazon;
                default:
                    return SWProjectSettings.moreGamesURL_Google;
            }
#endif
        }
        set
        {
#if UNITY_IOS
            SWProjectSettings.moreGamesURL_Apple = value;
#elif UNITY_WP8
            SWProjectSettings.moreGamesURL_WindowPhone = value;
#else
            switch (androidVersion)
            {
                case AndroidVersion.Amazon:
                    SWProjectSettings.moreGamesURL_Amazon = value;
                    break;
                default:
                    SWProjectSettings.moreGamesURL_Google = value;
                    break;
            }
#endif
        }
    }

    [SerializeField]
    private bool _androidManifestNeedsUpdate = false;
    public static bool androidManifestNeedsUpdate
    {
        get { return Instance._androidManifestNeedsUpdate; }
        set
        {
            Instance._androidManifestNeedsUpdate = value;
            DirtyEditor();
        }
    }

    [SerializeField]
    private string _urlFacebook;
    public static string urlFacebook
    {
        get { return Instance._urlFacebook; }
        set
        {
            Instance._urlFacebook = value;
        }
    }

    [SerializeField]
    private string _urlTwitter;
    public static string urlTwitter
    {
        get { return Instance._urlTwitter; }
        set { Instance._urlTwitter = value; }
    }
    [SerializeField]
    private string _gps_ApplicationId = string.Empty;
    public static string gps_ApplicationId
    {
        get { return Instance._gps_ApplicationId; }
        set
        {
            Instance._gps_ApplicationId = value;
            DirtyEditor();
        }
    }

    [SerializeField]
    private string _appodeal_appKey = string.Empty;

    [SerializeField]
    private string _appodeal_appKeyIOS = string.Empty;

    public static string appodealAppKey
    {
        get {

#if UNITY_IOS
            return Instance._appodeal_appKeyIOS;
#else
            return Instance._appodeal_appKey;
#endif
        }
        set
        {
#if UNITY_IOS
            Instance._appodeal_appKeyIOS = value;
#else
            Instance._appodeal_appKey = value;
#endif
            DirtyEditor();
        }
    }

    [SerializeField]
    private bool _appodealTestModeEnabled = false;
    public static bool appodealTestmodeEnabled
    {
        get { return Instance._appodealTestModeEnabled; }
        set
        {
            Instance._appodealTestModeEnabled = value;
            DirtyEditor();
        }
    }

    private static void DirtyEditor()
	{
#if UNITY_EDITOR
#if !UNITY_WP8
		EditorUtility.SetDirty(Instance);
		AssetDatabase.SaveAssets();
#endif
#endif
	}


}
