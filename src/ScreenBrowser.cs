using System;
using System.Collections.Generic;
using System.IO;
using UnityEngine;

/// <summary>
/// The 3D browser of the movies that have a saved thumbnail, newest first, a page of movie items
/// at a time. The list of movie paths is saved in the data folder and read back at start.
/// </summary>
public class ScreenBrowser : MonoBehaviour {

	public MediaPlayerCtrl videoBehaviour;
	public GameObject[] movieItems;
	public Texture2D emptyItemTexture;

	private string strMoviesListFileName = "/ScreenBrowserMoviesList";
	private List<string> moviePaths = new List<string>();
	private Dictionary<string, Texture> thumbnails = new Dictionary<string, Texture>();
	private int iCurrentPage = 0;
	private GameObject shownFileNameItem = null;

	void Awake ()
	{
		if(File.Exists(Application.persistentDataPath + strMoviesListFileName))
		{
			StreamReader sr = new StreamReader(Application.persistentDataPath + strMoviesListFileName);
			while(sr.EndOfStream == false)
			{
				string strLine = sr.ReadLine();
				if(strLine != string.Empty)
					moviePaths.Add(strLine);
			}
			sr.Close();
		}
		Show(true);
	}

	/// <summary>
	/// Puts the movie first in the list with the current video texture as its thumbnail and saves
	/// the list.
	/// </summary>
	public void SaveThumbnail(string strPath)
	{
		if(string.IsNullOrEmpty(strPath))
			return;

		moviePaths.Remove(strPath);
		moviePaths.Insert(0, strPath);
		thumbnails[strPath] = videoBehaviour.GetVideoTexture();

		StreamWriter sw = new StreamWriter(Application.persistentDataPath + strMoviesListFileName);
		foreach(var path in moviePaths)
			sw.WriteLine(path);
		sw.Close();

		Show(false);
	}

	/// <summary>
	/// Lays the thumbnails of the current page, or of the first page, on the movie items.
	/// </summary>
	public void Show(bool bFirstPage)
	{
		if(bFirstPage)
			iCurrentPage = 0;

		for(int i = 0; i < movieItems.Length; i++)
		{
			Texture tex = null;
			string strPath = GetVideoPath(movieItems[i]);
			if(strPath != string.Empty)
				thumbnails.TryGetValue(strPath, out tex);
			movieItems[i].renderer.material.mainTexture = tex ? tex : emptyItemTexture;
		}
	}

	public void ShowNextPage()
	{
		if((iCurrentPage + 1) * movieItems.Length < moviePaths.Count)
		{
			iCurrentPage++;
			Show(false);
		}
	}

	public void ShowPrevPage()
	{
		if(iCurrentPage > 0)
		{
			iCurrentPage--;
			Show(false);
		}
	}

	/// <summary>
	/// The movie path of an item on the current page, or string.Empty for an empty item.
	/// </summary>
	public string GetVideoPath(GameObject item)
	{
		int iItem = Array.IndexOf(movieItems, item);
		int iMovie = iCurrentPage * movieItems.Length + iItem;
		if(iItem < 0 || iMovie >= moviePaths.Count)
			return string.Empty;
		return moviePaths[iMovie];
	}

	/// <summary>
	/// Shows the file name of the item's movie while the item is shown; null clears it.
	/// </summary>
	public void ShowFileName(GameObject item)
	{
		shownFileNameItem = item;
	}

	void OnGUI()
	{
		if(shownFileNameItem == null || !shownFileNameItem.renderer.enabled)
			return;
		string strPath = GetVideoPath(shownFileNameItem);
		if(strPath != string.Empty)
			GUI.Label(new Rect(Screen.width / 2f - 200, Screen.height * 0.1f, 400, 50), strPath.Substring(strPath.LastIndexOf('/') + 1));
	}
}
