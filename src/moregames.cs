/*
 * Fills the more-games scroll view. If gameData.gameItems is null, the tiles are first rebuilt
 * from the count cached under "moregames". Then the list is fetched from the server, one game per
 * line, reusing existing tiles by index, adding new ones and removing extras. The new count and
 * the current hour are saved at the end. The error label reads "loading..." until tiles exist, and
 * shows a connection message only if the fetch fails with no tiles at all.
 */
using UnityEngine;
using System.Collections;

public class moregames : MonoBehaviour {
	public GameObject itemPrefab;
	public Transform scrollView;
	public GameObject error;
	public menu m;

	void Start () {
		PlayerPrefs.DeleteKey("moregamestime");
		PlayerPrefs.Save();
		error.GetComponent<UILabel>().text = "loading...";
		if(gameData.gameItems==null){
			gameData.gameItems = new ArrayList();
			if(PlayerPrefs.HasKey("moregames")){
				int current = PlayerPrefs.GetInt("moregames");
				if(current>0) error.SetActive(false);
				for(int i=0; i<current;i++){
					GameObject obj = (GameObject)Instantiate(itemPrefab);
					obj.GetComponent<moreGamesItem>().setUp(i,scrollView, m);
					gameData.gameItems.Add(obj);
				}
				scrollView.GetComponent<UIScrollView>().ResetPosition();
			}
		}
		if(!PlayerPrefs.HasKey("moregamestime") || Mathf.Abs(PlayerPrefs.GetInt("moregamestime")-System.DateTime.Now.Hour) > 2){
			StartCoroutine("LoadData");
		}
	}

	private IEnumerator LoadData(){
		WWW www = new WWW("http://www.studio.example/boxdashgame/moregames.php?game=boxgame&platform=android");
		Debug.Log ("WWW: "+www.url);

		yield return www;
		Debug.Log ("- error: "+www.error);
		Debug.Log ("- text: "+www.text);
		if(www.error==null){
			string[] data = www.text.Split("\n"[0]);
			if(data.Length>0) error.SetActive(false);
			// index counts only non-empty lines. Example: "a\nb\n" splits into three parts, the
			// last one empty, so index ends at 2.
			int index = 0;
			foreach(string game in data){
				if(game.Length > 0){
					if(gameData.gameItems.Count > index){
						((GameObject)gameData.gameItems[index]).GetComponent<moreGamesItem>().update(game);
					}else{
						GameObject obj = (GameObject)Instantiate(itemPrefab);
						obj.GetComponent<moreGamesItem>().setUp(index,scrollView, m);
						obj.GetComponent<moreGamesItem>().update(game);
						gameData.gameItems.Add(obj);
					}
					index++;
				}
			}
			// At most 15 surplus tiles are removed per fetch. Each removed tile's cached key is
			// deleted by its index, which equals the list count after RemoveAt.
			int count = 15;
			while(gameData.gameItems.Count > index && count>0){
				count--;
				Destroy((GameObject)gameData.gameItems[gameData.gameItems.Count-1]);
				gameData.gameItems.RemoveAt(gameData.gameItems.Count-1);
				PlayerPrefs.DeleteKey("moregames_"+gameData.gameItems.Count);
			}
			PlayerPrefs.SetInt("moregames", index);
			PlayerPrefs.SetInt("moregamestime", System.DateTime.Now.Hour);
			PlayerPrefs.Save();
		}else if(gameData.gameItems.Count == 0){
			error.GetComponent<UILabel>().text = "error\nno connection?";
		}
	}
}
