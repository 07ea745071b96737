using UnityEngine;
using System.Collections;
using UnityEngine.UI;
#if UNITY_EDITOR
using UnityEditor;
#endif
using System;

public partial class SWMoreGamesController : MonoBehaviour {

	public RectTransform tfInterface;
	private Vector3 offscreenPosition  = Vector3.zero; // offscreen position being determined on load based on the RectTransforms width/height
	private Vector3 onscreenPosition; // inspector values are inaccurate for UI

	public float delayShow; // delay until slide in becomes active
	public float delayHide; // delay until slide out becomes active 
	public float duration = 1.0f; // tween duration of slide

	private ArrayList entries; // GameEntries placed as children of this gameObject
	private SWGameEntry currentEntry; // this can be an invalid reference, meaning, it does not point to an object on the DontDestroyOnLoadTransform
	public SWGameEntry baseEntry; // the gameEntry that serves as a template

	private WWW www;

	void Awake(){
		baseEntry.gameObject.SetActive( false);

		_instance = this;
		onscreenPosition = tfInterface.anchoredPosition3D;
		offscreenPosition = new Vector3( -tfInterface.sizeDelta.x * 1.3f, -tfInterface.sizeDelta.y * 1.3f, 0f);
		tfInterface.anchoredPosition3D = offscreenPosition;
		entries = new ArrayList( GetComponentsInChildren<SWGameEntry>());
	}

	void Start(){
		if( string.IsNullOrEmpty( SWProjectSettings.swgm_dataUrl)){
			Debug.LogError( "SWGM Data URL is missing!");
			return;
		}
		StartCoroutine( GetServerData());
	}

	void Update(){

	} // Update

	public static void Show(){
		Instance.show();		
	} // Show

	private void show(){

		ChangeEntry();

		if( duration > 0){
			Go.killAllTweensWithTarget( tfInterface);
			Go.to( tfInterface, duration, new GoTweenConfig().setDelay( delayShow).vector3Prop( "anchoredPosition3D", onscreenPosition, false).setEaseType( GoEaseType.SineOut));
		}else{
			tfInterface.anchoredPosition3D = onscreenPosition;
		}
	} // show

	public static void Hide(){
		Instance.hide();		
	} // Hide

	private void hide(){

		Debug.Log( "Hide");
		if( duration > 0){
			Go.killAllTweensWithTarget( tfInterface);
			Go.to( tfInterface, duration, new GoTweenConfig().setDelay( delayHide).vector3Prop( "anchoredPosition3D", offscreenPosition, false).setEaseType( GoEaseType.SineIn));
		}else{
			tfInterface.anchoredPosition3D = offscreenPosition;
		}
	} // Hide

	private void ChangeEntry(){
		int i = 0;
		foreach( SWGameEntry entry in entries){	
			if( i == currentEntryIndex){
				entry.gameObject.SetActive( true);
				currentEntry = entry;
			}else{
				entry.gameObject.SetActive( false);
			}
			i++;
		}
		currentEntryIndex ++;
		if( currentEntryIndex >= entries.Count){
			currentEntryIndex = 0;
		}
	} // ChangeEntry

	private int currentEntryIndex{
		get{
			if( PlayerPrefs.HasKey( "_swMoreGamesControllerIndex")){
				return PlayerPrefs.GetInt( "_swMoreGamesControllerIndex");
			}
			return 0;
		}
		set{
			PlayerPrefs.SetInt( "_swMoreGamesControllerIndex", value);
		}
	} // currentEntryIndex

	private void InterfaceTouched(){
		if( currentEntry != null){
			currentEntry.OpenStoreLink();		
		}else{
			Debug.LogError( "No current entry present");
		}
	} // InterfaceTouched

	private static SWMoreGamesController _instance = null;
	public static SWMoreGamesController Instance{
		get{ 
			if( _instance == null){
				_instance = GameObject.FindObjectOfType<SWMoreGamesController>();
			}
			return _instance; 
		}
	} // Instance

	public static string downloadPath{ 
		get{
			if( string.IsNullOrEmpty( Application.persistentDataPath))
				return "/storage/sdcard0/Android/data/" + Application.bundleIdentifier + "/files"; // datapath doesnt exists on android => maybe we can guess temporary datapath
			else
				return Application.persistentDataPath;
		}
	} // downloadPath

	public static string GetCachePath( string filename){
		return downloadPath + "/" + filename;
	} // GetCachePath
}
