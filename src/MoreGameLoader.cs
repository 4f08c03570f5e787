/*
 * Parses the cached game list as JSON into the static GameList and shows registered buttons once
 * the list has entries and bSwitch is on. Start uses an already loaded GameList at once; otherwise
 * it arms Update. Update checks MoreGameChecker.HasGames every 3 seconds of real time, then starts
 * StartLoad a single time. MoreGameObserver components register their buttons with the
 * last-awakened Instance.
 */
using System.Collections;
using System.Collections.Generic;
using System;
using System.Security.Cryptography;
using UnityEngine;
using LitJson;
using UnityEngine.SceneManagement;

public class MoreGameLoader : MonoBehaviour
{

    public delegate void OnMoreGameLoad(List<Dictionary<string, string>> list);

    [System.NonSerialized]
    public static bool bSwitch = true;

    public OnMoreGameLoad onMoreGameLoad;


    /// <summary>
    /// Static, so a list parsed in one scene is reused by loaders in later scenes without
    /// reloading.
    /// </summary>
    public static List<Dictionary<string, string>> GameList;

    List<GameObject> m_buttons = new List<GameObject>();
    public static MoreGameLoader Instance;

    public void ShowButton()
    {
        if(GameList != null && GameList.Count > 0 && bSwitch)
        {
            foreach(var b in m_buttons)
            {
                b.SetActive(true);
            }
        }
    }

    void Awake()
		{
			// A later Awake overwrites Instance, so registration goes to the newest loader.
			Instance = this;

		}

		// Use this for initialization
		void Start()
		{
        // Backdating by 3 seconds lets the first check run on the first Update after Start.
        startTime = Time.realtimeSinceStartup - 3;
        needUpdate = true;
        

        onMoreGameLoad = (list) => {
            if(list != null && list.Count > 0 && bSwitch)
            {              
                foreach (var b in m_buttons)
                {
                    b.SetActive(true);
                }
            }
        };

        if(GameList != null)
        {
            needUpdate = false;
            if(onMoreGameLoad != null)
            {
                onMoreGameLoad(GameList);
            }
        }

		}

    float startTime;
    bool needUpdate;

    // Update is called once per frame
    void Update()
    {
        // Checks at most every 3 s; for example, with startTime 10.0 the next check is the first
        // frame after 13.0.
        if (needUpdate && Time.realtimeSinceStartup > startTime + 3)
        {
            startTime = Time.realtimeSinceStartup;
            if (MoreGameChecker.HasGames)
            {
                // Cleared before loading, so StartLoad runs only once even if the read fails.
                needUpdate = false;
                StartCoroutine(StartLoad());
            }
        }

    }


    IEnumerator StartLoad()
    {
        string filePath = MoreGameChecker.GetLocalGameList();

        var www = new WWW("file:///" + filePath);
        yield return www;

        if(string.IsNullOrEmpty(www.error))
        {
            var str = www.text;

            // Expects a JSON array of objects whose values map to strings.
            var list = JsonMapper.ToObject<List<Dictionary<string,string>> > (str);

            GameList = list;
            if(list != null && list.Count > 0)
            {
                Debug.Log("Load MoreGame Done!");
            }

            if(onMoreGameLoad != null)
            {
                onMoreGameLoad(GameList);
            }
        }
        else
        {
            Debug.Log(www.error);
        }

        www.Dispose();

    }

    public void RegisterLisenter (GameObject go)
		{
			if (m_buttons.Contains (go) == false) {
				m_buttons.Add (go);
				// A button registered after the list has loaded is shown at once, since the
				// callback has already fired. Buttons are only ever activated here; this class
				// never hides them.
				if (GameList != null && GameList.Count > 0 && bSwitch) {
					go.SetActive (true);

        }
    }
		}

    public void UnRegisterLisenter(GameObject go)
    {
			if (m_buttons.Contains (go) == true) {
				m_buttons.Remove (go);
			}
		}


}
