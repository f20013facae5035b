/*
 * Drives one tile in the more-games grid. Its data string has the form "label,url,image" and is
 * cached in PlayerPrefs under "moregames_<index>". The picture is loaded from a copy in
 * persistentDataPath/moregames; if that fails it is downloaded and saved there, and if the
 * download also fails the "nomoregames" resource is shown. setUp places the tile and loads any
 * cached data, and update applies fresh data from the server.
 */
using UnityEngine;
using System.Collections;

public class moreGamesItem : MonoBehaviour {
	private menu m;
	public GameObject loading;
	private string url=string.Empty;
	private string label=string.Empty;
	private bool hasImage;
	private int index;
	private string image=string.Empty;

	/// <summary>
	/// An empty url means no data has arrived yet, so the tile gives the negative beep.
	/// </summary>
	public void openUrl(){
		if(url.Length>0){
			m.buttonBeep();
			Application.OpenURL(url);
		}else{
			m.lockedBeep();
		}
	}

	public void setUp(int i, Transform obj, menu me){
		index = i;
		transform.parent = obj;
		transform.localScale=Vector3.one;
		// Three columns 270 apart and rows 250 apart. Example: i = 4 is column 1 of row 1, placed
		// at (0, -130).
		transform.localPosition = new Vector3(-270+(270*(i%3)),120-(250*(i/3)),0);
		transform.GetComponent<UIDragScrollView>().scrollView = obj.GetComponent<UIScrollView>();
		m=me;
		if(PlayerPrefs.HasKey("moregames_"+i)){
			// The string must hold at least three comma-separated fields, so a label cannot
			// contain a comma.
			string[] data = PlayerPrefs.GetString("moregames_"+i).Split(","[0]);
			label = data[0];
			GetComponentInChildren<UILabel>().text = label;
			url = data[1];
			image = data[2];
			StartCoroutine("loadImage");
		}
	}

	/// <summary>
	/// Nothing happens when the new string equals the cached one. The picture is fetched again only
	/// if its URL changed or no picture has loaded yet.
	/// </summary>
	public void update(string newData){
		if(!PlayerPrefs.HasKey("moregames_"+index) || !newData.Equals(PlayerPrefs.GetString("moregames_"+index))){
			PlayerPrefs.SetString("moregames_"+index, newData);
			PlayerPrefs.Save();
			string[] data = newData.Split(","[0]);
			if(!label.Equals(data[0])){
				label = data[0];
				GetComponentInChildren<UILabel>().text = label;
			}
			url = data[1];
			if(!image.Equals(data[2]) || !hasImage){
				hasImage=false;
				loading.SetActive(true);
				GetComponentInChildren<UITexture>().mainTexture = null;
				image = data[2];
				StartCoroutine("loadImageFromNet");
			}
		}
	}

	private IEnumerator loadImage(){
		string path = "file://" + Application.persistentDataPath+"/moregames/" + index + ".jpg";
		WWW www = new WWW(path);
		yield return www;
		// An 8×8 texture is handled the same way as an error, and the tile falls back to
		// downloading.
		if(www.error!=null || (www.texture.width==8 && www.texture.height ==8)){
			StartCoroutine("loadImageFromNet");
		}else{
			GetComponentInChildren<UITexture>().mainTexture = www.texture;
			hasImage=true;
			loading.SetActive(false);
		}
	}

	private IEnumerator loadImageFromNet(){
		WWW www = new WWW(image);
		Debug.Log ("WWW: "+www.url);
		
		yield return www;
		Debug.Log ("- error: "+www.error);
		if(www.error!=null || (www.texture.width==8 && www.texture.height ==8)){
			GetComponentInChildren<UITexture>().mainTexture = Resources.Load("nomoregames") as Texture;
			loading.SetActive(false);
		}else{
			string path = Application.persistentDataPath+"/moregames";
			if( !System.IO.Directory.Exists(path) ) {
				System.IO.Directory.CreateDirectory(path);
			}
			System.IO.File.WriteAllBytes(path+"/" + index + ".jpg", www.bytes);
			GetComponentInChildren<UITexture>().mainTexture = www.texture;
			hasImage=true;
			loading.SetActive(false);
		}
	}
}
